/*
 * Turns a sump pit element into a parametric GSump when its single solid has the expected stepped
 * rectangular shape, then attaches it to a host raft foundation or pile cap. convert runs
 * GSumpAnalysiser, which asks GSumpConverterHelper.IsSumpAbnormality to check the geometry and
 * fill a SumpParam; if any check fails, the result is a plain GDrawObject instead. For a GSump,
 * convert queries nearby raft and pile cap objects in the GDatabase cache, and processParent picks
 * one as parent, using IsExportSump and IsInside to test whether the pit's plan center lies within
 * a raft slab's outline. With no parent, the GSump is swapped for a plain GDrawObject.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GLDRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using RevitAnalyzer.CommonEntity;
using Revit2GFCOperation;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GSumpConverter : GChildConverter
    {
        /// <summary>
        /// 判断沙坑集水坑的洞口是否边沿
        /// </summary>
        /// <param name="loop"></param>
        /// <param name="sumpPt"></param>
        /// <returns></returns>
        public static bool IsExportSump(CurveLoop loop, XYZ sumpPt)
        {
            // Returns true when the point is inside or on the loop, and also when the test throws,
            // so a failed check still counts the slab as containing the pit.
            try
            {
                var curves = loop.ToList();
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
        /// Point-in-polygon test in plan. A point on any edge counts as inside; otherwise rays are
        /// cast from the point, and the first ray that avoids every edge endpoint and crosses an
        /// odd number of edges proves it inside. Null input gives false.
        /// </summary>
        public static bool IsInside(XYZ pt, IEnumerable<Curve> edges)
        {
            if (pt == null
             || edges == null)
            {
                return false;
            }
            
            foreach (Curve c in edges)
            {
                // A projection distance below 0.0001 puts the point on this edge, which the
                // crossing parity could not settle, so it counts as inside at once.
                IntersectionResult ir = c.Project(pt);
                if (ir.Distance < 0.0001)
                {
                    return true;
                }
            }

            // These are the endpoints of all edges; a ray through one of them is skipped, because
            // a vertex shared by two edges would be crossed twice.
            var hash = new HashSet<XYZ>();
            foreach (var curve in edges)
            {
                hash.Add(curve.GetEndPoint(0));
                hash.Add(curve.GetEndPoint(1));
            }

            // The loop runs about 21 times, and the ray direction turns with d, so each pass
            // casts a different ray.
            for (double d = -1.0; d < 1.1; d = d + 0.1)
            {
                XYZ pc = pt;
                // The ray runs along (1,d,0), normalised and stretched to int.MaxValue so it
                // reaches past the loop; d = -1 gives direction (0.707,-0.707,0), and d = 0 points
                // along +X. The ray keeps pt's Z, so the edges must lie in the point's plane for
                // any intersection to be found.
                XYZ pc1 = pc + new XYZ(1, d, 0).Normalize()*int.MaxValue;
                Line li = Line.CreateBound(pt, pc1);
                bool isIntersect = false;
                int crossingCount = 0;
                foreach (Curve c in edges)
                {
                    IntersectionResultArray resultArray = null;
                    var result = li.Intersect(c, out resultArray);
                    if (result == SetComparisonResult.Overlap)
                    {
                        if (null != resultArray)
                        {
                            foreach (IntersectionResult ir in resultArray)
                            {
                                if (hash.Any(p => p.IsAlmostEqualTo(ir.XYZPoint)))
                                {//投影汇交点
                                    isIntersect = true;
                                    break;
                                }
                            }
                        }

                        crossingCount++;
                    }
                }

                // Each edge meeting the ray counts once, however many points it reports. Example:
                // a point inside a rectangle whose ray crosses one side gives count 1 and returns
                // true; an outside point gives 0 or 2 and the next ray is tried. If every ray is
                // even or touches a vertex, the result is false.
                if (!isIntersect && crossingCount % 2 != 0)
                {//排除端点干扰
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks the host for the sump from the cached objects converted from nearby elements, and
        /// only when the sump's origin DocId is -1. A raft slab qualifies if the sump's
        /// bounding-box center lies inside its first curve loop; a pile cap qualifies just by being
        /// nearby. One slab is returned directly, several give the largest first-loop area, no slab
        /// gives the first pile cap, otherwise null.
        /// </summary>
        private GDrawObject processParent(GDrawObject curConverterObj, List<GCacheObject> nearbyObjs)
        {
            var cacheMgr = GDatabase.Instance();
            var slabs = new List<GSlab>();
            var pitObjs = new List<GDrawObject>();

            var rvtBoundBox = curConverterObj.Origin.RvtEle.get_BoundingBox(null);        
            foreach (var obj in nearbyObjs)
            {
                var id = obj.GetIdentify();
                var foundObjs = cacheMgr.Query(id);
                if (foundObjs.Count == 0)
                {
                    continue;
                }

                foreach (var foundObj in foundObjs)
                {
                    switch (foundObj.ElementType)
                    {
                        case GElementType.Normal_RaftFD:
                            if (curConverterObj.Origin.DocId == -1)
                            {
                                //rvt模型文件
                                var converterSlab = foundObj as GSlab;
                                // Z is taken from the slab outline's first point so the center
                                // lies in the slab's plane, which the ray intersections in
                                // IsInside need.
                                var middle = new XYZ((rvtBoundBox.Min.X + rvtBoundBox.Max.X) / 2,
                                    (rvtBoundBox.Min.Y + rvtBoundBox.Max.Y) / 2,
                                    converterSlab.CurveLoops[0].First().GetEndPoint(0).Z);
                                var isInclude = IsExportSump(converterSlab.CurveLoops[0], middle);
                                if (isInclude)
                                {
                                    slabs.Add(converterSlab);
                                }
                            }
                            break;
                        case GElementType.Normal_PileCap:
                            if (curConverterObj.Origin.DocId == -1)
                            {
                                //rvt模型文件
                                pitObjs.Add(foundObj);
                            }
                            break;
                    }                
                }                    
            }

            switch (slabs.Count)
            {
                case 0:
                    if (pitObjs.Count > 0)
                    {
                        return pitObjs.FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                case 1:
                    return slabs.First();
                default:
                    //取最大面积板
                    double area = 0;
                    // Example: slabs with first-loop areas 12 and 30 give the 30 one. A slab
                    // replaces the pick only when strictly larger, so on equal areas the earlier
                    // slab stays.
                    GSlab target = null;
                    foreach (var slab in slabs)
                    {
                        var tempArea = PolygonUtils.ComputePolygonArea(slab.CurveLoops[0]);
                        if (tempArea > area)
                        {
                            area = tempArea;
                            target = slab;
                        }
                    }
                    return target;
            }
        }

        override protected List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> list = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return list;
            }

            // The analyser returns one item: a GSump when the shape checks pass, else a plain
            // GDrawObject of the raw geometry.
            GSumpAnalysiser fa = new GSumpAnalysiser(obj);
            list = fa.AnalysisSump();

            var curDrawObj = list.FirstOrDefault();
            // An exact plain GDrawObject type means the analysis fell back, so no parent search is
            // done.
            if (curDrawObj.GetType() == typeof(GDrawObject))
            {
                return list;
            }

            var eleSource = new List<GElementType>
            {GElementType.RaftFD, GElementType.PileCap};
            // Only raft foundations and pile caps within the 0.01 tolerance are parent candidates;
            // a candidate with nothing in the cache is skipped in processParent.
            var nearByObjs = QueryNearby(obj, 0.01, eleSource.ToArray());
            var parent = processParent(curDrawObj, nearByObjs.ToList());
            if (parent != null)
            {
                curDrawObj.Parent = parent.UniqueId;
            }
            else
            {
                // With no host, the parametric sump is discarded and the element is kept as raw
                // geometry.
                list.Clear();
                list.Add(new GDrawObject(obj, obj.GetGeometryObjects()));
            }
            return list;
        }

    }

    public class GSumpAnalysiser
    {
        private GCacheObject _curObj;
        public GSumpAnalysiser(GCacheObject curObj)
        {
            _curObj = curObj;
        }

        /// <summary>
        /// Only Solid geometry objects go to the shape check, which needs exactly one. On success,
        /// the inner top outline becomes the GSump's single curve loop, and the other SumpParam
        /// values are copied across as they are.
        /// </summary>
        public List<GDrawObject> AnalysisSump()
        {
            List<GDrawObject> list = new List<GDrawObject>();
            SumpParam param = new SumpParam();

            var solids = new List<Solid>();
            foreach (var ele in _curObj.GetGeometryObjects())
            {
                if (ele is Solid)
                {
                    solids.Add(ele as Solid);
                }
            }

            bool isEdgeSump = GSumpConverterHelper.IsSumpAbnormality(solids, _curObj.RvtEle, ref param);
            if (isEdgeSump || param == null)
            {
                list.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return list;
            }

            IList<CurveLoop> loops = new List<CurveLoop>();
            CurveLoop temp = new CurveLoop();
            // CurveLoop.Append expects each curve to start where the previous one ended; the
            // curves keep the order of the top face's inner loop, so they stay connected.
            foreach (Curve curve in param.SumpSection)
            {
                temp.Append(curve);
            }

            loops.Add(temp);

            GSump sump = new GSump(_curObj, _curObj.GetGeometryObjects());
            sump.BottomSlabThick = param.BottomSlabThick;
            sump.BottomWide = param.BottomWide;
            sump.Outside = param.Outside;
            sump.SlabTopElev = param.SlabTopElev;
            sump.CurveLoops = loops;
            sump.InsertPt = param.InsertPt;
            list.Add(sump);
            return list;
        }

    }

    class GSumpConverterHelper
    {
        /// <summary>
        /// Splits the top face's two loops by perimeter: the longer goes to topOutCurves, the
        /// shorter to topInCurves. Example: perimeters 20 and 12 put loop 0 outside and loop 1
        /// inside. On equal perimeters both loops land in topInCurves and topOutCurves stays empty.
        /// Needs at least two loops; the caller checks for exactly two.
        /// </summary>
        public static void GetTopLoops(IList<CurveLoop> topLoops, ref CurveArray topOutCurves, ref CurveArray topInCurves)
        {
            var topLoop1Length = topLoops[0].Sum(curve => curve.Length);
            var topLoop2Length = topLoops[1].Sum(curve => curve.Length);

            foreach (var curve in topLoops[0])
            {
                if (topLoop1Length > topLoop2Length)
                {
                    topOutCurves.Append(curve);
                }
                else
                {
                    topInCurves.Append(curve);
                }
            }

            foreach (var curve in topLoops[1])
            {
                if (topLoop1Length < topLoop2Length)
                {
                    topOutCurves.Append(curve);
                }
                else
                {
                    topInCurves.Append(curve);
                }
            }
        }

        /// <summary>
        /// For each inner curve, finds the parallel curves in outCurves, keeping same-direction
        /// ones when bBottom is true and opposite-direction ones otherwise, and measures the plan
        /// distance from the inner curve's start to that curve's line; the last match wins, and no
        /// match gives 0. Values are scaled by MathUtil.LinearScale and rounded to integers. A true
        /// return means abnormal: a failed projection, or a list not ending with four entries,
        /// which needs four inner curves.
        /// </summary>
        public static bool CalcOutside(CurveArray topInCurves, CurveArray outCurves, ref List<double> listOutsides, bool bBottom = false)
        {
            foreach (Curve topInCurve in topInCurves)
            {
                var outTemp = 0.0;
                foreach (Curve curve in outCurves)
                {
                    if (GeometryUtil.IsParallel(topInCurve, curve))
                    {
                        if (bBottom)
                        {
                            if (!GeometryUtil.IsDirectionSame(topInCurve, curve))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (GeometryUtil.IsDirectionSame(topInCurve, curve))
                            {
                                continue;
                            }
                        }

                        // The curve is cloned and unbound so the projection falls on the whole
                        // line rather than being clamped to the segment, without touching the face
                        // curve. Z is then dropped so the height gap between faces adds nothing.
                        // Example: start (1,1,z) and a parallel line y = 0 give distance 1 before
                        // scaling.
                        var clonedCurve = curve.Clone();
                        clonedCurve.MakeUnbound();
                        var result = clonedCurve.Project(topInCurve.GetEndPoint(0));
                        if (result == null)
                        { 
                            return true;
                        }

                        outTemp = new XYZ(result.XYZPoint.X, result.XYZPoint.Y, 0).DistanceTo(new XYZ(topInCurve.GetEndPoint(0).X, topInCurve.GetEndPoint(0).Y, 0));
                    }
                }

                listOutsides.Add(Convert.ToInt32(outTemp * MathUtil.LinearScale));
            }

            if (listOutsides.Count != 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when any value in either list is not almost equal to that list's first
        /// value; empty lists give false.
        /// </summary>
        public static bool IsEdgeSump(List<double> listOutsides, List<double> listBottomWides)
        {
            foreach (double outside in listOutsides)
            {
                if (!MathUtil.IsAlmostEqual(outside, listOutsides[0]))
                {
                    return true;
                }
            }

            foreach (var outside in listBottomWides)
            {
                if (!MathUtil.IsAlmostEqual(outside, listBottomWides[0]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Averages the vertices of the face's triangulated mesh; for a rectangle meshed from only
        /// its four corners this is the center, while extra mesh vertices pull the mean toward
        /// them.
        /// </summary>
        public static XYZ GetSumpInsertPt(PlanarFace pitFace)
        {
            var verts = pitFace.Triangulate().Vertices;
            XYZ center = new XYZ();
            foreach (var vert in verts)
            {
                center += vert;
            }
            center /= verts.Count;

            return center;
        }

        /// <summary>
        /// Returns false, and fills sumpParam, only for one solid with exactly three horizontal
        /// planar faces: a top face with two rectangular loops, plus rectangular middle and bottom
        /// faces. Every failed check or exception returns true and leaves sumpParam unchanged.
        /// </summary>
        public static bool IsSumpAbnormality(List<Solid> solids, Element element, ref SumpParam sumpParam)
        {
            try
            {
                if (solids.Count != 1)
                {
                    return true;
                }

                var faces = solids[0].Faces.Cast<Face>().ToList();
                var allPlanFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                var planeFaces = allPlanFaces.Where(face => GeometryUtil.IsParallel(GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(face), XYZ.BasisZ, 0.05235987755982988)).ToList();
                if (planeFaces.Count != 3)
                {
                    return true;
                }

                // These are the highest and lowest of the three faces; the one face left over is
                // taken as wallFace.
                var topFace = FaceUtils.GetMaxTopFace(planeFaces) as PlanarFace;
                var bottomFace = FaceUtils.GetMinBottomFace(planeFaces) as PlanarFace;

                PlanarFace wallFace = null;
                foreach (var planeFace in planeFaces.Where(face => !face.Equals(topFace) && !face.Equals(bottomFace)))
                {
                    wallFace = planeFace;
                }

                if (topFace == null || bottomFace == null || wallFace == null)
                {
                    return true;
                }

                if (!GeometryUtil.IsRect(bottomFace) || !GeometryUtil.IsRect(wallFace))
                {
                    return true;
                }

                var topLoops = topFace.GetEdgesAsCurveLoops();
                if (topLoops.Count != 2)
                {
                    return true;
                }

                CurveArray topOutCurves = new CurveArray();
                CurveArray topInCurves = new CurveArray();
                GetTopLoops(topLoops, ref topOutCurves, ref topInCurves);
                if (!GeometryUtil.IsRect(topOutCurves) || !GeometryUtil.IsRect(topInCurves))
                {
                    return true;
                }

                var bottomOutCurves = new CurveArray();
                var bottomWallCurves = new CurveArray();
                if (GeometryUtil.GetFaceCurves(bottomFace, ref bottomOutCurves))
                {
                    return true;
                }
                if (GeometryUtil.GetFaceCurves(wallFace, ref bottomWallCurves))
                {
                    return true;
                }

                List<double> listOutsides = new List<double>();
                // Outside holds, for each inner top edge, the plan offset to the same-direction
                // parallel edge of the bottom face.
                if (CalcOutside(topInCurves, bottomOutCurves, ref listOutsides, true))
                {
                    return true;
                }

                // Both faces are horizontal, so the start of any edge gives the face's Z. Example:
                // wallFace at -1.0 and bottom at -1.3 give thickness 0.3 and slab top elevation
                // -1.0.
                double slabThick = bottomWallCurves[0].GetEndPoint(0).Z - bottomOutCurves[0].GetEndPoint(0).Z;
                double slabTopElevation = bottomWallCurves[0].GetEndPoint(0).Z;

                List<double> listBottomWides = new List<double>();
                // BottomWide holds, for each bottom-face edge, the plan offset to the
                // opposite-direction parallel edge of the top outer loop.
                if (CalcOutside(bottomOutCurves, topOutCurves, ref listBottomWides, false))
                {
                    return true;
                }

                // For a family instance, the inverse total transform maps the section curves into
                // the instance's own coordinates; other elements keep model coordinates. InsertPt
                // comes from wallFace and is not transformed.
                var transform = Transform.Identity;
                if (element is FamilyInstance)
                {
                    transform = (element as FamilyInstance).GetTotalTransform().Inverse;
                }

                var targetCurves = new CurveArray();
                foreach (Curve topInCurve in topInCurves)
                {
                    targetCurves.Append(topInCurve.CreateTransformed(transform));
                }

                sumpParam.BottomSlabThick = slabThick;
                sumpParam.BottomWide = listBottomWides;
                sumpParam.Outside = listOutsides;
                sumpParam.SlabTopElev = slabTopElevation;
                sumpParam.SumpSection = targetCurves;
                sumpParam.InsertPt = GetSumpInsertPt(wallFace);
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

    }
}
