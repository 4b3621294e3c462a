/*
 * Describes a continuous beam element by its section size, start and end top elevations and four
 * bar strings, all tagged as parameters. It also defines the hang bar record and the set that
 * holds it. GHangBarSet is a plain list of GProperty items, and it is the type GBeamEdo uses to
 * store its hang bars.
 */
using ZenbeZa.Shape;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 连续梁
    /// </summary>
    public class GContinuousBeamElement : GFCStructureElement
    {
        public GContinuousBeamElement()
        {
            // ElementTypeID 17 marks continuous beams. This class has no Equals of its own, so
            // equality is whatever the base classes provide.
            ElementTypeID = 17;
        }

        /// <summary>
        /// 截面宽度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 截面高度
        /// </summary>
        [G(ExportType.Parameter)]
        public int SectionHeight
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
        /// 上部水平筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string TopHoriBar
        {
            get;
            set;
        }

        /// <summary>
        /// 下部水平筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string BottomHoriBar
        {
            get;
            set;
        }

        /// <summary>
        /// 侧面构造筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string SideBar
        {
            get;
            set;
        }

        /// <summary>
        /// 连梁钢筋
        /// </summary>
        [G(ExportType.Parameter)]
        public string HoopBar
        {
            get;
            set;
        }
    }


    /// <summary>
    /// One hang bar entry: a SpanID, a Param position value, numeric BarInfo and AddBar values, and
    /// a SubBeamWidth, each tagged as a parameter.
    /// </summary>
    public class GHangBar : GProperty
    {
        [G(ExportType.Parameter)]
        public int SpanID { get; set; }

        /// <summary>
        /// 添加筋所在的位置距离主梁集合哪一点的距离
        /// </summary>
        [G(ExportType.Parameter)]
        public double Param { get; set; }

        /// <summary>
        /// BarInfo here is a double, unlike the string BarInfo on GRebar.
        /// </summary>
        [G(ExportType.Parameter)]
        public double BarInfo { get; set; }

        /// <summary>
        /// 加筋的根数
        /// </summary>
        [G(ExportType.Parameter)]
        public double AddBar { get; set; }
         

        // 次梁宽度
        [G(ExportType.Parameter)]
        public double SubBeamWidth { get; set; }

    }

    /// <summary>
    /// 加双筋的集合
    /// </summary>
    public class GHangBarSet : GPropertySet
    {
    }
}
