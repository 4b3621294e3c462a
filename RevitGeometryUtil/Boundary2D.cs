/*
 * Holds a closed 2D region as an ordered list of rings of points, plus a 3D insertion point. It
 * offers tolerant equality, axis-aligned width and height, and transformation into another
 * boundary. Equality, width and height all walk every ring point by point. The insertion point is
 * kept apart from the ring coordinates and is only read or written through SetInsert and
 * GetInsert. It must be set before Equals or TransBoundary reads it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 边界类，存储一个闭域二维坐标值
    /// </summary>
    public class Boundary2D : List<List<Pt2D>>
    {
        // 三维插入点坐标
        private Pt3D m_ptInsert;

        /// <summary>
        /// Returns whether the object is equal to the input
        /// </summary>
        public bool Equals(Boundary2D cvs)
        {
            // Equality is strict on structure: same insertion point, same ring count, same point
            // count per ring, and matching points at the same index, each coordinate within 1e-06.
            // A ring holding the same points but starting at a different one compares unequal.
            bool bEqual = true;
            //插入点比较
            if (!MathUtil.IsAlmostEqual(m_ptInsert.X, cvs.GetInsert().X, 1e-06) ||
                !MathUtil.IsAlmostEqual(m_ptInsert.Y, cvs.GetInsert().Y, 1e-06) ||
                !MathUtil.IsAlmostEqual(m_ptInsert.Z, cvs.GetInsert().Z, 1e-06))
            {
                return false;
            }
            //总个数比较
            if (cvs.Count != this.Count)
            {
                return false;
            }
            //每环单独比较
            for (int i = 0; i < cvs.Count; i++)
            {
                List<Pt2D> curCVs = cvs[i];
                List<Pt2D> curInnerCVs = this[i];
                //当前环个数比较
                if (curCVs.Count() != curInnerCVs.Count())
                {
                    return false;
                }
                //坐标值比较
                for (int j = 0; j < curCVs.Count(); j++)
                {
                    Pt2D cur = curCVs[j];
                    Pt2D curInner = curInnerCVs[j];
                    if (!MathUtil.IsAlmostEqual(cur.X, curInner.X, 1e-06) ||
                        !MathUtil.IsAlmostEqual(cur.Y, curInner.Y, 1e-06))
                    {
                        return false;
                    }
                }
            }
            return bEqual;
        }

        /// <summary>
        /// 设置插入点坐标
        /// </summary>
        public void SetInsert(Pt3D ptInsert)
        {
            this.m_ptInsert = ptInsert;
        }

        /// <summary>
        /// 获取插入点坐标
        /// </summary>
        public Pt3D GetInsert()
        {
            return m_ptInsert;
        }
        /// <summary>
        /// 获取包络宽度
        /// </summary>
        public double GetWidth(double dMax, double dMin)
        {
            // Both extremes are seeded from the first point of the first ring, so at least one
            // ring holding one point is required or the indexing throws. Then the X span over all
            // rings is returned; e.g. X values 2, -1 and 5 give 5 - (-1) = 6.
            dMin = this[0][0].X;
            dMax = dMin;
            int nCurves = this.Count();
            for (int i = 0; i < nCurves; i++)
            {
                List<Pt2D> curLine = this[i];
                foreach (Pt2D pt in curLine)
                {
                    if (pt.X > dMax)
                    {
                        dMax = pt.X;
                    }
                    if (pt.X < dMin)
                    {
                            dMin = pt.X;
                        
                    }
                }
            }

            return dMax - dMin;
        }
        /// <summary>
        /// 获取包络高度
        /// </summary>
        public double GetHeight(double dMax, double dMin)
        {
            // Same scan as GetWidth, on Y, with the same need for a first ring holding a point.
            dMin = this[0][0].Y;
            dMax = dMin;
            int nCurves = this.Count();
            for (int i = 0; i < nCurves; i++)
            {
                List<Pt2D> curLine = this[i];
                foreach (Pt2D pt in curLine)
                {
                    if (pt.Y > dMax)
                    {
                        dMax = pt.Y;
                    }
                    if (pt.Y < dMin)
                    {
                        dMin = pt.Y;

                    }
                }
            }

            return dMax - dMin;
        }

        /// <summary>
        /// 因变量转换，将当前坐标变化赋给输出对象
        /// </summary>
        public void TransBoundary(Autodesk.Revit.DB.Transform trans,Boundary2D outPut)
        {
            // Rings are appended to outPut without clearing it, so an outPut that already holds
            // rings ends up with both sets.
            int nCurves = this.Count();
            for (int i = 0; i < nCurves; i++)
            {
                List<Pt2D> curLine = this[i];
                List<Pt2D> secLine = new List<Pt2D>();
                foreach (Pt2D pt in curLine)
                {
                    // Each point is lifted to Z = 0 before transforming, and only the transformed
                    // X and Y are kept, so any Z the transform produces is dropped.
                    XYZ pt1 = new XYZ(pt.X, pt.Y,0);
                    pt1 = trans.OfPoint(pt1);
                    secLine.Add(new Pt2D(pt1.X, pt1.Y));
                }
                outPut.Add(secLine);
            }
            // The insertion point is transformed with its full 3D coordinates, unlike the ring
            // points.
            XYZ ptInsert = new XYZ(GetInsert().X, GetInsert().Y, GetInsert().Z);
            ptInsert = trans.OfPoint(ptInsert);
            outPut.SetInsert(new Pt3D(ptInsert.X, ptInsert.Y, ptInsert.Z));
        }
    }
}
