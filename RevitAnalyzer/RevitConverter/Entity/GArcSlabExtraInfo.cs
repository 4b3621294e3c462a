/*
 * Holds the extra geometry of an arc slab (a bottom Arc, a base Line, and the radius, rise height
 * and chord length of that arc) on top of the data kept by SlabExtraInfo. ApplyTransform moves
 * both curves along with the base data. IsEqual checks the type, then the base data, then whether
 * the bottom arcs match once their centers are aligned. Serialize and DeSerialize write and read a
 * six-string JSON array whose first entry is the base class's own serialized string. Entries are
 * matched by index, so both methods must keep the same order.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 弧形板的额外信息，底部为弧形，上部为直线
    /// </summary>
    public class GArcSlabExtraInfo : SlabExtraInfo
    {
        private Arc _bottomArc;
        /// <summary>
        /// 底部圆弧
        /// </summary>
        public Arc BottomArc
        {
            set { _bottomArc = value; }
            get { return _bottomArc; }
        }

        private Line _baseLine;
        /// <summary>
        /// 基准线
        /// </summary>
        public Line BaseLine
        {
            set { _baseLine = value; }
            get { return _baseLine; }
        }

        private double _arcRadius; // 圆弧半径，底部的弧
        /// <summary>
        /// 圆弧半径，底部的弧
        /// </summary>
        public double ArcRadius
        {
            set
            {
                _arcRadius = value;
            }
            get { return _arcRadius; }
        }

        private double _arcHeight; // 弧形板拱起高度，底部截面曲线起始点到圆弧高度
        /// <summary>
        /// 弧形板拱起高度，底部截面曲线起始点到圆弧高度
        /// </summary>
        public double ArcHeight
        {
            set { _arcHeight = value; }
            get { return _arcHeight; }
        }

        private double _chordLength; // 圆弧弦长

        /// <summary>
        /// 圆弧弦长
        /// </summary>
        public double ChordLength
        {
            set { _chordLength = value; }
            get { return _chordLength; }
        }

        /// <summary>
        /// 按照指定变换矩阵进行平移、缩放、旋转等变换
        /// </summary>
        /// <param name="mat">变换矩阵</param>
        public override void ApplyTransform(Transform mat)
        {
            base.ApplyTransform(mat);

            if (null != _bottomArc)
            {
                // CreateTransformed returns a Curve, so the as-cast leaves the field null if the
                // transformed result is not an Arc.
                _bottomArc = _bottomArc.CreateTransformed(mat) as Arc;
            }

            if (null != _baseLine)
            {
                // As with the arc, the as-cast gives null if the transformed curve is not a Line.
                _baseLine = _baseLine.CreateTransformed(mat) as Line;
            }
        }

        /// <summary>
        /// Two arcs count as similar when the base test passes and their endpoints coincide in
        /// either order after curArc is shifted so its center sits on compareArc's center. Example:
        /// curArc centered at (0,0,0) with ends (1,0,0) and (0,1,0), and compareArc centered at
        /// (5,0,0) with ends (5,1,0) and (6,0,0). The shift (5,0,0) moves curArc's ends to (6,0,0)
        /// and (5,1,0), which match in swapped order, so the result is true.
        /// </summary>
        protected override bool IsArcSimilar(Arc curArc, Arc compareArc)
        {
            do
            {
                // A break leaves the do-while(false) block and falls through to the false return
                // below.
                if (!base.IsArcSimilar(curArc, compareArc))
                {
                    break;
                }

                // 圆心一致的可以认为是同一个
                XYZ p1 = curArc.GetEndPoint(0);
                XYZ p2 = curArc.GetEndPoint(1);
                if (!compareArc.Center.IsAlmostEqualTo(curArc.Center))
                {
                    // compareArc做平移变换，该变换指定，当前变换后的弧线的端点与比对弧线端点重合
                    // 保证平移变换后的弧线 与 比对弧线是相似的
                    XYZ translation = compareArc.Center - curArc.Center;
                    Transform mat = Transform.CreateTranslation(translation);
                    // Only the local endpoint copies p1 and p2 are shifted; neither arc object is
                    // changed.
                    p1 = mat.OfPoint(p1);
                    p2 = mat.OfPoint(p2);
                }

                XYZ cp1 = compareArc.GetEndPoint(0);
                XYZ cp2 = compareArc.GetEndPoint(1);
                // && binds tighter than ||, so this accepts either the same endpoint order or the
                // reversed one, letting an arc drawn the other way still match.
                if (p1.IsAlmostEqualTo(cp1) && p2.IsAlmostEqualTo(cp2) || p1.IsAlmostEqualTo(cp2) && p2.IsAlmostEqualTo(cp1))
                {
                    return true;
                }
            } while (false);

            return false;
        }

        /// <summary>
        /// A null argument or one of another type gives false before the base comparison runs.
        /// Beyond the base data only the bottom arc is compared; the base line and the three scalar
        /// values are not checked.
        /// </summary>
        public override bool IsEqual(SlabExtraInfo compareInfo)
        {
            GArcSlabExtraInfo compareArcSlabInfo = compareInfo as GArcSlabExtraInfo;
            if (null == compareArcSlabInfo)
            {
                return false;
            }

            if (!base.IsEqual(compareInfo))
            {
                return false;
            }

            if (!IsArcSimilar(_bottomArc, compareArcSlabInfo.BottomArc))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns>存储序列化之后的字符串</returns>
        public override string Serialize()
        {
            // An empty base string aborts the whole serialization, and each later part does the
            // same, so callers see an empty string whenever any part fails.
            string info = base.Serialize();
            if (string.IsNullOrEmpty(info))
            {
                return string.Empty;
            }

            // 怪异板特性数据序列化
            string bottomArc = RevitAnalyzer.Utility.GeometrySerializer.SerializeCurve(BottomArc);
            if (string.IsNullOrEmpty(bottomArc))
            {
                return string.Empty;
            }

            string baseLine = RevitAnalyzer.Utility.GeometrySerializer.SerializeCurve(BaseLine);
            if (string.IsNullOrEmpty(baseLine))
            {
                return string.Empty;
            }

            string arcRadius = ArcRadius.ToString();
            if (string.IsNullOrEmpty(arcRadius))
            {
                return string.Empty;
            }

            string arcHeight = ArcHeight.ToString();
            if (string.IsNullOrEmpty(arcHeight))
            {
                return string.Empty;
            }

            string chordLength = ChordLength.ToString();
            if (string.IsNullOrEmpty(chordLength))
            {
                return string.Empty;
            }

            // This order is the index contract read back by DeSerialize: 0 base data, 1 bottom
            // arc, 2 base line, 3 radius, 4 height, 5 chord length.
            List<string> subElemList = new List<string>
            {
                info,
                bottomArc,
                baseLine,
                arcRadius,
                arcHeight,
                chordLength,
            };

            return _json.Serialize(subElemList);
        }


        /// <summary>
        /// 从序列化后的字符串反序列化到内存
        /// </summary>
        /// <param name="desc">序列化后的字符串</param>
        /// <returns>存储反序列化之后的数据</returns>
        public override bool DeSerialize(string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                return false;
            }

            List<string> infoList = _json.Deserialize<List<string>>(desc);
            // Anything other than exactly six entries is rejected before any field is touched.
            if (null == infoList || infoList.Count != 6)
            {
                return false;
            }

            // 怪异板SlabExtraInfo基本特性数据反序列化
            if (!base.DeSerialize(infoList[0]))
            {
                return false;
            }

            // 怪异板特性数据反序列化
            BottomArc = RevitAnalyzer.Utility.GeometrySerializer.DeserializeCurve(infoList[1]) as Arc;
            if (null == BottomArc)
            {
                return false;
            }

            BaseLine = RevitAnalyzer.Utility.GeometrySerializer.DeserializeCurve(infoList[2]) as Line;
            if (null == BaseLine)
            {
                return false;
            }

            double arcRadius = 0;
            // double.TryParse reads with the current culture, as the ToString calls in Serialize
            // write with it, so a round trip matches when both run under the same culture.
            if (double.TryParse(infoList[3], out arcRadius))
            {
                ArcRadius = arcRadius;
            }
            else
            {
                return false;
            }

            double arcHeight = 0;
            if (double.TryParse(infoList[4], out arcHeight))
            {
                ArcHeight = arcHeight;
            }
            else
            {
                return false;
            }

            double chordLength = 0;
            if (double.TryParse(infoList[5], out chordLength))
            {
                ChordLength = chordLength;
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
