/*
 * Keeps one end of a polyline that lives in a shared list of loops, and sorts such ends along a 2D
 * direction. EndPointWidthLoop picks its end through nIndex (which loop) and nParam (0 for the
 * first point, otherwise the last). The comparer orders items by where their end points fall along
 * the first item's normal. When both end points coincide in X and Y, it compares the opposite ends
 * instead.
 */
using System.Collections.Generic;

namespace RevitGeometryUtil
{
    public class EndPointWidthLoop
    {
        /// <summary>
        /// Shares the caller's list: the constructor stores the passed reference, so this initial
        /// empty list is replaced.
        /// </summary>
        public List<List<Pt3D>> allLoops = new List<List<Pt3D>>();
        public Pt2D normal;  
        public   int  nIndex;
        public   int  nParam;
  
        public EndPointWidthLoop(List<List<Pt3D>> loops, Pt2D aNormal, int aIndex,int aParam)
        {
            allLoops = loops;
            normal = aNormal;
            nIndex = aIndex;
            nParam = aParam;
        }

        public Pt3D EndPoint()
        {
            List<Pt3D> profile = allLoops[nIndex];
            if (nParam == 0)
                return profile[0];
            else
                return profile[profile.Count - 1] ;    
        }

        /// <summary>
        /// Mirrors EndPoint: nParam 1 gives the first point, and any other value gives the last.
        /// </summary>
        public Pt3D OtherEnd()
        {
            List<Pt3D> profile = allLoops[nIndex];
            if (nParam == 1)
                return profile[0];
            else
                return profile[profile.Count-1];
        }
    }

    public class EndPointWidthLoopComparer : IComparer<EndPointWidthLoop>
    {
        /// <summary>
        /// Only x.normal is used, so the order follows the first argument's direction, and Z is
        /// ignored in both the coincidence test and the projection.
        /// </summary>
        public int Compare(EndPointWidthLoop x, EndPointWidthLoop y) 
        {
            Pt3D ptX = x.EndPoint();
            Pt3D ptY = y.EndPoint();
            if (MathUtil.IsAlmostEqual(ptX.X, ptY.X, 1e-06) && MathUtil.IsAlmostEqual(ptX.Y, ptY.Y, 1e-06))
            {
                Pt3D otherX = x.OtherEnd();
                Pt3D otherY = y.OtherEnd();

                return ComparePtWidthNormal(otherX, otherY, x.normal);
            }
            else
            {
                return ComparePtWidthNormal(ptX, ptY, x.normal);
            }
        }

        /// <summary>
        /// Returns -1 when pt2 lies further along normal than pt1, 1 when it lies behind, and 0
        /// for equal points or points level along normal.
        /// </summary>
        private int ComparePtWidthNormal(Pt3D pt1, Pt3D pt2, Pt2D normal)
        {
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X, 1e-06) && MathUtil.IsAlmostEqual(pt1.Y, pt2.Y, 1e-06))
                return 0;
            Pt2D normalvec = new Pt2D(pt2.X - pt1.X, pt2.Y - pt1.Y);
            normalvec.NormalSelf();
            // Example: pt1 (0,0), pt2 (3,0), normal (1,0) give the unit vector (1,0) and
            // projection 1, so the result is -1 and pt1 sorts first.
            double projection = normalvec.X * normal.X + normalvec.Y * normal.Y;
            int nret = 0;
            if (!MathUtil.IsAlmostEqual(projection, 0.0, 1e-06))
                nret = projection > 0 ? -1 : 1;
            return nret;
        }

    }

}
