/*
 * Finds the walls that a wall decoration element sits against, and offers static geometry helpers
 * for projecting, overlapping and stretching wall location curves. queryParent gathers nearby draw
 * objects of the requested types. For a Wall it keeps candidates whose location curve runs within
 * half the combined thicknesses and overlaps it far enough; for a FaceWall it keeps candidates
 * with a face parallel to one of its own faces, within half the candidate's thickness. The Curve
 * overload of Overlap moves both curves so their start points sit at Z=0 and passes them to the
 * Line or Arc overload. The Arc overload relies on IsInside and createOverlapArc.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 查找墙面装修所依附的墙.
    /// </summary>
    class GWallDecorateConverter : GChildConverter
    {
        /// <summary>
        /// Returns the GWall or GSectionWall draw objects that host obj, chosen from the draw
        /// objects of elementTypes found near obj; the list is empty when the element is neither a
        /// Wall nor a FaceWall.
        /// </summary>
        protected virtual IList<GDrawObject> queryParent(GCacheObject obj, params GElementType[] elementTypes)
        {
            IList<GDrawObject> rvts = new List<GDrawObject>();
            // A missing cache object or Revit element is treated as a caller error rather than
            // yielding an empty result.
            if (null == obj || null == obj.RvtEle) throw new InvalidOperationException();
            List<GDrawObject> drawObjs = new List<GDrawObject>();
            // Only cache objects within 0.05 of obj are considered; each one is mapped back to
            // every draw object created from it whose type is among elementTypes.
            foreach (GCacheObject nearby in this.QueryNearby(obj, 0.05, elementTypes))
            {
                drawObjs.AddRange(GDatabase.Instance().DrawObjects.Where(
                item => elementTypes.Contains(item.ElementType) && item.Origin == nearby));
            }

            Element ele = obj.RvtEle;
            if (ele is Wall)
            {
                Wall wall = ele as Wall;
                // The decoration's location curve is moved into the same coordinates as the
                // candidates by applying its cache transform.
                Curve curveLeft = (wall.Location as LocationCurve).Curve.CreateTransformed(obj.Transform);
                foreach (GDrawObject item in drawObjs)
                {
                    Curve curveRight = null;
                    double width = 0;
                    if (item is GWall)
                    {
                        GWall gwall = item as GWall;
                        curveRight = gwall.Location;
                        width = gwall.Thickness;

                        // For a candidate built from a real Wall, its own location curve and
                        // transform replace the stored GWall location.
                        if (gwall.Origin.RvtEle is Wall)
                        {
                            curveRight = (item.Origin.RvtEle.Location as LocationCurve).Curve.CreateTransformed(gwall.Origin.Transform);
                        }
                        // When the origin is a Wall or FaceWall, the wall type width replaces
                        // GWall.Thickness as the candidate's width.
                        if (gwall.Origin.RvtEle is Wall || gwall.Origin.RvtEle is FaceWall)
                        {
                            WallType wallType = (gwall.Origin.RvtEle.Document.GetElement(gwall.Origin.RvtEle.GetTypeId()) as WallType);
                            width = wallType.Width;
                        }
                    }
                    else if (item is GSectionWall)
                    {
                        GSectionWall gwall = item as GSectionWall;
                        curveRight = gwall.Location;
                        width = gwall.SectionWidth();
                    }
                    else
                        continue;
                    // Two parallel walls touch when the gap between their axes is no more than
                    // half the sum of their widths. Example: widths 0.1 and 0.2 allow up to 0.15
                    // (plus 0.001 tolerance), so a distance of 0.152 rejects the candidate.
                    double xydist = CurveUtils.CalParallerCurveXYDistance(curveLeft, curveRight);
                    if ((xydist - (wall.Width + width) / 2d > 0.001))
                        continue;
                    double overLength = CurveUtils.CalCurveOverlayLength(curveLeft, curveRight);
                    // Walls that only touch over a short stretch are ignored; the length limit is
                    // 100 divided by the linear scale.
                    if (overLength > 100 / MathUtil.LinearScale)
                    {
                        rvts.Add(item);
                    }
                }
            }
            else if (ele is FaceWall)
            {
                List<PlanarFace> planarFaces = new List<PlanarFace>();
                // Only the planar faces of solids are collected; curved faces never take part in
                // the FaceWall test.
                IList<GeometryObject> geoObjs = obj.GetGeometryObjects();
                foreach (GeometryObject geoObj in geoObjs)
                {
                    if (geoObj is Solid)
                    {
                        Solid solid = geoObj as Solid;
                        planarFaces.AddRange(solid.Faces.Cast<Face>().Where(fc => fc is PlanarFace).Cast<PlanarFace>().ToList());
                    }
                }
                foreach (GDrawObject item in drawObjs)
                {
                    Curve curveLeft = null;
                    double width = 0;
                    if (item is GWall)
                    {
                        GWall gwall = item as GWall;
                        curveLeft = gwall.Location;
                        width = gwall.Thickness;

                        if (gwall.Origin.RvtEle is Wall)
                        {
                            curveLeft = (item.Origin.RvtEle.Location as LocationCurve).Curve.CreateTransformed(gwall.Origin.Transform);
                        }
                        if (gwall.Origin.RvtEle is Wall || gwall.Origin.RvtEle is FaceWall)
                        {
                            WallType wallType = (gwall.Origin.RvtEle.Document.GetElement(gwall.Origin.RvtEle.GetTypeId()) as WallType);
                            width = wallType.Width;
                        }
                    }
                    else if (item is GSectionWall)
                    {
                        GSectionWall gwall = item as GSectionWall;
                        curveLeft = gwall.Location;
                        width = gwall.SectionWidth();
                    }
                    else
                        continue;
                    List<PlanarFace> faces = new List<PlanarFace>();
                    foreach (GeometryObject geoObj in item.Geometries)
                    {
                        if (geoObj is Solid)
                        {
                            Solid solid = geoObj as Solid;
                            faces.AddRange(solid.Faces.Cast<Face>().Where(fc => fc is PlanarFace).Cast<PlanarFace>().ToList());
                        }
                    }
                    bool liesOnWall = false;
                    foreach (PlanarFace left in planarFaces)
                    {
                        foreach (PlanarFace right in faces)
                        {
                            // Only faces with matching normals are compared, so opposite-facing
                            // sides of a wall are never paired.
                            if (MultiVersionFunctions.GetPlanceFaceNormal(left).IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(right)))
                            {
                                // A null projection result is skipped, and that pair of faces
                                // counts as no contact.
                                IntersectionResult ir = right.Project(left.Origin);
                                if (null != ir)
                                {
                                    // The decoration face counts as lying on the wall when its
                                    // origin is no farther than half the wall width from the
                                    // candidate face, with a 0.001 tolerance. Example: width 0.2
                                    // accepts 0.1005 but rejects 0.102.
                                    if (ir.Distance < width / 2d || Math.Abs(ir.Distance - width / 2d) < 0.001)
                                    {
                                        liesOnWall = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // The inner break leaves only the face loop of the candidate, so this
                        // check stops the outer loop too once one match is found.
                        if (liesOnWall)
                            break;
                    }
                    if (liesOnWall)
                        rvts.Add(item);
                }
            }
            return rvts;
        }

        /// <summary>
        /// Stretches a line across the XY extent of an outline. Arcs come back unchanged, and any
        /// other curve type throws.
        /// </summary>
        public static Curve RepairCurve(Curve cv, Outline outline)
        {
            if (!(cv is Line) && !(cv is Arc)) { throw new InvalidOperationException("只支持直线与圆弧线进行修正!"); }

            if (cv.GetType() != typeof(Line))
                return cv;

            // Both outline corners are dropped to Z=0 so they can be projected onto the flattened
            // line.
            XYZ stPt = new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, 0);
            XYZ dPt = new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, 0);
            Curve curveTmp = CurveUtils.GetXYPlaneCurve(cv);
            // An unbound line is used so that the projections are not clamped to the segment's
            // ends. Example: a line along X and an outline from (2,5) to (8,9) give the segment
            // (2,y0)–(8,y0) at the line's own Y.
            Line lineTmp = Line.CreateUnbound(curveTmp.GetEndPoint(0), (curveTmp as Line).Direction);
            stPt = lineTmp.Project(stPt).XYZPoint;
            dPt = lineTmp.Project(dPt).XYZPoint;
            return Line.CreateBound(stPt, dPt);
        }
       
        /// <summary>
        /// 计算两爆炸直线的重叠线
        /// </summary>
        /// <param name="direction">从left指向right的方向向量</param>
        public static Curve Overlap(Curve left, Curve right, ref XYZ direction)
        {
            // 判断带拿个类型可以用相同的方法计算重叠线
            if (left.GetType() != right.GetType())
                return null;

            // Only lines and arcs are handled; any other curve type returns null and leaves
            // direction unchanged.
            if (right.GetType() != typeof(Line) && right.GetType() != typeof(Arc))
                return null;

            // Each curve is shifted by its own start Z, so curves at different levels are compared
            // in the same plane.
            var trans = Transform.CreateTranslation(new XYZ(0, 0, -left.GetEndPoint(0).Z));
            Curve curve1 = left.CreateTransformed(trans);
            trans = Transform.CreateTranslation(new XYZ(0, 0, -right.GetEndPoint(0).Z));
            Curve curve2 = right.CreateTransformed(trans);

            Curve curveResult = null;
            if (left is Line)
            {
                curveResult = Overlap(curve1 as Line, curve2 as Line, ref direction);
            }
            else if (left is Arc)
            {
                curveResult = Overlap(curve1 as Arc, curve2 as Arc, ref direction);

            }
            return curveResult;
        }

        /// <summary>
        /// 计算两圆弧线的重叠线
        /// </summary>
        /// <param name="direction">从left指向right的方向向量</param>
        public static Curve Overlap(Arc left, Arc right, ref XYZ direction)
        {
            // Unbound clones are full circles, so each end point can be projected even where it
            // lies beyond the other arc.
            Curve uboundArc = right.Clone();
            uboundArc.MakeUnbound();
            Curve lboundArc = left.Clone();
            lboundArc.MakeUnbound();

            XYZ l1s = left.GetEndPoint(0);
            XYZ l1e = left.GetEndPoint(1);
            XYZ l2s = right.GetEndPoint(0);
            XYZ l2e = right.GetEndPoint(1);

            // Each end point of one arc is projected onto the circle of the other. The projection
            // is kept only if it also lies on the bounded arc, as IsInside checks.
            IntersectionResult l1s2 = uboundArc.Project(l1s);
            IntersectionResult l1e2 = uboundArc.Project(l1e);
            IntersectionResult l2s1 = lboundArc.Project(l2s);
            IntersectionResult l2e1 = lboundArc.Project(l2e);

            var overlaps = new List<KeyValuePair<XYZ, XYZ>>();

            // In every pair the Key is the point on right and the Value is the point on left, so
            // createOverlapArc gets the left points as st0/end0 and the right points as st1/end1.
            if (IsInside(right, l1s2.XYZPoint, l1s))
            {
                overlaps.Add(new KeyValuePair<XYZ, XYZ>(l1s2.XYZPoint, l1s));
            }

            if (IsInside(right, l1e2.XYZPoint, l1e))
            {
                overlaps.Add(new KeyValuePair<XYZ, XYZ>(l1e2.XYZPoint, l1e));
            }

            if (IsInside(left, l2s1.XYZPoint, l2s))
            {
                overlaps.Add(new KeyValuePair<XYZ, XYZ>(l2s, l2s1.XYZPoint));
            }

            if (IsInside(left, l2e1.XYZPoint, l2e))
            {
                overlaps.Add(new KeyValuePair<XYZ, XYZ>(l2e, l2e1.XYZPoint));
            }

            // At least two end points must fall within the other arc; when more qualify, only the
            // first two are used.
            if (overlaps.Count < 2) return null;
            Curve curveResult = createOverlapArc(left, overlaps[0].Value, overlaps[1].Value, right, overlaps[0].Key, overlaps[1].Key);
            // The vector runs from the right arc's point to the matching point on left.
            direction = (overlaps[0].Value - overlaps[0].Key).Normalize();
            return curveResult;
        }

        /// <summary>
        /// 计算两直线的重叠线
        /// </summary>
        public static Curve Overlap(Line left, Line right, ref XYZ direction)
        {
            XYZ st = left.GetEndPoint(0);
            XYZ end = left.GetEndPoint(1);

            // Projecting onto the bounded right line clamps to its ends. Example: right
            // (0,0)–(10,0) and left (5,1)–(15,1) give the overlap (5,0)–(10,0).
            st = right.Project(st).XYZPoint;
            end = right.Project(end).XYZPoint;

            Curve unboundLine = right.Clone();
            unboundLine.MakeUnbound();
            XYZ p = left.GetEndPoint(0);
            // direction is set before the overlap test, so it changes even when null is returned;
            // in the example above it is (0,1), from right toward left.
            direction = (p - unboundLine.Project(p).XYZPoint).Normalize();

            // When both ends project onto one point, as with no overlap or perpendicular lines,
            // there is no overlap and the result is null.
            if (!st.IsAlmostEqualTo(end))
            {
                return Line.CreateBound(st, end);
            }

            return null;
        }

        public static Arc createOverlapArc(Arc left, XYZ st0, XYZ end0, Arc right, XYZ st1, XYZ end1)
        {
            /// 由于传入的数据都是通过交点的算法来的，而且参照的曲线都是无限长的曲线
            /// 所以传过来的数据都是没问题的，而且画出来的线条肯定会很标准
            /// 所以为减少数据的冗余，采用绘制中轴线的形式来重新绘制曲线
            Arc newArc = null;
            // A segment twice the radius long, starting at the chord midpoint and at right angles
            // to the chord in the XY plane, is cast to find a third point on the right arc.
            XYZ mid = (st1 + end1) / 2;
            double r = right.Radius;
            XYZ direct = (end1 - st1).Normalize();
            XYZ newDirect = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2).OfVector(direct);
            Line line = Line.CreateBound(mid, newDirect * r * 2 + mid);

            IntersectionResultArray results1 = null;
            IntersectionResultArray results2 = null;
            var result1 = left.Intersect(line, out results1);
            var result2 = right.Intersect(line, out results2);


            // An Overlap result from Intersect means the segment crossed the curve; the first
            // crossing with right becomes the arc's middle point.
            if (result1 == SetComparisonResult.Overlap &&
                result2 == SetComparisonResult.Overlap &&
                results2 != null && results1 != null)
            {
                newArc = Arc.Create(st1, end1, results2[0].XYZPoint);
            }

            // 一般情况下是没有问题的，为了解决所绘制的直线是由下往上，导致Intersect方式一样，造成判断失败，绘制错误，所以，只有在上面的失败的情况下才需要
            // 用这段直接在另一边绘制直线
            if (null == newArc)
            {
                // The segment is cast the other way from the chord only when the first side
                // failed; if neither side crosses both arcs, the method returns null.
                newDirect = Transform.CreateRotation(XYZ.BasisZ, -Math.PI / 2).OfVector(direct);
                line = Line.CreateBound(mid, newDirect * r * 2 + mid);

                IntersectionResultArray results3 = null;
                IntersectionResultArray results4 = null;
                result1 = right.Intersect(line, out results4);
                result2 = left.Intersect(line, out results3);

                if (result1 == SetComparisonResult.Overlap &&
                    result2 == SetComparisonResult.Overlap &&
                    results4 != null && results3 != null)
                {
                    newArc = Arc.Create(st1, end1, results4[0].XYZPoint);
                }
            }

            return newArc;
        }

        /// <summary>
        /// True when proj lies on cv. The test builds the line through pt and proj and checks
        /// whether any point where it crosses cv coincides with proj.
        /// </summary>
        public static bool IsInside(Curve cv, XYZ proj, XYZ pt)
        {
            Line line = Line.CreateBound(pt, proj);
            line.MakeUnbound();
            IntersectionResultArray results = null;

            var result = cv.Intersect(line, out results);
            if (result == SetComparisonResult.Overlap)
            {
                foreach (IntersectionResult r in results)
                {
                    if (r.XYZPoint.IsAlmostEqualTo(proj))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the vertical overlap of two outlines, at least zero. Example: Z ranges [0,3] and
        /// [2,5] give 1, while [0,1] and [2,3] give max(0, -1) = 0.
        /// </summary>
        public static double overlapZ(Outline left, Outline right)
        {
            double min = Math.Max(left.MinimumPoint.Z, right.MinimumPoint.Z);
            double max = Math.Min(left.MaximumPoint.Z, right.MaximumPoint.Z);
            return Math.Max(0, max - min);
        }
    }
}
