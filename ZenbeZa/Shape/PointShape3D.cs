using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    /// <summary>
    /// 3D 点形状定义类
    /// </summary>
    public  class PointShape3D : GShape
    {
        /// <summary>
        /// 定位点
        /// </summary>
        public Point3D Location { get; set; }

        
    }
}
