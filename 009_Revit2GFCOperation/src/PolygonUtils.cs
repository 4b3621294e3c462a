/*
 * Polygon helpers that work in the XY plane: an area taken from the distinct tessellated points of
 * the edges, and a point-in-polygon test that counts ray crossings. The CurveLoop and CurveArray
 * overloads only copy the curves into the form the main methods take.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 多边形工具
    /// </summary>
    public class PolygonUtils
    {
        /// <summary>
        /// 计算多边形的面积
        /// </summary>
        /// <param name="edges">多边形的每条边</param>
        /// <returns>返回当前多边形的面积</returns>
        public static double ComputePolygonArea(CurveArray edges)
        {
            // Points are gathered in the order the curves give them, with near-duplicates skipped.
            // The edges must follow one another around the boundary for the point order, and so
            // the area, to be right.
            List<XYZ> pts = new List<XYZ>();
            foreach (Curve cv in edges)
            {
                foreach (XYZ pt in cv.Tessellate())
                {
                    bool exist = false;
                    foreach (XYZ pt_temp in pts)
                    {
                        if (pt_temp.IsAlmostEqualTo(pt))
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist)
                    {
                        pts.Add(pt);
                    }
                }
            }
            int count = pts.Count;
            // Fewer than three distinct points enclose no area, so the result is 0.
            if (count < 3) return 0;
            double area = 0;
            // Shoelace form: each point's Y times the X difference of its neighbours, wrapping at
            // both ends. For the unit square (0,0),(1,0),(1,1),(0,1) the terms are 0, 0, 1, 1,
            // which sum to 2, so the area is 1.
            area = pts[0].Y * (pts[count - 1].X - pts[1].X);
            for (int i = 1; i < count; i++)
            {
                area += pts[i].Y * (pts[i - 1].X - pts[(i + 1) % count].X);
            }
            return Math.Abs(area) / 2;
        }

        /// <summary>
        /// 计算多边形的面积
        /// </summary>
        /// <param name="edges">多边形的每条边</param>
        /// <returns>返回当前多边形的面积</returns>
        public static double ComputePolygonArea(CurveLoop edges)
        {
            CurveArray array = new CurveArray();
            foreach (Curve cv in edges)
            {
                array.Append(cv);
            }
            return ComputePolygonArea(array);
        }


        /// <summary>
        /// 判断点是否在封闭的多边形内
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="edges"></param>
        /// <returns>
        /// 在返回true 不在返回false
        /// </returns>
        public static bool IsInside(XYZ pt, CurveArray edges)
        {
            IList<Curve> cvs = new List<Curve>();
            foreach (Curve cv in edges)
            {
                cvs.Add(cv);
            }

            return IsInside(pt, cvs);
        }

        /// <summary>
        /// 判断点是否在封闭的多边形内
        /// </summary>
        /// <param name="pt">点</param>
        /// <param name="edges">无序的边线段 能够形成多边形</param>
        /// <returns>
        /// 在返回true 不在返回false
        /// </returns>
        public static bool IsInside(XYZ pt, IEnumerable<Curve> edges)
        {
            // A null point or null edges give false rather than an exception.
            if (pt == null || edges == null)
            {
                return false;
            }
            // Fewer than three curves cannot close an area, so the point is reported outside.
            if (edges.Count() < 3)
            {
                return false;
            }

            foreach (Curve line in edges)
            {
                // A point within 0.0001 of any edge counts as inside, so boundary points return
                // true before any ray is cast.
                if (line.Project(pt).Distance < 0.0001)
                {
                    return true;
                }
            }

            // Edge end points are collected so that rays passing exactly through a corner can be
            // recognised and ignored.
            HashSet<XYZ> vertext = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Curve line in edges)
            {
                vertext.Add(line.GetEndPoint(0));
                vertext.Add(line.GetEndPoint(1));
            }

            ///射线法 降射线从点到无限远 如果射线不经过顶点和该射线的交点个数为 2n条件下 点再多边形外 若有交点为奇数 在多边形内
            for (double i = -1; i < 1.1; i += 0.1)
            {
                // Tries rays with slopes from -1 up to about 1 in steps of 0.1. A ray that meets a
                // vertex is ignored, and the first ray with an odd crossing count decides that the
                // point is inside. If every ray is even or hits a vertex, the result is false.
                XYZ dir = new XYZ(1, i, 0).Normalize();
                var rayEnd = pt + dir * int.MaxValue;
                Line ray = Line.CreateBound(pt, rayEnd);
                
                bool vertextInter = false;
                int interCount = 0;
                foreach (var line in edges)
                {
                    IntersectionResultArray reslutArray = null;
                    if (ray.Intersect(line, out reslutArray) == SetComparisonResult.Overlap)
                    {
                        if (reslutArray != null)
                        {
                            foreach (IntersectionResult reslut in reslutArray)
                            {
                                if (vertext.Contains(reslut.XYZPoint))
                                {
                                    vertextInter = true;
                                    break;
                                }
                            }
                        }
                        // Each intersection point the edge returns counts once.
                        interCount += reslutArray != null ? reslutArray.Size : 1;
                    }
                }
                if (!vertextInter && interCount % 2 != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
