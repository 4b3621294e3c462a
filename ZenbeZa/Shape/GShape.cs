/*
 * Defines the boundary shape types used for element drawing. GCurveShape offers a SetCurve hook
 * that does nothing, and the arc and line shapes override it to keep a curve of their own type.
 * Their ToString output flattens the stored curve into comma- and semicolon-separated coordinate
 * text. GFaceSolidShape keeps a polygon and a slope dictionary privately and always renders as an
 * empty string.
 */
using System.Collections.Generic;
using ZenbeZa.Geometry;
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    /// <summary>
    /// GShape的用在图形的边界定义上，
    /// </summary>
    public class GShape : GProperty
    {
    }

    /// <summary>
    /// 线类
    /// </summary>
    public class GCurveShape:GShape
    {
        /// <summary>
        /// 设置线类
        /// </summary>
        /// <param name="oCurve"></param>
        public virtual void SetCurve(GCurve oCurve)
        { 
          
        }
    }

    /// <summary>
    /// 弧线类
    /// </summary>
    public class GArcShape:GCurveShape
    {
        public GArc2D Location { get; set; }

        public GArcShape()
        {
            Location = null;
        }

        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="oCurve"></param>
        public override void SetCurve(GCurve oCurve)
        {
            // A curve that is not a GArc2D is ignored, and the previous Location, null by default,
            // is kept.
            if(oCurve is GArc2D)
               Location = oCurve as GArc2D;
        }

        /// <summary>
        /// ToString 函数
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Gives start X, start Y, radius and arc type, a semicolon, then end X and Y; an arc
            // from (0,0) to (10,0) with radius 5 and type 1 gives 0,0,5,1;10,0. Location must be
            // set first, since it is dereferenced.
            return string.Format("{0},{1},{2},{3};{4},{5}",Location.StarPoint.X.ToString(),
                            Location.StarPoint.Y.ToString(),Location.Radius,
                            Location.ArcType, Location.EndPoint.X.ToString(),
                            Location.EndPoint.Y.ToString());
        }
    }

    /// <summary>
    /// 实体面边界
    /// </summary>
    public class GFaceSolidShape:GCurveShape
    {
        private Polygon2D Poly;

        private Dictionary<int, double> SlopeInfo;

        public GFaceSolidShape()
        {
            Poly = null;
            SlopeInfo = new Dictionary<int, double>();
        }
        private void SetPoloy(Polygon2D oPoloy)
        {
            Poly = oPoloy;
        }

        private bool IsPolyNull()
        {
            return Poly == null;
        }

        /// <summary>
        /// ToString 函数
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }
    }
    /// <summary>
    /// 直线类
    /// </summary>
    public class GLineShape : GCurveShape
    {
        public GLine2D Location { get; set; }

        public GLineShape()
        {
            Location = null;
        }

        /// <summary>
        ///  重载
        /// </summary>
        /// <param name="oCurve"></param>
        public override void SetCurve(GCurve oCurve)
        {
            // Same rule as the arc shape: only a GLine2D replaces Location.
            if(oCurve is GLine2D)
               Location = oCurve as GLine2D ;
        }


         /// <summary>
        /// ToString 函数
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Start and end points as x,y pairs split by a semicolon; a line from (0,0) to (5,0)
            // gives 0,0;5,0.
            return string.Format("{0},{1};{2},{3}", Location.StarPoint.X.ToString(),
                            Location.StarPoint.Y.ToString(), Location.EndPoint.X.ToString(),
                            Location.EndPoint.Y.ToString());
        }
    }
}
