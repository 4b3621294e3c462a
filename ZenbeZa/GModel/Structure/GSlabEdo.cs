using ZenbeZa.Shape;

namespace ZenbeZa.GModel.Structure
{
    /// <summary>
    /// 板的显示对象
    /// </summary>
    public class GSlabEdo : GElementDrawObject
    {
        public GSlabEdo(int revitID) : base(revitID)
        {

        }

        /// <summary>
        /// 平板的 2D 图形 使用 Polygon2DForCurve 来定义即可。
        /// </summary>
         [G(ExportType.Shape)]
        public ZenbeZa.Shape.Polygon2DForCurve Poly { get; set; }
        
        /// <summary>
        /// 坡度信息
        /// </summary>
        [G(ExportType.Parameter)]
        public string SlopeInfo { get; set; }
                

    }
}
