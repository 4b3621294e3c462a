/*
 * Decides whether a point lies on or inside a closed loop of Revit curves. IsExportSump flattens
 * the CurveLoop into a list and asks IsInside. IsInside first tests the point against each edge by
 * projection. It then casts rays toward +X, tilted through a range of Y offsets, and counts the
 * edge crossings to apply the even-odd rule.
 */
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    public class SumpOperation
    {
        /// <summary>
        /// 筏板是否要导出集水坑
        /// </summary>
        public static bool IsExportSump(CurveLoop loop, XYZ sumpPt)
        {
            // An exception anywhere in the test is treated as a yes, so the sump is exported when
            // the check cannot be made.
            try
            {
                var curves = loop.ToList<Curve>();
                if (IsInside(sumpPt, curves))
                {
                    return true;
                }
                return false;

            }
            catch (Exception)
            {
                return true;
            }
        }


        /// <summary>
        /// 判断点是否在任意面上
        /// </summary>
        public static bool IsInside(XYZ pt, IEnumerable<Curve> edges)
        {
            // A null point or a null edge list gives false.
            if (pt == null || edges == null)
            {
                return false;
            }
            // 在面的边界上
            foreach (var edge in edges)
            {
                var result = edge.Project(pt);
                // A point within 0.0001 of any edge counts as inside, before any ray is cast.
                if (result.Distance < 0.0001)
                {
                    return true;
                }
            }
            // End points are gathered so that a ray passing through a vertex can be recognised.
            // Such a hit would be counted once for each adjacent edge and would spoil the parity.
            HashSet<XYZ> endPts = new HashSet<XYZ>();
            foreach (var edge in edges)
            {
                endPts.Add(edge.GetEndPoint(0));
                endPts.Add(edge.GetEndPoint(1));
            }
            // yOff runs -1, -0.9, and so on up to about 1.0, giving about 21 ray directions.
            for (double yOff = -1; yOff < 1.1; yOff += 0.1)
            {
                // The direction (1, yOff, 0) is normalized, and the end lies int.MaxValue units
                // along it, so the bound line reaches far beyond the point.
                var p = pt + new XYZ(1, yOff, 0).Normalize() * int.MaxValue;
                var ray = Line.CreateBound(pt, p);
                bool exsitEndPt = false;
                int intersectCount = 0;
                foreach (var edge in edges)
                {
                    IntersectionResultArray reusltArray = null;
                    var result = ray.Intersect(edge, out reusltArray);
                    if (result == SetComparisonResult.Overlap)
                    {
                        if (reusltArray != null)
                        {
                            foreach (IntersectionResult item in reusltArray)
                            {
                                if (endPts.Any(e => e.IsAlmostEqualTo(item.XYZPoint)))
                                {
                                    exsitEndPt = true;
                                    break;
                                }
                            }
                        }
                        // An overlapping result adds its number of intersection points, or 1 when
                        // no result array comes back.
                        intersectCount += reusltArray != null ? reusltArray.Size : 1;
                    }
                }
                // A ray with an odd count and no vertex hit proves the point is inside. A ray that
                // hits a vertex is dropped, and the next direction is tried. For a square around
                // the point, the ray meets one edge once, the count is 1, which is odd, and the
                // result is true.
                if (!exsitEndPt && intersectCount % 2 != 0)
                {
                    return true;
                }
            }
            // When every direction either hits a vertex or gives an even count, the point is
            // treated as outside.
            return false;
        }
    }
}
