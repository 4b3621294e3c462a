/*
 * Describes a beam element with its bar strings, section sizes, elevations and a set of spans, and
 * decides when two beams count as equal. Beam equality checks OriginName, GGJType, SpanCount, the
 * two _JZBZ section sizes and four bar strings. When the other beam has at least one span, it then
 * compares BeamSpans pair by pair by index, which reaches BeamSpan.Equals for span items. BeamSpan
 * holds one span's attributes with fixed starting values, and its own field-by-field equality
 * allows a 0.001 tolerance on some numeric values.
 */
using System;
using System.Linq;
using ZenbeZa.Shape;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 梁结构构件
    /// </summary>
    public class GBeamElement : GFCStructureElement
    {
        /// <summary>
        /// ElementTypeID 15 marks beams, and BeamSpans starts empty so the span count check in
        /// Equals has a list to read.
        /// </summary>
        public GBeamElement()
        {
            ElementTypeID =15;
            BeamSpans = new GPropertySet();
        }

        /// <summary>
        /// 构件类型
        /// </summary>
        [G(ExportType.Parameter)]
        public BeamType GGJType
        {
            get;
            set;
        }

        /// <summary>
        /// 跨数
        /// </summary>
        [G(ExportType.Parameter)]
        public int SpanCount {
            get;
            set;
        }

        /// <summary>
        /// 截面宽度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionWidth_JZBZ { get; set; }

        /// <summary>
        /// 截面高度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionHeight_JZBZ
        {
            get;
            set;

        }

        /// <summary>
        /// 起点顶标高
        /// </summary>
        [G(ExportType.Parameter)]
        public double StartPtTopElev { get; set; }

        /// <summary>
        /// 终点顶标高
        /// </summary>
        [G(ExportType.Parameter)]
        public double EndPtTopElev { get; set; }

        /// <summary>
        /// 上通长筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string TopThroughBar { get; set; }

        /// <summary>
        /// 下通长筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string BottomThroughBar { get; set; }

        /// <summary>
        /// 侧面钢筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string SideBar { get; set; }

        /// <summary>
        /// 加密箍筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string HoopBar { get; set; }
         
        /// <summary>
        /// 中途跨集合
        /// </summary>
        [G(ExportType.Parameter)]
        public GPropertySet BeamSpans
        {
            get;
            set;
        }

        /// <summary>
        /// 重定义
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            GBeamElement pElement = obj as GBeamElement;

            if (pElement == null)
            {
                return false;
            }

            // bEqual stays false unless every scalar check below passes, and the span loop can
            // only clear it. A true result therefore needs both the scalar fields and all spans to
            // match.
            bool bEqual = false;

            if (OriginName != pElement.OriginName)
                return false;

            // The section sizes are ints, so a difference below 0.001 means they are exactly
            // equal. StartPtTopElev, EndPtTopElev and the attribute fields from the base class are
            // not part of this comparison.
            if (pElement.GGJType.Equals(GGJType))
            {
                // The bar strings are compared through the static string.Equals, so null values
                // compare without throwing.
                if (pElement.SpanCount.Equals(SpanCount) &&
                    Math.Abs(pElement.SectionWidth_JZBZ - SectionWidth_JZBZ) < 0.001 &&
                    Math.Abs(pElement.SectionHeight_JZBZ - SectionHeight_JZBZ) < 0.001 &&
                    string.Equals(pElement.TopThroughBar, TopThroughBar) &&
                    string.Equals(pElement.BottomThroughBar, BottomThroughBar) &&
                    string.Equals(pElement.SideBar,
                            SideBar) &&
                    string.Equals(pElement.HoopBar, HoopBar))
                {
                    bEqual = true;
                }
            }

            // With no spans on the other beam, the result rests on the scalar checks alone and
            // BeamSpans is never read. For example, two beams with SpanCount 0 and different span
            // lists still compare equal when their scalar fields match.
            if (pElement.SpanCount < 1)
             return bEqual;

             // Span lists of different lengths make the beams unequal at once, even when the
             // scalar checks passed.
             if (pElement.BeamSpans.Count != BeamSpans.Count)
                 return false;

             for(int i = 0; i < pElement.BeamSpans.Count; i++)
             {
                 // Spans are matched by position, so the same spans in another order give false.
                 // Equals runs on the other beam's span, which for BeamSpan items is
                 // BeamSpan.Equals.
                 if (!pElement.BeamSpans[i].Equals(BeamSpans[i]))
                 {
                     bEqual = false;
                     break;
                 }
             }

             return bEqual;
        }
    }


    /// <summary>
    /// One span of a beam; every property is tagged with the Attribute export kind.
    /// </summary>
    public class BeamSpan:GProperty
    {
        /// <summary>
        /// Starts with ID -1, SptType 15 and SptLeft and SptRight 0, the other numeric values at
        /// their type's MinValue and every bar string empty, so two newly built spans are equal
        /// under Equals.
        /// </summary>
        public BeamSpan()
        {
            ID = -1;
            SptParam = double.MinValue;
            SptType = 15;
            SptLeft = 0;
            SptRight = 0;
            SectionWidth = int.MinValue;
            SectionHeight = int.MinValue;
            EndPtTopElev = double.MinValue;
            StartPtTopElev = double.MinValue;
            LeftPileBar = "";
            SpanBar = "";
            RightPileBar = "";
            BottomBar = "";
            SideBar = "";
            HoopBar = "";
        }

        /// <summary>
        /// 几何定义过程中的ID
        /// </summary>
        [G(ExportType.Attribute)]
        public int ID
        {
            get;
            set;
        }
        /// <summary>
        /// 距离第一根柱中心线到平台构件一端的距离
        /// </summary>
        [G(ExportType.Attribute)]
        public double SptParam
        {
            get;
            set;
        }

        /// <summary>
        /// 支座类型 0表示无支座，为梁，其他支座排照柱定义
        /// </summary>
        [G(ExportType.Attribute)]
        public int SptType
        {
            get;
            set;
        }
        /// <summary>
        /// 左侧轴网号
        /// </summary>
        [G(ExportType.Attribute)]
        public double SptLeft
        {
            get;
            set;
        }
        /// <summary>
        /// 右侧轴网号
        /// </summary>
        [G(ExportType.Attribute)]
        public double SptRight
        {
            get;
            set;
        }

        /// <summary>
        /// 截面宽度
        /// </summary>
        [G(ExportType.Attribute)]
        public int SectionWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 截面高度
        /// </summary>
        [G(ExportType.Attribute)]
        public int SectionHeight
        {
            get;
            set;

        }

        /// <summary>
        /// 起点顶标高
        /// </summary>
        [G(ExportType.Attribute)]
        public double StartPtTopElev
        {
            get;
            set;
        }

        /// <summary>
        /// 终点顶标高
        /// </summary>
        [G(ExportType.Attribute)]
        public double EndPtTopElev
        {
            get;
            set;
        }

        /// <summary>
        /// 左侧支座钢筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string LeftPileBar
        {
            get;
            set;
        }
        /// <summary>
        /// 跨中钢筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string SpanBar
        {
            get;
            set;
        }
        /// <summary>
        /// 右侧支座钢筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string RightPileBar
        {
            get;
            set;
        }
        /// <summary>
        /// 下部通长筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string BottomBar
        {
            get;
            set;
        }
        /// <summary>
        /// 侧面构造筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string SideBar
        {
            get;
            set;
        }
        /// <summary>
        /// 加密箍筋
        /// </summary>
        [G(ExportType.Attribute)]
        public string HoopBar
        {
            get;
            set;
        }

        /// <summary>
        /// 重定义
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A null argument, or one that is not a BeamSpan, is never equal.
            if (obj == null)
            {
                return false;
            }

            if (!(obj is  BeamSpan))
            {
                return false;
            }

            BeamSpan pSpan = obj as BeamSpan;

            // The doubles SptParam, SptLeft and SptRight match within 0.001; for example, SptParam
            // 1200.0004 against 1200 differs by 0.0004 and passes. The int section sizes
            // effectively need exact equality. ID, SptType and EndPtTopElev are compared exactly,
            // and the bar strings by value with ==. StartPtTopElev is not compared, so spans that
            // differ only there are equal.
            if (ID == pSpan.ID &&
                Math.Abs(SptParam - pSpan.SptParam) < Math.Pow(10, -3) &&
                SptType == pSpan.SptType &&
                Math.Abs(SptLeft - pSpan.SptLeft) < Math.Pow(10, -3) &&
                Math.Abs(SptRight - pSpan.SptRight) < Math.Pow(10, -3) &&
                Math.Abs(SectionWidth - pSpan.SectionWidth) < Math.Pow(10, -3) &&
                Math.Abs(SectionHeight - pSpan.SectionHeight) < Math.Pow(10, -3) &&
                LeftPileBar == pSpan.LeftPileBar &&
                SpanBar == pSpan.SpanBar &&
                RightPileBar == pSpan.RightPileBar &&
                EndPtTopElev == pSpan.EndPtTopElev &&
                BottomBar == pSpan.BottomBar &&
                SideBar == pSpan.SideBar &&
                HoopBar == pSpan.HoopBar)
            {
                return true;
            }

            return false;
        }
    }
}
