/*
 * Holds a planar section boundary as a list of point loops plus a 3D insert point. It offers
 * tolerance-based value comparison, X and Y extents, and a transform into another boundary. Equals
 * checks the insert point first, then every loop point in order, each within 1E-6. The same loops
 * listed in another order, or starting at another vertex, compare unequal. TransBoundary fills a
 * caller-supplied Boundary2D and carries the transformed insert point with it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 
    /// //2019/05/29 V3.8.0 添加插入点变换方法
    /// //2019/06/20 V3.9.9 添加值判等方法
    /// </summary>
    public class Boundary2D : System.Collections.Generic.List<System.Collections.Generic.List<Pt2D>>
    {
        /// <summary>
        /// Set by SetInsert, compared first by Equals and transformed along with the loops by
        /// TransBoundary.
        /// </summary>
        Pt3D m_ptInsert;
        public bool Equals(Boundary2D cvs) //2019/06/20 V3.9.9 添加值判等方法 判断与其他对象是否相同
        {
            bool isEquals = true;
            if (!MathUtil.IsAlmostEqual(m_ptInsert.X, cvs.GetInsert().X, 1E-6) || !MathUtil.IsAlmostEqual(m_ptInsert.Y, cvs.GetInsert().Y, 1E-6) || !MathUtil.IsAlmostEqual(m_ptInsert.Z, cvs.GetInsert().Z, 1E-6))
                return false;
            // Loop counts must match before loops are paired by index.
            if (cvs.Count != this.Count)
                return false;
            for (int i = 0; i < cvs.Count; i++)
            {
                List<Pt2D> loop1 = cvs[i];
                List<Pt2D> loop2 = this[i];
                if (loop1.Count() != loop2.Count())
                    return false;
                for (int j = 0; j < loop1.Count(); j++)
                {
                    Pt2D pt1 = loop1[j];
                    Pt2D pt2 = loop2[j];
                    // Only X and Y are compared, each within 1E-6; loops must match point for
                    // point in the same order.
                    if (!MathUtil.IsAlmostEqual(pt1.X, pt2.X, 1E-6) || !MathUtil.IsAlmostEqual(pt1.Y, pt2.Y, 1E-6))
                        return false;
                }
            }
            return isEquals;
        }

        public void SetInsert(Pt3D ptInsert) //2019/05/29 V3.8.0 添加插入点变换方法
        {
            m_ptInsert = ptInsert;
        }

        public Pt3D GetInsert() //2019/05/29 V3.8.0 添加插入点变换方法
        {
            return m_ptInsert;
        }

        public double GetWidth(double dMax,double dMin) //2019/06/18 V3.9.7 添加GetWidth方法
        {
            // Both extents start from the first point of the first loop, so the incoming dMax and
            // dMin are overwritten. They are passed by value, so the caller's variables stay
            // unchanged. An empty boundary or empty first loop makes the List indexer throw.
            dMin = ((this[0])[0]).X;
            dMax = dMin;
            for (int i = 0; i < this.Count(); i++)
            {
                foreach (Pt2D pt in this[i])
                {
                    if (pt.X > dMax)
                        dMax = pt.X;
                    if (pt.X < dMin)
                        dMin = pt.X;
                }
            }
            // Example: X values 2, -1 and 5 across all loops give 5 - (-1) = 6.
            return dMax - dMin;
        }

        public double GetHeight(double dMax, double dMin) //2019/06/18 V3.9.7 添加GetHeight方法
        {
            dMin = ((this[0])[0]).Y;
            dMax = dMin;
            for (int i = 0; i < this.Count(); i++)
            {
                foreach (Pt2D pt in this[i])
                {
                    if (pt.Y > dMax)
                        dMax = pt.Y;
                    if (pt.Y < dMin)
                        dMin = pt.Y;
                }
            }
            return dMax - dMin;
        }

        public void TransBoundary(Autodesk.Revit.DB.Transform trans,Boundary2D outPut) //2019/06/18 V3.9.6 添加截面边界二维矩阵转换方法
        {
            XYZ pt_Origin;
            for (int i = 0; i < this.Count(); i++)
            {
                var loop = this[i];
               
                var newloop = new List<Pt2D>();
                foreach (var pt in loop)
                {
                    // Each point is lifted to Z = 0, transformed, then flattened by dropping the
                    // resulting Z.
                    XYZ pt_XYZ = new XYZ(pt.X, pt.Y, 0);
                    pt_XYZ = trans.OfPoint(pt_XYZ);
                    newloop.Add(new Pt2D(pt_XYZ.X, pt_XYZ.Y));
                }
                // New loops are appended without clearing outPut, so any loops already in it stay
                // ahead of them.
                outPut.Add(newloop);
            }
            // Unlike the loop points, the insert point keeps its Z through the transform.
            pt_Origin = new XYZ(this.GetInsert().X, this.GetInsert().Y, this.GetInsert().Z);
            pt_Origin = trans.OfPoint(pt_Origin);
            outPut.SetInsert(new Pt3D(pt_Origin.X, pt_Origin.Y, pt_Origin.Z));
        }
    }
}
