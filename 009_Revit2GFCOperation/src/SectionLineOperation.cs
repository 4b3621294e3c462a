/*
 * Checks whether an element's solid geometry yields a usable section and, when it does, builds its
 * reference curves into edoProperty.ActualCurves. IsSectionLineAbnormity drives the work and
 * returns true for abnormal geometry or any exception, and false only after it has filled
 * SectionFace and ActualCurves. It picks two matching end faces, either from the location curve's
 * end tangents or by pairing equal-area faces. It then pairs the top or bottom face edges that
 * those end faces do not share, lifts each pair to the section's top or bottom height, and
 * averages each pair into one curve. GetAxisOffset is a separate public entry that measures a
 * section's width and how far the reference line sits across it. The helpers are static and share
 * only the dEps tolerance.
 */
using NORMERIXRevitAPI;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

using CurveComparer = Revit2GFCModel.CurveComparer;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 截面线操作类
    /// </summary>
    public class SectionLineOperation
    {
        /// <summary>
        /// 容差值
        /// </summary>
        private const double dEps = 0.0001;

        /// <summary>
        /// 判断截面线是否异常
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="edoProperty">截面线属性</param>
        /// <returns></returns>
        public static bool IsSectionLineAbnormity(Element element, LineEdoProperty edoProperty)
        {
            // Any exception thrown here or in the helpers it calls, such as indexing an empty edge
            // list in GetBottomCurves, lands in the catch below and is reported as abnormal.
            try
            {
                // ActualCurves is reset first, so a caller that gets true may still find partial
                // curves left from an earlier call cleared.
                edoProperty.ActualCurves = new List<Curve>();

                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                // Both lists are passed by ref and filled from the element's geometry; only the
                // solids are used below.
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs);

                // An element that is not flagged bBeamHaunching must have exactly one solid. A
                // haunched element may have several, and the largest by volume is chosen next.
                if (!edoProperty.bBeamHaunching && solids.Count != 1)
                {
                    return true;
                }

                Solid solid = GetMaxSoild(solids, edoProperty.bBeamHaunching);
                // A solid that SplitVolumes breaks into more than one lump has no single pair of
                // end sections, so it is rejected.
                var splitSolid = SolidUtils.SplitVolumes(solid).ToList();
                if (splitSolid.Count != 1)
                {
                    return true;
                }

                var elementFace = solid.Faces.Cast<Face>().ToList();
                // Two planar faces are the minimum needed to hold a pair of end sections.
                if (elementFace.Count(face => face is PlanarFace) < 2) return true;

                List<PlanarFace> planarFaces = elementFace.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                List<PlanarFace> sectionFaces = new List<PlanarFace>();

                // Elements with a LocationCurve get their end faces from the curve's end tangents.
                // Elements without one fall to the else branch, which relies on face shapes alone.
                LocationCurve locationCurve = element.Location as LocationCurve;
                Curve curve = null;
                if (locationCurve != null)
                {
                    curve = locationCurve.Curve;

                    // For a straight beam whose location line runs along X, the two end faces have
                    // normals parallel to X and are the only faces kept.
                    sectionFaces = CheckSectionFaces(curve, planarFaces);
                    // The tangent test is only trusted when it finds exactly two faces of equal
                    // area within dEps. Otherwise the equal-area search runs and its result is
                    // filtered again by the same tangent test.
                    if (sectionFaces.Count != 2 || !MathUtil.IsAlmostEqual(sectionFaces[0].Area, sectionFaces[1].Area, dEps))
                    {
                        sectionFaces = GetSectionFaces(elementFace);

                        sectionFaces = CheckSectionFaces(curve, sectionFaces);

                        if (sectionFaces.Count != 2)
                        {
                            return true;
                        }
                    }
                    // NurbSpline and Ellipse location curves are used as they are, only lifted to
                    // the section height. This skips the edge pairing, which only handles lines,
                    // arcs, cylindrical helices and Hermite splines.
                    if (curve is NurbSpline || curve is Ellipse)
                    {
                        edoProperty.SectionFace = sectionFaces[0];

                        // The section face is used as the height reference; GetCorrectCurveElev
                        // returns the Z offset from the curve's nearer end to the face's top or
                        // bottom.
                        double dCurveElev = GetCorrectCurveElev(edoProperty.SectionFace, curve, edoProperty.bTop);

                        curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dCurveElev)));

                        edoProperty.ActualCurves.Add(curve);

                        return false;
                    }
                }
                else
                {
                    // Without a location curve, the top or bottom face must exist and be bounded
                    // by a single loop, so a face with holes marks the element abnormal.
                    Face faceT = edoProperty.bTop ? FaceUtils.GetMaxTopFace(planarFaces) : FaceUtils.GetMinBottomFace(planarFaces);
                    if (faceT == null)
                    {
                        return true;
                    }
                    if (faceT.GetEdgesAsCurveLoops().Count > 1)
                    {
                        return true;
                    }

                    // Six faces that are all planar describe a box. Dropping the faces whose
                    // normals are parallel to Z leaves the four sides, and the smallest of those
                    // by area are taken as the ends.
                    if (elementFace.Count == 6 && planarFaces.Count == 6)
                    {
                        planarFaces = planarFaces.Where(face => !GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), XYZ.BasisZ)).ToList();
                        // Planar faces with an area equal within dEps to the minimum are kept. A
                        // cube's four sides would all match, and the count check below rejects
                        // that case.
                        sectionFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(face.Area, planarFaces.Min(pFace => pFace.Area), dEps)).ToList();

                        // The box's top or bottom face must have exactly four edges.
                        if (faceT.GetEdgesAsCurveLoops().First().Count() != 4)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Other shapes fall back to the equal-area pairing in GetSectionFaces.
                        sectionFaces = GetSectionFaces(elementFace);
                    }
                    if (sectionFaces.Count != 2)
                    {
                        return true;
                    }
                }

                // A section with an inner loop, such as a hollow profile, is treated as abnormal.
                if (sectionFaces[0].GetEdgesAsCurveLoops().Count > 1)
                {
                    return true;
                }
                edoProperty.SectionFace = sectionFaces[0];

                List<Curve> otherCurves = new List<Curve>();
                // The returned curves come from one side of the top or bottom face, and
                // otherCurves from the opposite side. The two lists are index-aligned so that
                // CreateCurve can average them pair by pair.
                List<Curve> actualCurves = GetActualCurves(sectionFaces, elementFace, ref otherCurves, edoProperty.bTop);
                // An unequal count means the two sides could not be paired edge for edge.
                if (actualCurves.Count == 0 || actualCurves.Count != otherCurves.Count)
                {
                    return true;
                }
                // Any vertical edge in the chain means the element is not lying along a line that
                // can be traced in plan.
                if (actualCurves.Any(actual => GeometryUtil.IsParallel(actual, Line.CreateBound(XYZ.Zero, XYZ.BasisZ), null, null, null)))
                {
                    return true;
                }
                // Hermite spline edges are accepted only when the property allows them.
                if (!edoProperty.bHermiteSpline)
                {
                    if (actualCurves.Any(actual => actual is HermiteSpline))
                    {
                        return true;
                    }
                }

                // The height offsets are taken from the first curve of each side and applied to
                // every curve on that side, so each side is assumed to lie at one level relative
                // to the section.
                double dActualCurvesElev = GetCorrectCurveElev(edoProperty.SectionFace, actualCurves[0], edoProperty.bTop);
                double dOtherCurvesElev = GetCorrectCurveElev(edoProperty.SectionFace, otherCurves[0], edoProperty.bTop);

                edoProperty.ActualCurves.Clear();
                for (int i = 0; i < actualCurves.Count; i++)
                {
                    // CreateCurve returns null for curve types it does not handle, so a null can
                    // enter ActualCurves here.
                    edoProperty.ActualCurves.Add(CreateCurve(actualCurves[i], otherCurves[i], dActualCurvesElev, dOtherCurvesElev));
                }

                // Six-face elements skip this volume check; for others it compares section area
                // times line length with the solid's volume.
                if (elementFace.Count != 6 && CheckSpecialSolid(solid, edoProperty.SectionFace, edoProperty.ActualCurves))
                {
                    return true;
                }

                // The adjustments below are made only for a single reference curve and only when a
                // location curve exists to compare against.
                if (curve != null && edoProperty.ActualCurves.Count == 1)
                {
                    var actualCurve = edoProperty.ActualCurves[0];
                    // Tangents at the normalized midpoint are compared. An angle above 90 degrees
                    // means the derived curve runs against the location curve, so it is reversed
                    // to match.
                    var firstDirection = actualCurve.ComputeDerivatives(.5, true).BasisX;
                    var secondDirection = curve.ComputeDerivatives(.5, true).BasisX;
                    var angle = firstDirection.AngleTo(secondDirection);
                    if (angle > Math.PI * .5)
                    {
                        actualCurve = actualCurve.CreateReversed();
                    }
                    if (actualCurve is Line)
                    {
                        // For straight results, ends at joins with other elements are moved to
                        // where the joined element's line crosses in plan.
                        actualCurve = GetUnJoinedLine(element, curve, actualCurve);
                    }
                    edoProperty.ActualCurves[0] = actualCurve;
                }

                return false;
            }
            catch (Exception)
            {
                // Failures count as abnormal geometry, never as success.
                return true;
            }
        }

        /// <summary>
        /// 检查是否合理
        /// </summary>
        /// <param name="solid">实体</param>
        /// <param name="sectionFace">截面</param>
        /// <param name="curves">曲线</param>
        /// <returns></returns>
        private static bool CheckSpecialSolid(Solid solid, Face sectionFace, List<Curve> curves)
        {
            // The allowed mismatch is 1 percent of the solid's volume.
            double scale = 0.01;
            if (curves.Count > 1)
            {
                return false;
            }
            if (!(curves[0] is Line))
            {
                return false;
            }
            // A line of length 10 and a section area of 2 predict a volume of 20. A solid of 20.5
            // differs by 0.5, which is more than 0.205, so the solid is flagged abnormal. Several
            // curves, or a single curve that is not a line, always pass.
            if (Math.Abs((curves[0] as Line).Length * sectionFace.Area - solid.Volume) > solid.Volume * scale)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取最大的实体
        /// </summary>
        /// <param name="solids">所有几何体</param>
        /// <param name="bBeamHaunching">是否梁型组合</param>
        /// <returns></returns>
        private static Solid GetMaxSoild(List<Solid> solids, bool bBeamHaunching)
        {
            // Without haunching the caller has already required exactly one solid, so the first
            // one is that solid.
            if (!bBeamHaunching)
            {
                return solids.ElementAt(0);
            }

            // Starting from double.MinValue makes the first solid win, and ties keep the earlier
            // solid.
            Solid solid = null;
            double dMax = double.MinValue;
            foreach (var curSolid in solids)
            {
                if (curSolid.Volume > dMax)
                {
                    dMax = curSolid.Volume;
                    solid = curSolid;
                }
            }

            return solid;
        }

        /// <summary>
        /// 获取未截断的单线
        /// </summary>
        /// <param name="element">构件</param>
        /// <param name="curve">单线</param>
        /// <param name="actualCurve">实际单线</param>
        /// <returns></returns>
        private static Curve GetUnJoinedLine(Element element, Curve curve, Curve actualCurve)
        {
            // Each joined element whose location curve meets this element's location curve at
            // exactly one point, lying on one of its end points, moves the matching end of
            // actualCurve. Later joins can move an end again.
            try
            {
                Document document = element.Document;
                // Only elements joined through JoinGeometryUtils are considered; elements that
                // merely touch are not.
                ICollection<ElementId> joinedElementIds = JoinGeometryUtils.GetJoinedElements(document, element);
                foreach (var elementId in joinedElementIds)
                {
                    var subsidiaryElement = document.GetElement(elementId);
                    var subsidiaryLocationCurve = subsidiaryElement.Location as LocationCurve;
                    if (subsidiaryLocationCurve != null)
                    {
                        var subsidiaryCurve = subsidiaryLocationCurve.Curve;
                        // The intersection result array stays null when the curves do not meet,
                        // and the null check below handles that.
                        curve.Intersect(subsidiaryCurve, out IntersectionResultArray intersecionResultArray);
                        if (intersecionResultArray != null && intersecionResultArray.Size == 1)
                        {
                            var intersectionResult = intersecionResultArray[0];
                            if (intersectionResult != null)
                            {
                                var intersectionPoint = intersectionResult.XYZPoint;

                                // A crossing at the location curve's start replaces actualCurve's
                                // start point. The end point is kept, and the result is always a
                                // Line.
                                if (curve.GetEndPoint(0).IsAlmostEqualTo(intersectionPoint))
                                {
                                    actualCurve = Line.CreateBound(GetIntersectionXyz(actualCurve, subsidiaryCurve, intersectionPoint), actualCurve.GetEndPoint(1));
                                }
                                // A crossing at the end is handled separately from the start, so a
                                // curve crossing at both ends, such as a very short one, can be
                                // adjusted twice.
                                if (curve.GetEndPoint(1).IsAlmostEqualTo(intersectionPoint))
                                {
                                    var intersecionXyz = GetIntersectionXyz(actualCurve, subsidiaryCurve, intersectionPoint, false);
                                    actualCurve = Line.CreateBound(actualCurve.GetEndPoint(0), intersecionXyz);
                                }
                            }
                        }
                    }
                }

                return actualCurve;
            }
            catch (Exception)
            {
                // On failure the last value built is returned, which keeps any ends already moved.
                return actualCurve;
            }
        }

        /// <summary>
        /// 获取交点坐标
        /// </summary>
        /// <param name="actualCurve">实际曲线</param>
        /// <param name="otherCurve">其他曲线</param>
        /// <param name="intersectionXyz">相交坐标</param>
        /// <param name="bStart">是否起点</param>
        /// <returns></returns>
        private static XYZ GetIntersectionXyz(Curve actualCurve, Curve otherCurve, XYZ intersectionXyz, bool bStart = true)
        {
            // Both curves are reduced to chords between their end points, so arcs are treated as
            // straight here.
            try
            {
                XYZ actualCurveStartXyz = actualCurve.GetEndPoint(0);
                XYZ actualCurveEndXyz = actualCurve.GetEndPoint(1);
                XYZ otherCurveStartXyz = otherCurve.GetEndPoint(0);
                XYZ otherCurveEndXyz = otherCurve.GetEndPoint(1);
                // The chords are flattened to Z = 0, so the crossing is found in plan.
                Line actual = Line.CreateBound(new XYZ(actualCurveStartXyz.X, actualCurveStartXyz.Y, 0), new XYZ(actualCurveEndXyz.X, actualCurveEndXyz.Y, 0));
                Curve other = Line.CreateBound(new XYZ(otherCurveStartXyz.X, otherCurveStartXyz.Y, 0), new XYZ(otherCurveEndXyz.X, otherCurveEndXyz.Y, 0));
                // The chords become unbounded so that lines meeting beyond their ends still
                // intersect. This lets an end be extended as well as trimmed.
                actual.MakeUnbound();
                other.MakeUnbound();
                // The Z of the chosen end of actualCurve is put on the fallback point first, so
                // every return path carries that Z.
                if (bStart)
                {
                    intersectionXyz = new XYZ(intersectionXyz.X, intersectionXyz.Y, actualCurveStartXyz.Z);
                }
                else
                {
                    intersectionXyz = new XYZ(intersectionXyz.X, intersectionXyz.Y, actualCurveEndXyz.Z);
                }
                // Parallel chords give no single crossing, and the given point, carrying the new
                // Z, is returned instead.
                actual.Intersect(other, out IntersectionResultArray intersecionResultArray);
                if (intersecionResultArray == null || intersecionResultArray.Size != 1)
                {
                    return intersectionXyz;
                }
                var intersectionResult = intersecionResultArray[0];
                if (intersectionResult == null)
                {
                    return intersectionXyz;
                }
                XYZ intersectionPoint = intersectionResult.XYZPoint;
                // The result takes the Z of the matching end. If no
                // single crossing is found, the given point is returned with the Z of the matching
                // end.
                intersectionPoint = new XYZ(intersectionPoint.X, intersectionPoint.Y, intersectionXyz.Z);
                return intersectionPoint;
            }
            catch (Exception)
            {
                return intersectionXyz;
            }
        }

        /// <summary>
        /// 创建曲线
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <param name="otherCurve">另一条曲线</param>
        /// <param name="dCurveElev">曲线标高</param>
        /// <param name="dOtherCurveElev">另一条曲线标高</param>
        /// <returns></returns>
        private static Curve CreateCurve(Curve curve, Curve otherCurve, double dCurveElev, double dOtherCurveElev)
        {
            // ComputeDerivatives with normalized = true takes the parameter 0.5 as the curve's
            // midpoint; BasisX there is the tangent.
            XYZ curveDerivacte = curve.ComputeDerivatives(.5, true).BasisX;
            XYZ otherCurveDerivacte = otherCurve.ComputeDerivatives(.5, true).BasisX;
            double angle = curveDerivacte.AngleTo(otherCurveDerivacte);
            // Reversing otherCurve when the tangents are more than 90 degrees apart makes end 0 of
            // both curves sit at the same end of the element. The averaging below depends on that.
            if (angle > Math.PI * .5)
            {
                otherCurve = otherCurve.CreateReversed();
            }
            // Each side is lifted by its own offset, so both reach the section's top or bottom
            // height before they are averaged.
            curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dCurveElev)));
            otherCurve = otherCurve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dOtherCurveElev)));
            // The concrete type is matched by its class name. Mixed pairs, such as a line with an
            // arc, make the cast give null. Any other type, such as a NurbSpline, returns null.
            switch (curve.GetType().Name)
            {
                case "Line":
                    return CreateLine(curve as Line, otherCurve as Line);
                case "Arc":
                    return CreateArc(curve as Arc, otherCurve as Arc);
                case "CylindricalHelix":
                    return CreateCylindricalHelix(curve as CylindricalHelix, otherCurve as CylindricalHelix);
                case "HermiteSpline":
                    return CreateHermiteSpline(curve as HermiteSpline, otherCurve as HermiteSpline);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 创建直线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="otherCurve"></param>
        /// <returns></returns>
        private static Curve CreateLine(Line curve, Line otherCurve)
        {
            // Corresponding ends are averaged. Lines from (0,0,3) to (10,0,3) and from (0,2,3) to
            // (10,2,3) give the midline from (0,1,3) to (10,1,3).
            XYZ start = (curve.GetEndPoint(0) + otherCurve.GetEndPoint(0)) / 2;
            XYZ end = (curve.GetEndPoint(1) + otherCurve.GetEndPoint(1)) / 2;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// 创建弧形曲线
        /// </summary>
        /// <param name="curve">弧形曲线</param>
        /// <param name="otherCurve">弧形曲线</param>
        /// <returns></returns>
        private static Curve CreateArc(Arc curve, Arc otherCurve)
        {
            // The end points and the GetCurveCenter results of both arcs are averaged and passed
            // to Arc.Create in that order.
            XYZ start = (curve.GetEndPoint(0) + otherCurve.GetEndPoint(0)) / 2;
            XYZ end = (curve.GetEndPoint(1) + otherCurve.GetEndPoint(1)) / 2;
            XYZ center = (curve.GetCurveCenter() + otherCurve.GetCurveCenter()) / 2;
            return Arc.Create(start, end, center);
        }

        /// <summary>
        /// 简图生成圆形螺旋线
        /// </summary>
        /// <param name="curve">圆螺旋</param>
        /// <param name="otherCurve">圆螺旋</param>
        /// <returns></returns>
        private static Curve CreateCylindricalHelix(CylindricalHelix curve, CylindricalHelix otherCurve)
        {
            // The base point and radius are averaged. The axes and pitch are taken from the first
            // helix only.
            XYZ basePoint = (curve.BasePoint + otherCurve.BasePoint) / 2;
            double radius = (curve.Radius + otherCurve.Radius) / 2;
            // The end points are evaluated at the raw end parameters, so normalized is false.
            XYZ startPoint = curve.ComputeDerivatives(curve.GetEndParameter(0), false).Origin;
            XYZ endPoint = curve.ComputeDerivatives(curve.GetEndParameter(1), false).Origin;
            // The start and end angles are measured around the helix axis from its X vector, using
            // the end points of the first helix.
            double startPointP = curve.XVector.AngleOnPlaneTo(startPoint - curve.BasePoint, curve.ZVector);
            double endPointP = curve.XVector.AngleOnPlaneTo(endPoint - curve.BasePoint, curve.ZVector);
            return CylindricalHelix.Create(basePoint, radius, curve.XVector, curve.ZVector, curve.Pitch, startPointP, endPointP);
        }

        /// <summary>
        /// 创建立方参数曲线
        /// </summary>
        /// <param name="curve">立方曲线</param>
        /// <param name="otherCurve">立方曲线</param>
        /// <returns></returns>
        private static Curve CreateHermiteSpline(HermiteSpline curve, HermiteSpline otherCurve)
        {
            // No averaging happens here. The spline is rebuilt from the control points of the
            // longer of the two inputs, with the periodicity of the first.
            bool bPeriodic = curve.IsPeriodic;
            var xyzs = curve.ControlPoints.ToList();
            var otherXyzs = otherCurve.ControlPoints.ToList();
            // When the lengths are equal, the first curve's points are kept.
            if (curve.Length < otherCurve.Length)
            {
                otherXyzs = curve.ControlPoints.ToList();
                xyzs = otherCurve.ControlPoints.ToList();
            }
            return HermiteSpline.Create(xyzs, bPeriodic);
        }

        /// <summary>
        /// 获取实际线
        /// </summary>
        /// <param name="sectionFaces">截面</param>
        /// <param name="faces">所有面</param>
        /// <param name="otherCurves">未实际添加生成的线</param>
        /// <param name="bTop">是否顶</param>
        /// <returns></returns>
        private static List<Curve> GetActualCurves(List<PlanarFace> sectionFaces, List<Face> faces, ref List<Curve> otherCurves, bool bTop)
        {
            // The chosen face is the highest or lowest face among those that are not sections,
            // selected through GetMaxTopFace or GetMinBottomFace.
            List<Curve> actualCurves = new List<Curve> { };
            // Section faces are excluded so that an end face can never be picked as the top or
            // bottom.
            List<Face> noSectionFaces = faces.Where(face => !sectionFaces.Contains(face)).ToList();
            if (bTop)
            {
                actualCurves = GetBottomCurves(noSectionFaces.GetMaxTopFace(), sectionFaces, ref otherCurves);
            }
            else
            {
                actualCurves = GetBottomCurves(noSectionFaces.GetMinBottomFace(), sectionFaces, ref otherCurves);
            }
            // The two chains are collected in the loop's direction of travel, so the opposite side
            // runs backwards. Say the loop runs A1, A2, S1, B1, B2, S2, where S marks section
            // edges. The other side comes back as [B1, B2], and reversing it to [B2, B1] pairs A1
            // with B2, both of which sit at the S2 end.
            otherCurves.Reverse();
            return actualCurves;
        }

        /// <summary>
        /// 获取截面
        /// </summary>
        ///  <param name="faces">所有面</param>
        /// <returns></returns>
        private static List<PlanarFace> GetSectionFaces(List<Face> faces)
        {
            // A pair of faces counts as candidate sections only when exactly two faces share an
            // area within dEps. The face itself is one of those two.
            List<PlanarFace> planarFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
            List<PlanarFace> sectionFaces = new List<PlanarFace> { };
            List<List<PlanarFace>> groupSectionFaces = new List<List<PlanarFace>>();
            foreach (PlanarFace pFace in planarFaces)
            {
                bool flag = true;
                // This collects every planar face whose area matches pFace, including pFace
                // itself.
                List<PlanarFace> sameFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(face.Area, pFace.Area, dEps)).ToList();
                // Three or more faces with the same area, as on a square bar, are not treated as a
                // pair.
                if (sameFaces.Count == 2)
                {
                    // Both faces of a pair reach this loop, so the second one is skipped here
                    // because its area is already grouped.
                    foreach (List<PlanarFace> pFaces in groupSectionFaces)
                    {
                        if (MathUtil.IsAlmostEqual(sameFaces[0].Area, pFaces[0].Area, dEps))
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag)
                    {
                        // A pair is rejected when either face is horizontal and both share the
                        // same X and Y origin, as stacked top and bottom faces do.
                        if (sameFaces.Any(face => GeometryUtil.IsParallel(face.GetPlanceFaceNormal(), XYZ.BasisZ))
                            && MathUtil.IsAlmostEqual(sameFaces[0].Origin.X, sameFaces[1].Origin.X, dEps)
                            && MathUtil.IsAlmostEqual(sameFaces[0].Origin.Y, sameFaces[1].Origin.Y, dEps))
                        {
                            flag = false;
                        }
                        // A pair is also rejected when the normals are opposite and nearly
                        // vertical, with |Z| within 0.01 of 1, as for a top and bottom pair.
                        if (sameFaces[0].GetPlanceFaceNormal().Negate().IsAlmostEqualTo(sameFaces[1].GetPlanceFaceNormal())
                            && MathUtil.IsAlmostEqual(Math.Abs(sameFaces[0].GetPlanceFaceNormal().Z), 1, .01))
                        {
                            flag = false;
                        }
                        if (flag)
                        {
                            groupSectionFaces.Add(sameFaces);
                        }
                    }
                }
            }

            // No candidates yields an empty list, which callers reject through their count checks.
            if (groupSectionFaces.Count == 0)
            {
                return sectionFaces;
            }
            if (groupSectionFaces.Count == 1)
            {
                return groupSectionFaces[0];
            }

            // With several candidate pairs, the smallest area that IsSectionFace accepts wins. If
            // none is accepted, the empty list is returned.
            double area = double.MaxValue;
            foreach (var sectionFace in groupSectionFaces)
            {
                if (IsSectionFace(sectionFace, faces) && sectionFace[0].Area < area)
                {
                    sectionFaces = sectionFace;
                    area = sectionFace[0].Area;
                }
            }

            return sectionFaces;
        }

        /// <summary>
        /// 判断是否截面
        /// </summary>
        /// <param name="sectionFaces"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        private static bool IsSectionFace(List<PlanarFace> sectionFaces, List<Face> faces)
        {
            // A pair is accepted when the top and bottom faces left after removing the pair each
            // split into two chains of edges that match in count and curve types.
            List<Face> noSectionFaces = faces.Where(face => !sectionFaces.Contains(face)).ToList();
            Face bottomFace = noSectionFaces.GetMinBottomFace();
            Face topFace = noSectionFaces.GetMaxTopFace();
            List<Curve> otherBottomCurves = new List<Curve>();
            List<Curve> otherTopCurves = new List<Curve>();

            List<Curve> bottomCurves = GetBottomCurves(bottomFace, sectionFaces, ref otherBottomCurves);
            List<Curve> topCurves = GetBottomCurves(topFace, sectionFaces, ref otherTopCurves);

            // For a straight box, each of the four chains holds one edge, so every count is 1.
            if (bottomCurves.Count == 0 || topCurves.Count == 0 || otherBottomCurves.Count == 0 || otherTopCurves.Count == 0)
            {
                return false;
            }
            if (bottomCurves.Count != topCurves.Count || topCurves.Count != otherBottomCurves.Count || otherBottomCurves.Count != otherTopCurves.Count)
            {
                return false;
            }

            // With one edge per chain, each edge's end tangents must hit exactly two faces of the
            // pair. This rejects a pair lying along the length, such as the two sides of a long
            // bar.
            if (bottomCurves.Count == 1 && topCurves.Count == 1 && otherBottomCurves.Count == 1 && otherTopCurves.Count == 1)
            {
                var bottomSectionFaces = CheckSectionFaces(bottomCurves[0], sectionFaces);
                var topSectionFaces = CheckSectionFaces(topCurves[0], sectionFaces);
                var otherBottomSectionFaces = CheckSectionFaces(otherBottomCurves[0], sectionFaces);
                var otherTopSectionFaces = CheckSectionFaces(otherTopCurves[0], sectionFaces);
                if (bottomSectionFaces.Count != 2 || topSectionFaces.Count != 2
                    || otherBottomSectionFaces.Count != 2 || otherTopSectionFaces.Count != 2)
                {
                    return false;
                }
            }

            // The chains are reversed here so that the type comparison pairs edges at the same
            // end, as in GetActualCurves.
            otherBottomCurves.Reverse();
            otherTopCurves.Reverse();

            // Edges are compared only by their runtime type, for example Line with Line. Their
            // sizes and positions are not compared.
            for (int i = 0; i < bottomCurves.Count; i++)
            {
                if (bottomCurves[i].GetType() != topCurves[i].GetType() || topCurves[i].GetType() != otherBottomCurves[i].GetType()
                    || otherBottomCurves[i].GetType() != otherTopCurves[i].GetType())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查截面
        /// </summary>
        /// <param name="actualCurve">实际线</param>
        /// <param name="planarFaces">平面</param>
        /// <returns></returns>
        private static List<PlanarFace> CheckSectionFaces(Curve actualCurve, List<PlanarFace> planarFaces)
        {
            // A face is kept when its normal is parallel to the curve's tangent at either end. For
            // an arc, the tangents differ, so each end can match its own face.
            List<PlanarFace> sectionFaces = new List<PlanarFace> { };
            XYZ startPointD = actualCurve.ComputeDerivatives(actualCurve.GetEndParameter(0), false).BasisX;
            XYZ endPointD = actualCurve.ComputeDerivatives(actualCurve.GetEndParameter(1), false).BasisX;
            foreach (var face in planarFaces)
            {
                if (face.GetPlanceFaceNormal().IsParallel(startPointD) || face.GetPlanceFaceNormal().IsParallel(endPointD))
                {
                    sectionFaces.Add(face);
                }
            }

            return sectionFaces;
        }

        /// <summary>
        /// 获取低处曲线
        /// </summary>
        /// <param name="bottomFace">低面</param>
        /// <param name="sectionFaces">截面</param>
        /// <param name="otherCurves">另一端实际线</param>
        /// <returns></returns>
        private static List<Curve> GetBottomCurves(Face bottomFace, List<PlanarFace> sectionFaces, ref List<Curve> otherCurves)
        {
            // The face's first edge loop is split into two chains of edges that are not section
            // edges: one returned, and one left in otherCurves. The caller must pass exactly two
            // section faces.
            List<Curve> bottomCurves = new List<Curve>();
            List<Curve> curves = bottomFace.GetEdgesAsCurveLoops()[0].Cast<Curve>().ToList();
            // The edges of both section faces' first loops are merged. CurveComparer.Comparer
            // decides which edges of the face count as shared.
            List<Curve> sectionCurves = sectionFaces[0].GetEdgesAsCurveLoops()[0].Union(sectionFaces[1].GetEdgesAsCurveLoops()[0]).ToList();
            foreach (var curve in curves)
            {
                if (!sectionCurves.Contains(curve, CurveComparer.Comparer))
                {
                    otherCurves.Add(curve);
                }
            }
            // An empty otherCurves throws here, for example when every edge is shared with a
            // section.
            Curve pstCurve = otherCurves[0];
            bottomCurves.Add(pstCurve);
            int count = otherCurves.Count;
            // The chain grows while more than half of the non-section edges remain. For two sides
            // of two edges each, count is 4, and the loop stops once two edges have been moved
            // into bottomCurves.
            while (otherCurves.Count > count / 2)
            {
                // This flag stays set unless an edge touching the current one is found in this
                // pass; if none is found, the outer loop stops.
                bool bNoSame = true;
                for (int i = 0; i < otherCurves.Count; i++)
                {
                    // The current edge is still in the list the first time round and is removed by
                    // reference when it is met.
                    if (pstCurve == otherCurves[i])
                    {
                        otherCurves.RemoveAt(i);
                        i--;
                        continue;
                    }
                    XYZ pstStartPoint = pstCurve.GetEndPoint(0);
                    XYZ pstEndPoint = pstCurve.GetEndPoint(1);
                    if (pstStartPoint.IsAlmostEqualTo(otherCurves[i].GetEndPoint(0)) || pstStartPoint.IsAlmostEqualTo(otherCurves[i].GetEndPoint(1))
                        || pstEndPoint.IsAlmostEqualTo(otherCurves[i].GetEndPoint(0)) || pstEndPoint.IsAlmostEqualTo(otherCurves[i].GetEndPoint(1)))
                    {
                        pstCurve = otherCurves[i];
                        bottomCurves.Add(pstCurve);
                        otherCurves.RemoveAt(i);
                        bNoSame = false;
                        break;
                    }
                }
                if (bNoSame)
                {
                    break;
                }
            }
            return bottomCurves;
        }

        /// <summary>
        /// 进高度修正
        /// </summary>
        /// <param name="planarFace">截面</param>
        /// <param name="curve">曲线</param>
        /// <param name="bTop">是否顶</param>
        /// <returns></returns>
        private static double GetCorrectCurveElev(PlanarFace planarFace, Curve curve, bool bTop)
        {
            // The result is a Z offset that, added to the curve, puts its nearer end at the
            // section face's highest or lowest triangulated point.
            double dCurveElev = 0;
            double dSectionElev = 0;
            if (bTop)
            {
                // Triangulate(1F) asks for the finest level of detail, and the maximum or minimum
                // vertex Z gives the section's top or bottom.
                dSectionElev = planarFace.Triangulate(1F).Vertices.Max(xyz => xyz.Z);
            }
            else
            {
                dSectionElev = planarFace.Triangulate(1F).Vertices.Min(xyz => xyz.Z);
            }
            // The first vertex of the default triangulation only serves to tell which curve end
            // lies at this section. If the section's top is at Z = 3 and the nearer end is at Z =
            // 0.5, the result is 2.5.
            XYZ sectionVertice = planarFace.Triangulate().Vertices[0];
            if (sectionVertice.DistanceTo(curve.GetEndPoint(0)) < sectionVertice.DistanceTo(curve.GetEndPoint(1)))
            {
                dCurveElev = dSectionElev - curve.GetEndPoint(0).Z;
            }
            else
            {
                dCurveElev = dSectionElev - curve.GetEndPoint(1).Z;
            }

            return dCurveElev;
        }

        /// <summary>
        /// 获取轴线偏移量
        /// </summary>
        /// <param name="element"></param>
        /// <param name="face">截面的面</param>
        /// <param name="actualCurve">实际线</param>
        /// <param name="sectionWidth">截面宽度</param>
        /// <returns></returns>
        public static double GetAxisOffset(Element element, PlanarFace face, Curve actualCurve, ref double sectionWidth)
        {
            // The section's width and the reference line's offset are returned in two ways. A
            // rectangular section reports its long edge as the width and half of it as the offset.
            // Any other section is projected and measured along U in millimetres.
            CurveArray sectionWVCurves = new CurveArray();
            bool bFaceCurves = GeometryUtil.GetFaceCurves(face, ref sectionWVCurves);

            CurveArray sectionCurves = null;
            // A false result from GetFaceCurves means the curves come back unordered, so they are
            // joined into loops first.
            if (!bFaceCurves)
            {
                sectionCurves = GeometryUtil.CombainLoop(sectionWVCurves);
            }
            else
            {
                sectionCurves = sectionWVCurves;
            }

            // For family instances the section curves are moved back into the family's own
            // coordinates by the inverse of the total transform, before the rectangle test.
            Transform transformMatrix = Transform.Identity;
            CurveArray curveArray = new CurveArray();
            if (element is FamilyInstance)
            {
                transformMatrix = (element as FamilyInstance).GetTotalTransform();
                foreach (Curve curve in sectionCurves)
                {
                    curveArray.Append(curve.CreateTransformed(transformMatrix.Inverse));
                }
                sectionCurves = curveArray;
            }

            int longEdge = 0;
            int shortEdge = 0;
            // The edge lengths come back as integers, so this branch reports a whole-number width.
            if (GeometryUtil.IsRect(sectionCurves, ref longEdge, ref shortEdge))
            {
                sectionWidth = longEdge;
                return sectionWidth / 2;
            }

            List<UV> outPoints = new List<UV>();
            //获取截面的投影转换矩阵
            var t = DORLETORBeamOperation.GetFaceProjectionMatrix(face, actualCurve);

            //获取截面的投影轮廓
            for (int i = face.Triangulate().Vertices.Count - 1; i >= 0; i--)
            {
                UV uvPoint = null;
                XYZ vertice = face.Triangulate().Vertices[i];
                // OfVector applies only the rotation part of the transform, so the projected
                // points keep the face's orientation but not its translation.
                XYZ tVertice = t.OfVector(vertice);
                uvPoint = new UV(tVertice.X, tVertice.Y);
                outPoints.Add(uvPoint);
            }

            //确保距离截面最近的端点，最为参照线的点位
            XYZ point = actualCurve.GetEndPoint(0);
            // Ties keep end 0.
            if (point.DistanceTo(face.Origin) > actualCurve.GetEndPoint(1).DistanceTo(face.Origin))
            {
                point = actualCurve.GetEndPoint(1);
            }

            //得到参照线在截面投影后的点位
            UV uvRighePoint = new UV(t.OfVector(point).X, t.OfVector(point).Y);


            //确保轮廓线的环绕方向为顺时针
            int dir = GeometryUtil.ClockWise(GeometryUtil.GetOutPoints(outPoints));
            if (1 == dir)
            {
                outPoints.Reverse();
            }

            double minU = 0.0;
            double maxU = 0.0;

            //获得截面U向的最小值以及最大值
            for (int i = 0; i < outPoints.Count; i++)
            {
                UV point1 = outPoints[i];

                if (0 == i)
                {
                    minU = point1.U;
                    maxU = point1.U;
                }
                else
                {
                    if (1 == MathUtil.CompareValue(minU, point1.U))
                        minU = point1.U;
                    if (-1 == MathUtil.CompareValue(maxU, point1.U))
                        maxU = point1.U;
                }
            }

            //计算截面的偏移量以及宽度
            double dAxial = UnitConverter.CovertFromAPI(uvRighePoint.U - minU, "Millimeters");
            sectionWidth = UnitConverter.CovertFromAPI(maxU - minU, "Millimeters");

            // Hermite spline reference lines always report the full width as their offset.
            if (actualCurve is HermiteSpline)
            {
                dAxial = sectionWidth;
            }

            // A reference point that projects outside the section falls back to the centre.
            if (dAxial < 0 || dAxial > sectionWidth)
            {
                dAxial = sectionWidth / 2;
            }

            return dAxial;
        }

        /// <summary>
        /// 移动曲线
        /// </summary>
        /// <param name="actualCurve">实际线</param>
        /// <param name="sectionFaces">截面</param>
        /// <param name="bTop">是否顶</param>
        /// <returns></returns>
        private static Curve MoveCurve(Curve actualCurve, List<PlanarFace> sectionFaces, bool bTop)
        {
            // The curve is moved without rotation, so that its start point lands on whichever end
            // face's top or bottom edge centre is nearer to that start point.
            XYZ center1 = null;
            XYZ center2 = null;
            if (bTop)
            {
                center1 = GeometryUtil.GetTopEdgeCenter(sectionFaces[0]);
                center2 = GeometryUtil.GetTopEdgeCenter(sectionFaces[1]);
            }
            else
            {
                center1 = GeometryUtil.GetBottomEdgeCenter(sectionFaces[0]);
                center2 = GeometryUtil.GetBottomEdgeCenter(sectionFaces[1]);
            }
            // If the start is 1 from center1 and 9 from center2, the move vector leads to center1.
            XYZ moveVector1 = center1 - actualCurve.GetEndPoint(0);
            // At equal distances, center1 is kept.
            if (actualCurve.GetEndPoint(0).DistanceTo(center1) > actualCurve.GetEndPoint(0).DistanceTo(center2))
            {
                moveVector1 = center2 - actualCurve.GetEndPoint(0);
            }
            actualCurve = actualCurve.CreateTransformed(Transform.CreateTranslation(moveVector1));

            return actualCurve;
        }
    }
}
