using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Geometry
{
    /// <summary>
    /// 2D 曲线
    /// </summary>
    public class GCurve
    {
        /// <summary>
        /// 起点
        /// </summary>
        public Point2D StarPoint { get; set; }

        /// <summary>
        /// 终点
        /// </summary>
        public Point2D EndPoint { get; set; }
    }

    /// <summary>
    /// 2D 直线
    /// </summary>
    public class GLine2D : GCurve
    {
    }

    /// <summary>
    /// 2D 圆弧
    /// </summary>
    public class GArc2D : GCurve
    {
        /// <summary>
        /// 半径
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// 圆弧类型
        /// </summary>
        public int ArcType { get; set; }
    }
}
