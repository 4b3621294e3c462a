/*
 * Display object for a beam. It holds a curve shape tagged as its 2D drawing shape, two axis
 * offset values tagged as parameters (one numeric, one text) and a set of hang bars. The
 * constructor passes its integer id to the base and starts HangBars as an empty set.
 */
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;
using ZenbeZa.Shape;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 梁的显示对象
    /// </summary>
    public class GBeamEdo : GElementDrawObject
    {
        public GBeamEdo(int revitID) : base(revitID)
        {
            HangBars = new GHangBarSet();
        }

        /// <summary>
        /// 世界坐标梁中轴线偏移距离
        /// </summary>
        [G(ExportType.Parameter)]
        public double AxisOffset_JZBZ { get; set; }

        /// <summary>
        /// 世界坐标梁中轴线偏移距离
        /// </summary>
        [G(ExportType.Parameter)]
        public string AxisOffset { get; set; }

        /// <summary>
        /// 梁的 2D 图形表示定义为直线形状
        /// </summary>
        [G(ExportType.Shape)]
        public GCurveShape Line { get; set; }

        /// <summary>
        /// 梁加筋钢筋集合
        /// </summary>
        [G(ExportType.Parameter)]
        public GHangBarSet HangBars
        {
            set;
            get;
        }
    }
}
