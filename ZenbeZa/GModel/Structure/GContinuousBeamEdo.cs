/*
 * Display object for a continuous beam, holding a curve shape tagged as its 2D drawing shape and a
 * numeric axis offset; the constructor forwards its id to the base.
 */
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;
using ZenbeZa.Shape;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 连续梁的显示对象
    /// </summary>
    public class GContinuousBeamEdo : GElementDrawObject
    {
        public GContinuousBeamEdo(int revitID) : base(revitID)
        {

        }

        /// <summary>
        /// 连梁梁中轴线偏移距离
        /// </summary>
         [G(ExportType.Parameter)]
        public double AxisOffset { get; set; }

        /// <summary>
        /// 连续梁的 2D 图形表示定义为直线形状
        /// </summary>
         [G(ExportType.Shape)]
        public GCurveShape Line { get; set; }
    }
}
