/*
 * Decides whether a member's geometry is a regular extrusion along a path and, when it is, works
 * out the path curve or curves its cross-section runs along. IsSectionLineAbnormity drives the
 * work. It picks one solid and finds its two end (section) faces with CheckSectionFaces or
 * GetSectionFaces. It then pulls paired edge chains off the solid's top or bottom face through
 * GetActualCurves and GetBottomCurves, lifts each chain to the section face's top or bottom height
 * with GetCorrectCurveElev, and averages each pair into one curve with CreateCurve. The caller's
 * LineEdoProperty supplies the bTop, bBeamHaunching and bHermiteSpline flags and receives
 * ActualCurves and SectionFace. A return of true means the member could not be reduced this way,
 * including after any exception; GetAxisOffset and GetUnJoinedLine then measure or trim the curve
 * that was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCModel;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 构件截面线操作
    /// </summary>
    public class SectionLineOperation
    {
        /// <summary>
        /// 一般用于小数判断
        /// </summary>
        private const double dEps = 0.0001;

        /// <summary>
        /// 判断梁截面线是否异形
        /// </summary>
        /// <param name="element">元素对象</param>
        /// <param name="edoProperty">运算属性</param>
        /// <returns>是true or 否false</returns>
        public static bool IsSectionLineAbnormity(Element element, LineEdoProperty edoProperty)
        {
            // Every geometry call below runs inside this try, so any exception from the Revit API
            // or the helpers ends in the catch and reports the member as abnormal.
            try
            {
                // A fresh list is assigned first, so a caller that gets an early true sees an
                // empty ActualCurves rather than curves from an earlier element.
                edoProperty.ActualCurves = new List<Curve>();
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs);
                // Without haunching, exactly one solid is accepted; with haunching, several are
                // allowed and the largest is used, but zero solids is always abnormal.
                if ((!edoProperty.bBeamHaunching && solids.Count != 1) || solids.Count < 1)
                {
                    return true;
                }

                // The solid count was checked above, so GetMaxSoild always gets at least one solid
                // here.
                Solid solid = GetMaxSoild(solids, edoProperty.bBeamHaunching);
                // A solid that SplitVolumes breaks into more than one disjoint lump cannot be a
                // single extrusion.
                if (SolidUtils.SplitVolumes(solid).ToList().Count != 1)
                {
                    return true;
                }

                List<Face> faces = solid.Faces.Cast<Face>().ToList();
                // Two planar faces are the minimum needed for a pair of section faces.
                if (faces.Count(face => face is PlanarFace) < 2)
                {
                    return true;
                }

                List<PlanarFace> planarFaces = faces.Where((Face face) => face is PlanarFace).Cast<PlanarFace>().ToList();
                List<PlanarFace> sectionFaces = new List<PlanarFace>();
                LocationCurve location = element.Location as LocationCurve;
                Curve curve = null;
                // 这里特意加了location为LocationCurve的判断,因为幕墙凯博门
                if (location != null)
                {
                    curve = location.Curve;
                    // With a location curve, the section faces are the planar faces whose normals
                    // follow the curve's tangent at its start or end.
                    sectionFaces = CheckSectionFaces(curve, planarFaces);
					// 如果检查出来的Faces不正确,重新检查一次
                    if (sectionFaces.Count != 2 || !MathUtil.IsAlmostEqual(sectionFaces[0].Area, sectionFaces[1].Area, SectionLineOperation.dEps))
                    {
                        // Fallback when the tangent test finds other than two faces or two of
                        // different area: GetSectionFaces pairs faces by equal area, and the
                        // tangent test then filters and orders that pair.
                        sectionFaces = GetSectionFaces(faces);
                        sectionFaces = CheckSectionFaces(curve, sectionFaces);

                        if (sectionFaces.Count != 2)
                        {
                            return true;
                        }
                    }

                    // For a spline or elliptical location the location curve itself is used, only
                    // moved vertically so its end lies at the height GetCorrectCurveElev reads
                    // from the first section face; the edge-chain steps below are skipped.
                    if (curve is NurbSpline || curve is Ellipse)
                    {
                        edoProperty.SectionFace = sectionFaces[0];
                        // 矫正Curve高度
                        double dLocationCurveElev = GetCorrectCurveElev(edoProperty.SectionFace, curve, edoProperty.bTop);

                        // GetCorrectCurveElev returns an offset and not an absolute height, so it
                        // is applied as a Z translation.
                        curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dLocationCurveElev)));
                        edoProperty.ActualCurves.Add(curve);
                        return false;
                    }
                }
                else
                {
                    // Without a location curve, the highest or lowest planar face (chosen by bTop)
                    // has to exist and be bounded by a single loop, or the member counts as
                    // abnormal.
                    Face topFace = edoProperty.bTop ? FaceUtils.GetMaxTopFace(planarFaces) : FaceUtils.GetMinBottomFace(planarFaces);
                    if (topFace == null)
                    {
                        return true;
                    }

                    if (topFace.GetEdgesAsCurveLoops().Count > 1)
                    {
                        return true;
                    }

                    // When all six faces are planar, the faces whose normals are parallel to Z are
                    // dropped, and the remaining ones with the smallest area are taken as the two
                    // section faces.
                    if (faces.Count == 6 && planarFaces.Count == 6)
                    {
                        planarFaces = planarFaces.Where(face => !(GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(face), XYZ.BasisZ, 0.05235987755982988))).ToList();
                        // Several faces can share that minimum area, which is why the count of
                        // exactly two is checked afterwards.
                        sectionFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(face.Area, planarFaces.Min(pFace => pFace.Area), dEps)).ToList();

                        // In the six-face case the chosen top or bottom face must have exactly
                        // four edges in its loop.
                        if (topFace.GetEdgesAsCurveLoops().First().Count() != 4)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Other shapes go through the area-pair search in GetSectionFaces.
                        sectionFaces = GetSectionFaces(faces);
                    }

                    if (sectionFaces.Count != 2)
                    {
                        return true;
                    }
                }

                // A section face with more than one loop (a hole in the profile) is treated as
                // abnormal.
                if (sectionFaces[0].GetEdgesAsCurveLoops().Count > 1)
                {
                    return true;
                }

                // sectionFaces[0] is the face CheckSectionFaces put nearer the curve start; it
                // becomes the reference for every height correction below.
                edoProperty.SectionFace = sectionFaces[0];
                List<Curve> otherCurves = new List<Curve>();
                // actualCurves is the edge chain along one long side of the top or bottom face,
                // and otherCurves the matching chain on the opposite side, reversed so that index
                // i in each list faces index i in the other.
                List<Curve> actualCurves = GetActualCurves(sectionFaces, faces, ref otherCurves, edoProperty.bTop);
                // Each curve needs a partner on the opposite side; unequal counts mean the two
                // sides do not pair up.
                if (actualCurves.Count == 0 || actualCurves.Count != otherCurves.Count)
                {
                    return true;
                }

                // 垂直构件暂不处理
                if (actualCurves.Any(item => GeometryUtil.IsParallel(item, Line.CreateBound(XYZ.Zero, XYZ.BasisZ))))
                {
                    return true;
                }

                // 当线为HermiteSpline时异形
                if (!edoProperty.bHermiteSpline && actualCurves.Any(item => item is HermiteSpline))
                {
                    return true;
                }

                // 矫正Curve高度
                double dCurveElev = GetCorrectCurveElev(edoProperty.SectionFace, actualCurves[0], edoProperty.bTop);
                // Each offset is computed once from the first curve of its chain and applied to
                // every curve in that chain.
                double dOtherCurveElev = GetCorrectCurveElev(edoProperty.SectionFace, otherCurves[0], edoProperty.bTop);

                // Clear keeps the same list object that was created at the start of the method.
                edoProperty.ActualCurves.Clear();
                for (int nIndex = 0; nIndex < actualCurves.Count; nIndex++)
                {
                    // Each averaged curve lies midway between the two sides at the section face's
                    // top or bottom height; for example, side lines at Y=0 and Y=2 give a line at
                    // Y=1.
                    edoProperty.ActualCurves.Add(CreateCurve(actualCurves[nIndex], otherCurves[nIndex], dCurveElev, dOtherCurveElev));
                }

                // The six-face box cases skip the volume test in CheckSpecialSolid.
                if (faces.Count != 6 && CheckSpecialSolid(solid, edoProperty.SectionFace, edoProperty.ActualCurves))
                {
                    return true;
                }

                // Only a single result curve is aligned with a location curve; multi-segment
                // results and members without a LocationCurve keep their edge order.
                if (curve != null && edoProperty.ActualCurves.Count == 1)
                {
                    Curve actualCurve = edoProperty.ActualCurves[0];
                    // Tangents are taken at the normalized midpoint (0.5 with normalized=true) of
                    // each curve, so curves of different length are compared at comparable points.
                    XYZ actualCurveVec = actualCurve.ComputeDerivatives(0.5, true).BasisX;
                    XYZ locationCurveVec = curve.ComputeDerivatives(0.5, true).BasisX;

                    // 几何线和实际线方向需保证一致
                    if (actualCurveVec.AngleTo(locationCurveVec) > Math.PI / 2)
                    {
                        // An angle above 90° means the edge chain runs against the location curve,
                        // so it is reversed to keep start and end matching the element's own ends.
                        actualCurve = actualCurve.CreateReversed();
                    }

                    if (actualCurve is Line)
                    {
                        // Only straight results are trimmed against joined members, using the
                        // untransformed location curves of those members.
                        actualCurve = GetUnJoinedLine(element, curve, actualCurve, Transform.Identity);
                    }

                    edoProperty.ActualCurves[0] = actualCurve;
                }

                return false;
            }
            catch (Exception)
            {
                // Any exception is reported as abnormal, with whatever ActualCurves held at the
                // time it was thrown.
                return true;
            }
        }

        /// <summary>
        /// 检查构件体积和长度与截面比较进行简易处理
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="sectionFace"></param>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool CheckSpecialSolid(Solid solid, Face sectionFace, List<Curve> curves)
        {
            // This local 1% tolerance hides the class-level dEps inside this method and is used as
            // a fraction of the volume, not as an absolute value.
            double dEps = 0.01;

            // Only a single straight result is checked; multi-segment or curved results always
            // pass.
            if (curves.Count > 1)
            {
                return false;
            }

            // The caller has already rejected an empty list, so curves[0] exists here.
            if (!(curves[0] is Line))
            {
                return false;
            }

            Line line = curves[0] as Line;
            // A straight prism's volume is its length times its cross-section area.
            double dVolumeByRectSegment = line.Length * sectionFace.Area;
            // Example: length 10 and area 2 give 20; a volume of 20.1 differs by 0.1, within
            // 0.201, so the result is false; a volume of 25 differs by 5 and returns true.
            if (Math.Abs(dVolumeByRectSegment - solid.Volume) > solid.Volume * dEps)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取构件Solid
        /// </summary>
        /// <param name="solids">构件solids</param>
        /// <param name="bBeamHaunching">是否有加劲肋</param>
        /// <returns>体积最大的Solid</returns>
        private static Solid GetMaxSoild(List<Solid> solids, bool bBeamHaunching)
        {
            // Without haunching the caller allows only one solid, so the first one is that solid.
            if (!bBeamHaunching)
            {
                return solids.ElementAt(0);
            }

            Solid maxSolid = null;
            double dMaxVolume = double.MinValue;
            foreach (Solid solid in solids)
            {
                // The comparison is strict, so when two solids have equal volume the first one in
                // the list is kept.
                if (solid.Volume > dMaxVolume)
                {
                    dMaxVolume = solid.Volume;
                    maxSolid = solid;
                }
            }

            return maxSolid;
        }

        /// <summary>
        /// 获取拉伸协调结束后的Curve,保证在该构件的拉伸方向上与此Curve相交
        /// </summary>
        /// <param name="element">元素对象</param>
        /// <param name="curve">构件定位线</param>
        /// <param name="actualCurve">实际线</param>
        /// <param name="mat">连接构件定位线的变换</param>
        /// <returns>拉伸协调后的Curve</returns>
        public static Curve GetUnJoinedLine(Element element, Curve curve, Curve actualCurve, Transform mat)
        {
            // Failures part way through return actualCurve as it has been trimmed so far, because
            // the catch reads the reassigned parameter.
            try
            {
                Document doc = element.Document;
                // Only elements in a geometry join with this one are checked; each one with a
                // LocationCurve can move one end of the result.
                ICollection<ElementId> ids = JoinGeometryUtils.GetJoinedElements(doc, element);
                foreach (ElementId id in ids)
                {
                    Element joinedElement = doc.GetElement(id);

                    LocationCurve location = joinedElement.Location as LocationCurve;
                    if (location != null)
                    {
                        Curve locationCurve = location.Curve;
                        // The identity check avoids a needless transform; a non-identity mat
                        // brings the joined member's location curve into this curve's coordinates.
                        if (!mat.IsIdentity)
                        {
                            locationCurve = locationCurve.CreateTransformed(mat);
                        }

                        // The member's own location curve is intersected with the joined one, and
                        // only a single crossing point is used.
                        curve.Intersect(locationCurve, out IntersectionResultArray resultArray);
                        if (resultArray != null && resultArray.Size == 1)
                        {
                            IntersectionResult result = resultArray[0];
                            if (result != null)
                            {
                                XYZ xyz = result.XYZPoint;
                                // A crossing at the location curve's start replaces the result's
                                // start; one at its end replaces the result's end; both can happen
                                // across different joined members.
                                if (curve.GetEndPoint(0).IsAlmostEqualTo(xyz))
                                {
                                    XYZ intersectXyz = GetIntersectionXyz(actualCurve, locationCurve, xyz);
                                    actualCurve = Line.CreateBound(intersectXyz, actualCurve.GetEndPoint(1));
                                }

                                // Since the result was aligned with the location curve beforehand,
                                // location end 1 corresponds to the result's end point 1.
                                if (curve.GetEndPoint(1).IsAlmostEqualTo(xyz))
                                {
                                    XYZ intersectXyz = GetIntersectionXyz(actualCurve, locationCurve, xyz, false);
                                    actualCurve = Line.CreateBound(actualCurve.GetEndPoint(0), intersectXyz);
                                }
                            }
                        }
                    }
                }

                return actualCurve;
            }
            catch (Exception)
            {
                // Returning the current curve keeps the result usable when a join query or
                // intersection throws.
                return actualCurve;
            }
        }

        /// <summary>
        /// 获取两个线段的交点
        /// </summary>
        /// <param name="actualCurve">实际线段</param>
        /// <param name="otherCurve">另外一根线段</param>
        /// <param name="intersectionXyz">计算交点</param>
        /// <param name="bStart">是否起点</param>
        /// <returns>交点</returns>
        private static XYZ GetIntersectionXyz(Curve actualCurve, Curve otherCurve, XYZ intersectionXyz, bool bStart = true)
        {
            try
            {
                XYZ xyz1 = actualCurve.GetEndPoint(0);
                XYZ xyz2 = actualCurve.GetEndPoint(1);
                XYZ xyz3 = otherCurve.GetEndPoint(0);
                XYZ xyz4 = otherCurve.GetEndPoint(1);

                // Both lines are flattened to Z=0 so that members at different heights can still
                // be intersected in plan.
                Curve unboundCurve = Line.CreateBound(new XYZ(xyz1.X, xyz1.Y, 0), new XYZ(xyz2.X, xyz2.Y, 0));
                Curve unboundOtherCurve = Line.CreateBound(new XYZ(xyz3.X, xyz3.Y, 0), new XYZ(xyz4.X, xyz4.Y, 0));
                // Unbounding turns each segment into an infinite line, so the crossing is found
                // even when it lies beyond either segment's end.
                unboundCurve.MakeUnbound();
                unboundOtherCurve.MakeUnbound();

                // The fallback point keeps the joined member's XY but takes the Z of the result's
                // start or end, depending on bStart.
                XYZ xyzTmp = bStart ? new XYZ(intersectionXyz.X, intersectionXyz.Y, xyz1.Z) : new XYZ(intersectionXyz.X, intersectionXyz.Y, xyz2.Z);
                Curve clone = actualCurve.Clone();
                clone.MakeUnbound();
                IntersectionResult resultProject = clone.Project(xyzTmp);
                // The height-adjusted fallback is used only when it lies on the extended result
                // line within 1e-6; otherwise the raw crossing point stays as the fallback.
                if (resultProject != null && MathUtil.IsAlmostEqual(resultProject.Distance, 0, 1e-06))
                {
                    intersectionXyz = bStart ? new XYZ(intersectionXyz.X, intersectionXyz.Y, xyz1.Z) : new XYZ(intersectionXyz.X, intersectionXyz.Y, xyz2.Z);
                }

                // Parallel plan lines give no single crossing, and the fallback point is returned
                // instead.
                unboundCurve.Intersect(unboundOtherCurve, out IntersectionResultArray resultArray);
                if (resultArray == null || resultArray.Size != 1)
                {
                    return intersectionXyz;
                }

                IntersectionResult result = resultArray[0];
                if (result == null)
                {
                    return intersectionXyz;
                }

                XYZ xyz = result.XYZPoint;
                // The plan crossing gets the Z of the end being replaced, so the trimmed line
                // keeps its original slope at the other end.
                xyz = bStart ? new XYZ(xyz.X, xyz.Y, xyz1.Z) : new XYZ(xyz.X, xyz.Y, xyz2.Z);

                return xyz;
            }
            catch (Exception)
            {
                // The catch also covers flattened ends that coincide, where Line.CreateBound
                // throws.
                return intersectionXyz;
            }
        }

        /// <summary>
        /// 创建新的线
        /// </summary>
        /// <param name="curve">实际线</param>
        /// <param name="otherCurve">其他线</param>
        /// <param name="dCurveElev">矫正后的线高度</param>
        /// <param name="dOtherCurveElev">矫正后的其他线高度</param>
        /// <returns>创建的新线</returns>
        public static Curve CreateCurve(Curve curve, Curve otherCurve, double dCurveElev, double dOtherCurveElev)
        {
            // Tangents at the normalized midpoint are used to compare the directions of the two
            // curves.
            XYZ vec1 = curve.ComputeDerivatives(0.5, true).BasisX;
            XYZ vec2 = otherCurve.ComputeDerivatives(0.5, true).BasisX;

            //两线段方向需一致
            if (vec1.AngleTo(vec2) > Math.PI / 2)
            {
                // Reversal means endpoint 0 of each curve lies at the same end of the member,
                // which the endpoint averaging below relies on.
                otherCurve = otherCurve.CreateReversed();
            }

            // Each curve gets its own offset, so both are at the section face's top or bottom
            // height before they are averaged.
            curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dCurveElev)));
            otherCurve = otherCurve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, dOtherCurveElev)));

            // Dispatch is by the runtime type name of the first curve, and the second curve is
            // cast to the same type.
            switch (curve.GetType().Name)
            {
                case "Line":
                    return CreateLine(curve as Line, otherCurve as Line);

                case "Arc":
                    return CreateArc(curve as Arc, otherCurve as Arc);

                case "NurbSpline":
                    return CreateNurbSpline(curve as NurbSpline, otherCurve as NurbSpline);

                case "Ellipse":
                    return CreateEllipse(curve as Ellipse, otherCurve as Ellipse);

                case "CylindricalHelix":
                    return CreateCylindricalHelix(curve as CylindricalHelix, otherCurve as CylindricalHelix);

                case "HermiteSpline":
                    return CreateHermiteSpline(curve as HermiteSpline, otherCurve as HermiteSpline);

                default: return null;
            }
        }

        /// <summary>
        /// 创建Line
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateLine(Line curve, Line otherCurve)
        {
            // Example: (0,0,0)-(10,0,0) and (0,2,0)-(10,2,0) average to (0,1,0)-(10,1,0).
            XYZ start = (curve.GetEndPoint(0) + otherCurve.GetEndPoint(0)) / 2;
            XYZ end = (curve.GetEndPoint(1) + otherCurve.GetEndPoint(1)) / 2;
            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// 创建Arc
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateArc(Arc curve, Arc otherCurve)
        {
            XYZ start = (curve.GetEndPoint(0) + otherCurve.GetEndPoint(0)) / 2;
            XYZ end = (curve.GetEndPoint(1) + otherCurve.GetEndPoint(1)) / 2;
            // The two points from CurveUtils.GetCurveCenter are averaged and passed to Arc.Create
            // as the point the new arc passes through.
            XYZ mid = (CurveUtils.GetCurveCenter(curve) + CurveUtils.GetCurveCenter(otherCurve)) / 2;
            return Arc.Create(start, end, mid);
        }

        /// <summary>
        /// 创建NurbSpline
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateNurbSpline(NurbSpline curve, NurbSpline otherCurve)
        {
            List<XYZ> ctrlPoints = curve.CtrlPoints.ToList();
            List<XYZ> otherCtrlPoints = otherCurve.CtrlPoints.ToList();
            List<double> weights = curve.Weights.Cast<double>().ToList();
            // No averaging happens: the control points and weights of the spline with more control
            // points are used as they are, and the first spline wins a tie.
            if (ctrlPoints.Count < otherCtrlPoints.Count)
            {
                otherCtrlPoints = curve.CtrlPoints.ToList();
                ctrlPoints = otherCurve.CtrlPoints.ToList();
                weights = otherCurve.Weights.Cast<double>().ToList();
            }

            return NurbSpline.Create(ctrlPoints, weights);
        }

        /// <summary>
        /// 创建Ellipse
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateEllipse(Ellipse curve, Ellipse otherCurve)
        {
            // Center and both radii are averaged, while the axis directions and the parameter
            // range come from the first ellipse only.
            XYZ center = (curve.Center + otherCurve.Center) / 2;
            double dRadiusX = (curve.RadiusX + otherCurve.RadiusX) / 2;
            double dRadiusY = (curve.RadiusY + otherCurve.RadiusY) / 2;
            return Ellipse.Create(center, dRadiusX, dRadiusY, curve.XDirection, curve.YDirection, curve.GetEndParameter(0), curve.GetEndParameter(1));
        }

        /// <summary>
        /// 创建CylindricalHelix
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateCylindricalHelix(CylindricalHelix curve, CylindricalHelix otherCurve)
        {
            // Base point and radius are averaged; the axes and pitch come from the first helix
            // only.
            XYZ basePoint = (curve.BasePoint + otherCurve.BasePoint) / 2;
            double dRadius = (curve.Radius + otherCurve.Radius) / 2;
            XYZ startPoint = curve.ComputeDerivatives(curve.GetEndParameter(0), false).Origin;
            XYZ endPoint = curve.ComputeDerivatives(curve.GetEndParameter(1), false).Origin;
            // Start and end angles are measured around the helix axis from its X vector using the
            // points of the first helix.
            double dStartAngle = curve.XVector.AngleOnPlaneTo(startPoint - curve.BasePoint, curve.ZVector);
            double dEndAngle = curve.XVector.AngleOnPlaneTo(endPoint - curve.BasePoint, curve.ZVector);
            return CylindricalHelix.Create(basePoint, dRadius, curve.XVector, curve.ZVector, curve.Pitch, dStartAngle, dEndAngle);
        }

        /// <summary>
        /// 创建HermiteSpline
        /// </summary>
        /// <param name="curve">第一条线</param>
        /// <param name="otherCurve">第二条线</param>
        /// <returns>新创建的的线</returns>
        private static Curve CreateHermiteSpline(HermiteSpline curve, HermiteSpline otherCurve)
        {
            // Periodicity is read from the first spline even when the other spline's points are
            // used.
            bool bIsPeriodic = curve.IsPeriodic;
            List<XYZ> controlPoints = curve.ControlPoints.ToList();
            List<XYZ> otherControlPoints = otherCurve.ControlPoints.ToList();

            // The control points of the longer spline are taken unchanged, and the first spline
            // wins when both lengths are equal.
            if (curve.Length < otherCurve.Length)
            {
                otherControlPoints = curve.ControlPoints.ToList();
                controlPoints = otherCurve.ControlPoints.ToList();
            }

            return HermiteSpline.Create(controlPoints, bIsPeriodic);
        }

        /// <summary>
        /// 获取实际的线
        /// </summary>
        /// <param name="sectionFaces">截面</param>
        /// <param name="faces">所有的Faces</param>
        /// <param name="otherCurves">另外的线,输出值</param>
        /// <param name="bTop">是否最高点</param>
        /// <returns>构件截面实际线</returns>
        public static List<Curve> GetActualCurves(List<PlanarFace> sectionFaces, List<Face> faces, ref List<Curve> otherCurves, bool bTop)
        {
            List<Curve> actualCurves = new List<Curve>();
            // Contains compares face references, so only the section face objects themselves are
            // excluded.
            List<Face> otherFaces = faces.Where(face => !sectionFaces.Contains(face)).ToList();
            if (bTop)
            {
                // bTop chooses whether the chains come from the highest or the lowest of the
                // remaining faces.
                Face topFace = FaceUtils.GetMaxTopFace(otherFaces);
                actualCurves = GetBottomCurves(topFace, sectionFaces, ref otherCurves);
            }
            else
            {
                Face bottomFace = FaceUtils.GetMinBottomFace(otherFaces);
                actualCurves = GetBottomCurves(bottomFace, sectionFaces, ref otherCurves);
            }

            // GetBottomCurves returns the opposite side in loop order, which runs backwards
            // relative to the first chain; reversing it pairs the curves by index.
            otherCurves.Reverse();
            return actualCurves;
        }

        /// <summary>
        /// 获取两个截面
        /// </summary>
        /// <param name="faces">所有的Faces</param>
        /// <returns>两个截面大小相等的Faces</returns>
        public static List<PlanarFace> GetSectionFaces(List<Face> faces)
        {
            List<PlanarFace> result = new List<PlanarFace>();
            List<PlanarFace> planarFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
            List<List<PlanarFace>> checkedFaces = new List<List<PlanarFace>>();
            foreach (PlanarFace pFace in planarFaces)
            {
                bool bCheckFaces = true;
                // Each face collects every planar face of nearly equal area, itself included, so a
                // pair of faces yields the same group twice.
                List<PlanarFace> equalAreaFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(face.Area, pFace.Area, dEps)).ToList();
                // Only groups of exactly two are candidates; three or more faces of one area, such
                // as the sides of a square prism, are skipped.
                if (equalAreaFaces.Count == 2)
                {
                    // A group whose area matches an accepted group is the second copy of the same
                    // pair and is skipped.
                    foreach (var item in checkedFaces)
                    {
                        if (MathUtil.IsAlmostEqual(equalAreaFaces[0].Area, item[0].Area, dEps))
                        {
                            bCheckFaces = false;
                            break;
                        }
                    }

                    if (bCheckFaces)
                    {
                        // A pair that includes a face parallel to the XY plane, with both origins
                        // at the same X and Y, is taken to be stacked top and bottom faces and is
                        // rejected.
                        if (equalAreaFaces.Any(face => GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(face), XYZ.BasisZ, 0.05235987755982988))
                        && MathUtil.IsAlmostEqual(equalAreaFaces[0].Origin.X, equalAreaFaces[1].Origin.X, dEps)
                        && MathUtil.IsAlmostEqual(equalAreaFaces[0].Origin.Y, equalAreaFaces[1].Origin.Y, dEps))
                        {
                            // Rejected pairs are still unmarked, so a later equal-area group gets
                            // tested again and rejected again.
                            bCheckFaces = false;
                        }

						// 梁平齐且高度为z,有可能存在截面中点方向是反的,导致报错
						if (MultiVersionFunctions.GetPlanceFaceNormal(equalAreaFaces[0]).Negate().IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(equalAreaFaces[1])) &&
							MathUtil.IsAlmostEqual(Math.Abs(MultiVersionFunctions.GetPlanceFaceNormal(equalAreaFaces[0]).Z), 1, 0.01))
                        {
                            bCheckFaces = false;
                        }

                        if (bCheckFaces)
                        {
                            checkedFaces.Add(equalAreaFaces);
                        }
                    }
                }
            }

            // No candidate gives an empty list, and a single candidate is returned without the
            // IsSectionFace test.
            if (checkedFaces.Count == 0)
            {
                return result;
            }
            else if (checkedFaces.Count == 1)
            {
                return checkedFaces[0];
            }
            else
            {
                // With several candidates, the smallest-area pair that passes IsSectionFace wins;
                // for a 10×2×1 box, the top and bottom pair is dropped and the area-2 ends beat
                // the area-10 sides if they pass.
                double dMinArea = double.MaxValue;
                foreach (var checkFaces in checkedFaces)
                {
                    if (IsSectionFace(checkFaces, faces) && checkFaces[0].Area < dMinArea)
                    {
                        result = checkFaces;
                        dMinArea = checkFaces[0].Area;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 判断是否截面
        /// </summary>
        /// <param name="sectionFaces">检查的对象</param>
        /// <param name="faces">面的集合</param>
        /// <returns>是true所谓</returns>
        private static bool IsSectionFace(List<PlanarFace> sectionFaces, List<Face> faces)
        {
            // Edge chains are taken from both the lowest and the highest remaining face, so a true
            // section pair has to give consistent chains on both.
            List<Face> otherFaces = faces.Where(face => !sectionFaces.Contains(face)).ToList();
            Face bottomFace = FaceUtils.GetMinBottomFace(otherFaces);
            Face topFace = FaceUtils.GetMaxTopFace(otherFaces);

            List<Curve> bottomOtherCurves = new List<Curve>();
            List<Curve> topOtherCurves = new List<Curve>();
            List<Curve> bottomCurves = GetBottomCurves(bottomFace, sectionFaces, ref bottomOtherCurves);
            List<Curve> topCurves = GetBottomCurves(topFace, sectionFaces, ref topOtherCurves);

            // An empty chain on either side means the candidate faces do not split the top and
            // bottom loops into two sides.
            if (bottomCurves.Count == 0 || topCurves.Count == 0 || bottomOtherCurves.Count == 0 || topOtherCurves.Count == 0)
            {
                return false;
            }

            // All four chains must have the same number of curves so they can be paired by index.
            if (bottomCurves.Count != topCurves.Count || topCurves.Count != bottomOtherCurves.Count || bottomOtherCurves.Count != topOtherCurves.Count)
            {
                return false;
            }

            // For single-curve chains, each curve's end tangents must also find exactly two of the
            // candidate faces through CheckSectionFaces.
            if (bottomCurves.Count == 1 && topCurves.Count == 1 && bottomOtherCurves.Count == 1 && topOtherCurves.Count == 1)
            {
                List<PlanarFace> planarFace1 = CheckSectionFaces(bottomCurves[0], sectionFaces);
                List<PlanarFace> planarFace2 = CheckSectionFaces(topCurves[0], sectionFaces);
                List<PlanarFace> planarFace3 = CheckSectionFaces(bottomOtherCurves[0], sectionFaces);
                List<PlanarFace> planarFace4 = CheckSectionFaces(topOtherCurves[0], sectionFaces);
                if (planarFace1.Count != 2 || planarFace2.Count != 2 || planarFace3.Count != 2 || planarFace4.Count != 2)
                {
                    return false;
                }
            }

            // Reversal puts the opposite chains into the same index order as the main chains, as
            // GetActualCurves does.
            bottomOtherCurves.Reverse();
            topOtherCurves.Reverse();

            // Matching curve types at every index let CreateCurve treat each pair as one type.
            for (int nIndex = 0; nIndex < bottomCurves.Count; nIndex++)
            {
                Type type1 = bottomCurves[nIndex].GetType();
                Type type2 = topCurves[nIndex].GetType();
                Type type3 = bottomOtherCurves[nIndex].GetType();
                Type type4 = topOtherCurves[nIndex].GetType();

                if (type1 != type2 || type2 != type3 || type3 != type4)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查是否截面
        /// </summary>
        /// <param name="actualCurve">线</param>
        /// <param name="planarFaces">比的对象</param>
        /// <returns>截面</returns>
        public static List<PlanarFace> CheckSectionFaces(Curve actualCurve, List<PlanarFace> planarFaces)
        {
            List<PlanarFace> currentFaces = new List<PlanarFace>();
            // The tangents are taken at the true start and end parameters, so on a curved path
            // each end face is matched by its own end tangent.
            XYZ startVec = actualCurve.ComputeDerivatives(actualCurve.GetEndParameter(0), false).BasisX;
            XYZ endVec = actualCurve.ComputeDerivatives(actualCurve.GetEndParameter(1), false).BasisX;
            
            foreach (var item in planarFaces)
            {
                // A face is kept when its normal is parallel to either end tangent, within the
                // tolerance passed to IsParallel.
                if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(item), startVec, 0.05235987755982988))
                {
                    currentFaces.Add(item);
                }
                else if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(item), endVec, 0.05235987755982988))
                {
                    currentFaces.Add(item);
                }
            }

            // Only an exact pair is ordered; other counts are returned unordered for the caller to
            // reject.
            if (currentFaces.Count == 2)
            {
                PlanarFace projectToWhichFace = currentFaces[0];
                PlanarFace projectedFace = currentFaces[1];

                XYZ startPoint = actualCurve.GetEndPoint(0);
                // Example: a line from (0,0,0) to (10,0,0) with faces listed at X=10 then X=0
                // gives distances 10 and 0 from the start, so the list is reversed and the X=0
                // face comes first.
                if (startPoint.DistanceTo(projectToWhichFace.Origin) > startPoint.DistanceTo(projectedFace.Origin))
                {
                    currentFaces.Reverse();
                }
            }

            return currentFaces;
        }

        /// <summary>
        /// 获取构件一个底部用于拉伸的  边线
        /// </summary>
        /// <param name="bottomFace">最底部的平面</param>
        /// <param name="sectionFaces">截面</param>
        /// <param name="otherCurves">另外一根构件的线</param>
        /// <returns>底边获取的边线</returns>
        private static List<Curve> GetBottomCurves(Face bottomFace, List<PlanarFace> sectionFaces, ref List<Curve> otherCurves)
        {
            List<Curve> result = new List<Curve>();
            IList<CurveLoop> outerLoops = bottomFace.GetEdgesAsCurveLoops();
            List<Curve> edges1 = outerLoops[0].ToList();
            // Only the outer (first) loop of each section face is used, and the union removes
            // duplicate references.
            List<Curve> edges2 = sectionFaces[0].GetEdgesAsCurveLoops()[0].Union(sectionFaces[1].GetEdgesAsCurveLoops()[0]).ToList();

            foreach (Curve item in edges1)
            {
                // Edges shared with the section faces, found with CurveComparer.Comparer, are the
                // member's ends; the edges left over are the two long sides.
                bool bContainsInEdges2 = edges2.Contains(item, CurveComparer.Comparer);
                if (!bContainsInEdges2)
                {
                    otherCurves.Add(item);
                }
            }

            // At least one side edge must exist; an empty otherCurves makes this index throw.
            Curve curve = otherCurves[0];
            result.Add(curve);
            int nCount = otherCurves.Count;
            // Example: for a loop ordered a1, a2, b, c1, c2, d, where b and d are section edges,
            // otherCurves is a1, a2, c1, c2 and nCount is 4; the loop collects a1 and a2 and stops
            // once two curves remain, leaving c1 and c2 as the other side.
            while (otherCurves.Count > nCount / 2)
            {
                bool bFound = false;
                for (int nIndex = 0; nIndex < otherCurves.Count; nIndex++)
                {
                    // Reference equality only matches the seed curve, which is taken out of
                    // otherCurves on the first pass.
                    if (curve == otherCurves[nIndex])
                    {
                        otherCurves.RemoveAt(nIndex--);
                        continue;
                    }

                    XYZ p1 = curve.GetEndPoint(0);
                    XYZ p2 = curve.GetEndPoint(1);

                    // Curves are linked when any endpoint of one nearly equals any endpoint of the
                    // other, so the direction of each edge does not matter.
                    if (p1.IsAlmostEqualTo(otherCurves[nIndex].GetEndPoint(0))
                        || p1.IsAlmostEqualTo(otherCurves[nIndex].GetEndPoint(1))
                        || p2.IsAlmostEqualTo(otherCurves[nIndex].GetEndPoint(0))
                        || p2.IsAlmostEqualTo(otherCurves[nIndex].GetEndPoint(1)))
                    {
                        curve = otherCurves[nIndex];
                        result.Add(curve);
                        otherCurves.RemoveAt(nIndex);
                        break;
                    }
                    else
                    {
                        // bFound is set whenever a non-touching curve is seen; a match later in
                        // the same pass still gets added, but the outer loop then ends.
                        bFound = true;
                    }
                }

                // Stopping here keeps the chain to the contiguous run that starts at the seed
                // edge; curves not reached stay in otherCurves.
                if (bFound)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 获取正确的Curve的标高
        /// </summary>
        /// <param name="planarFace">截面</param>
        /// <param name="curve">线</param>
        /// <param name="bTop">是否最高点</param>
        /// <returns>构件正确的标高</returns>
        public static double GetCorrectCurveElev(PlanarFace planarFace, Curve curve, bool bTop)
        {
            double dCurveElev = 0;
            double dMeshElev = 0;

            if (bTop)
            {
                // The triangulation vertices at level of detail 1 give the face's highest or
                // lowest Z, chosen by bTop.
                dMeshElev = planarFace.Triangulate(1).Vertices.Max(xyz => xyz.Z);
            }
            else
            {
                dMeshElev = planarFace.Triangulate(1).Vertices.Min(xyz => xyz.Z);
            }

            // The first vertex of the default triangulation is the reference for deciding which
            // end of the curve lies at this face.
            XYZ meshXyz = planarFace.Triangulate().Vertices[0];

            // The curve end nearer that vertex is the one lifted or lowered, so the offset is
            // measured at the end next to the section face.
            if (meshXyz.DistanceTo(curve.GetEndPoint(0)) < meshXyz.DistanceTo(curve.GetEndPoint(1)))
            {
                // Example: face Z from 0 to 3 with bTop gives 3; a nearer end at Z=1 returns 2,
                // and the caller moves the curve up by 2.
                dCurveElev = dMeshElev - curve.GetEndPoint(0).Z;
            }
            else
            {
                dCurveElev = dMeshElev - curve.GetEndPoint(1).Z;
            }

            return dCurveElev;
        }

        /// <summary>
        /// 获取构件轴线到截面边的偏移值
        /// </summary>
        /// <param name="element">元素对象</param>
        /// <param name="face">截面</param>
        /// <param name="actualCurve">构件实际线</param>
        /// <param name="sectionWidth">构件截面的宽度</param>
        /// <returns>构件轴线到端头矩形边距离</returns>
        public static double GetAxisOffset(Element element, PlanarFace face, Curve actualCurve, ref double sectionWidth)
        {
            CurveArray curveArray = new CurveArray();
            // When GetFaceCurves returns false, CombainLoop rebuilds the curve array into a loop
            // before the rectangle test.
            bool b = GeometryUtil.GetFaceCurves(face, ref curveArray);

            CurveArray result = null;
            if (!b)
            {
                result = GeometryUtil.CombainLoop(curveArray);
            }
            else
            {
                result = curveArray;
            }

            Transform transform = Transform.Identity;
            CurveArray resultCurveArray = new CurveArray();

            // A family instance's section curves are brought into the instance's own coordinates
            // through the inverse of its total transform.
            if (element is FamilyInstance)
            {
                transform = (element as FamilyInstance).GetTotalTransform();
                foreach (Curve curve in result)
                {
                    resultCurveArray.Append(curve.CreateTransformed(transform.Inverse));
                }

                result = resultCurveArray;
            }

            int width = 0;
            int height = 0;
            // A rectangular section returns half the width that IsRect reports, e.g. 300 gives
            // 150.
            if (GeometryUtil.IsRect(result, ref width, ref height))
            {
                sectionWidth = width;
                return sectionWidth / 2;
            }

            List<UV> uVs = new List<UV>();
            // OfVector applies only rotation and scale, so the vertices and the axis point are
            // both projected without translation and stay comparable.
            Transform matrix = DORLETORBeamOperation.GetFaceProjectionMatrix(face, actualCurve);
            // Vertices are read in reverse order, and the triangulation is taken again on each
            // pass.
            for (int nIndex = face.Triangulate().Vertices.Count - 1; nIndex >= 0; nIndex--)
            {
                UV uV = null;
                XYZ vets = face.Triangulate().Vertices[nIndex];
                XYZ vets_1 = matrix.OfVector(vets);
                uV = new UV(vets_1.X, vets_1.Y);
                uVs.Add(uV);
            }

            // The curve end nearer the face origin is taken as the point where the axis meets this
            // section face.
            XYZ vKPoint = actualCurve.GetEndPoint(0);
            if (vKPoint.DistanceTo(face.Origin) > actualCurve.GetEndPoint(1).DistanceTo(face.Origin))
            {
                vKPoint = actualCurve.GetEndPoint(1);
            }

            UV vkCenter = new UV(matrix.OfVector(vKPoint).X, matrix.OfVector(vKPoint).Y);

            // The outer points are used only to find the winding direction that GetOutPoints and
            // ClockWise report.
            List<UV> resultUVs = GeometryUtil.GetOutPoints(uVs);
            int nClockWise = GeometryUtil.ClockWise(resultUVs);
            if (1 == nClockWise)
            {
                uVs.Reverse();
            }

            double dMinX = 0.0;
            double dMaxX = 0.0;
            // The first vertex seeds both the minimum and the maximum; the rest widen them through
            // MathUtil.CompareValue.
            for (int nIndex = 0; nIndex < uVs.Count; nIndex++)
            {
                UV uv = uVs[nIndex];
                if (nIndex == 0)
                {
                    dMinX = uv.U;
                    dMaxX = uv.U;
                    continue;
                }

                if (MathUtil.CompareValue(dMinX, uv.U) == 1)
                {
                    dMinX = uv.U;
                }

                if (MathUtil.CompareValue(dMaxX, uv.U) == -1)
                {
                    dMaxX = uv.U;
                }
            }

            // The offset is the axis point's U distance from the minimum U edge; e.g. a U range of
            // 0 to w with the axis at w/4 gives a quarter of the width.
            double dAxistOffset = UnitConverter.CovertFromAPI(vkCenter.U - dMinX, DisplayUnitType.DUT_MILLIMETERS);
            sectionWidth = UnitConverter.CovertFromAPI(dMaxX - dMinX, DisplayUnitType.DUT_MILLIMETERS);

            //HermiteSpline用起点的CirCumscribedCircle为使结果正确此处作此处理
            if (actualCurve is HermiteSpline)
            {
                // For a HermiteSpline the offset is set to the full width.
                dAxistOffset = sectionWidth;
            }

            // An axis point outside the section's U range falls back to half the width.
            if (dAxistOffset < 0 || dAxistOffset > sectionWidth)
            {
                dAxistOffset = sectionWidth / 2;
            }

            return dAxistOffset;
        }

        /// <summary>
        /// 移动Curve到截面两切割中点
        /// </summary>
        /// <param name="actualCurve">实际线</param>
        /// <param name="sectionFaces">截面</param>
        /// <param name="bTop">是否最高点</param>
        /// <returns>新创建的的线</returns>
        private static Curve MoveCurve(Curve actualCurve, List<PlanarFace> sectionFaces, bool bTop)
        {
            XYZ topCenter1 = null;
            XYZ topCenter2 = null;

            // bTop chooses between the top and bottom edge centers of the two section faces.
            if (bTop)
            {
                topCenter1 = GeometryUtil.GetTopEdgeCenter(sectionFaces[0]);
                topCenter2 = GeometryUtil.GetTopEdgeCenter(sectionFaces[1]);
            }
            else
            {
                topCenter1 = GeometryUtil.GetBottomEdgeCenter(sectionFaces[0]);
                topCenter2 = GeometryUtil.GetBottomEdgeCenter(sectionFaces[1]);
            }

            XYZ transform = topCenter1 - actualCurve.GetEndPoint(0);
            // The curve is moved by the vector that takes its start point to whichever of the two
            // edge centers is nearer that start.
            if (actualCurve.GetEndPoint(0).DistanceTo(topCenter1) > actualCurve.GetEndPoint(0).DistanceTo(topCenter2))
            {
                transform = topCenter2 - actualCurve.GetEndPoint(0);
            }

            // Example: a start at (0,0,0) with the nearer center at (0,1,2) moves the whole curve
            // by (0,1,2).
            actualCurve = actualCurve.CreateTransformed(Transform.CreateTranslation(transform));

            return actualCurve;
        }
    }
}
