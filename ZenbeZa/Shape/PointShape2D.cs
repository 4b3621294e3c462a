/*
 * Wraps one 2D location point as a shape whose ToString gives x,y, for example 3,4.
 * PointShape2DSet is a plain list for such shapes.
 */
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    public class PointShape2D : GShape
    {
        /// <summary>
        /// 定位点
        /// </summary>
        public Point2D Location { get; set; }


         /// <summary>
         /// ToString 函数
         /// </summary>
         /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0},{1}", Location.X.ToString(), Location.Y.ToString());
        }
    }

    public class PointShape2DSet : GPropertySet 
    { }
}
