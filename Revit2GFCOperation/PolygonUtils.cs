using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class PolygonUtils
    {
        //https://codereview.stackexchange.com/questions/22107/area-of-a-polygon
        public static double ComputePolygonArea(CurveArray edges)
        {
            List<XYZ> pts = new List<XYZ>();
            foreach (Curve cv in edges)
            {
                var lstTmpPts = cv.Tessellate();
                foreach (var item in lstTmpPts)
                {
                    bool bHas = false;
                    // Duplicate removal is linear per point, so the cost is quadratic in the point
                    // count.
                    foreach (var itemExsit in pts)
                    {
                        if (itemExsit.IsAlmostEqualTo(item))
                        {
                            bHas = true;
                            break;
                        }
                    }
                    if (!bHas)
                    {
                        pts.Add(item);
                    }
                }
            }

            int n = pts.Count;
            if (n < 3)
            {
                return 0.0;
            }

            double area = pts[0].Y * (pts[n - 1].X - pts[1].X);
            for (int i = 1; i < n; i++)
            {
                area += pts[i].Y * (pts[i - 1].X - pts[(i + 1) % n].X);
            }

            return Math.Abs(area / 2.0);
        }

        public static double ComputePolygonArea(CurveLoop edges)
        {
            CurveArray cvarray = new CurveArray();
            foreach (Curve cv in edges)
            {
                cvarray.Append(cv);
            }
            return ComputePolygonArea(cvarray);
        }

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
        /// Points on or within 0.0001 of any edge count as inside. Otherwise a ray is cast, and an
        /// odd crossing count means inside, except when the ray passes through a vertex.
        /// </summary>
        public static bool IsInside(XYZ pt, IEnumerable<Curve> edges)
        {
            if (pt == null || edges == null || edges.Count() < 3)
            {
                return false;
            }
            ///如果在目标点在边线上
            foreach (Curve cv in edges)
            {
                var intersectionResult = cv.Project(pt);
                if (intersectionResult.Distance < 0.0001)
                {
                    return true;
                }
            }

            //射线法进行判断点是否在多边形内
            HashSet<XYZ> pts = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Curve cv in edges)
            {
                pts.Add(cv.GetEndPoint(0));
                pts.Add(cv.GetEndPoint(1));
            }
            // Tries the test up to 21 times; each try turns the ray to a new direction, so a
            // vertex hit on one ray can be avoided on the next.
            for (double iCount = -1; iCount < 1.1; iCount += 0.1)
            {
                XYZ ptStart = pt;
                // The ray runs toward +X with a Y slope of iCount, long enough to leave any model extent.
                XYZ ptEnd = ptStart + new XYZ(1, iCount, 0).Normalize() * int.MaxValue;
                Line lineTest = Line.CreateBound(pt, ptEnd);
                bool bVertices = false;
                int iInNum = 0;
                foreach (Curve cv in edges)
                {
                    IntersectionResultArray result = null;
                    var res = lineTest.Intersect(cv, out result);

                    if (res == SetComparisonResult.Overlap)
                    {
                        if (result != null)
                        {
                            foreach (IntersectionResult itemPt in result)
                            {
                                if (pts.Contains(itemPt.XYZPoint))
                                {
                                    bVertices = true;
                                    break;
                                }
                            }
                        }
                        iInNum++;
                    }
                }
                if (bVertices == false && iInNum % 2 != 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
