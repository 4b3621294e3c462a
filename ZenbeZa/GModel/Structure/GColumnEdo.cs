/*
 * Display object for a column. It holds a point shape tagged as its 2D drawing shape, plus a
 * rotation angle and a mirror flag tagged as parameters; the constructor only passes its integer
 * id to the base.
 */
using ZenbeZa.Shape;
using ZenbeZa.GModel.Structure;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 柱的显示对象
    /// </summary>
    public class GColumnEdo : GElementDrawObject
    {
        public GColumnEdo(int revitID) : base(revitID)
        {
        }
 
        /// <summary>
        /// 构件的2D绘制图元定义为点
        /// </summary>
         [G(ExportType.Shape)]
        public PointShape2D InsertPt { get; set; }

        /// <summary>
        /// 构件的旋转角度
        /// </summary>
        [G(ExportType.Parameter)]
         public double Angle { get; set; }

        /// <summary>
        /// 是否镜像
        /// </summary>
        [G(ExportType.Parameter)]
        public bool IsMirror { get; set; }
    }
}
