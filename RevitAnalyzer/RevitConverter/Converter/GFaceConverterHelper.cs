/*
 * Classifies Revit slab geometry and reshapes it into the curve loops, heights and transforms that
 * the GFC conversion consumes. IsAbnormityFace is the entry point for classification: it checks
 * spline edges first, then the arch-slab and cone-slab face patterns, then the equal-thickness
 * test, reporting the outcome through its ref parameters and return value. The arc helpers measure
 * one arc's radius, rise and chord and write them into a GArcSlabExtraInfo; the loop helpers
 * rebuild CurveLoops. Most public methods catch every exception and fall back to null, false or
 * unchanged ref values rather than throwing. FindParent locates the slab whose bounding box holds
 * a decorating object, using the shared RevitModel state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using ElementId = Autodesk.Revit.DB.ElementId;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 板面转换的帮助类
    /// </summary>
    internal class GFaceConverterHelper
    {
        /// <summary>
        /// 获取斜板的轮廓
        /// </summary>
        /// <param name="loops"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static IList<CurveLoop> GetObliqueSlabLoop(IList<CurveLoop> loops, Transform transform)
        {
            // Built outside the try so that any exception while transforming discards the whole
            // result: the caller gets null, never a partially filled list.
            IList<CurveLoop> curveLoops;
            try
            {
                curveLoops = new List<CurveLoop>();
                foreach (CurveLoop loop in loops)
                {
                    CurveLoop curveLoop = new CurveLoop();
                    foreach (Curve curve in loop)
                    {
                        Curve newCurve = curve;
                        // CreateTransformed returns a new curve, so the input loops are left
                        // untouched.
                        newCurve = newCurve.CreateTransformed(transform);
                        if (newCurve != null)
                        {
                            if (newCurve is Line)
                            {
                                Line line = newCurve as Line;
                                UV p1 = new UV(line.GetEndPoint(0).X, line.GetEndPoint(0).Y);
                                UV p2 = new UV(line.GetEndPoint(1).X, line.GetEndPoint(1).Y);
                                // A line whose two ends share the same X and Y after the transform
                                // is vertical in the new frame, so it is dropped from the loop.
                                // For example, (1,2,0)-(1,2,3) is skipped.
                                if (p1.IsAlmostEqualTo(p2, 0.0001))
                                {
                                    continue;
                                }
                            }
                            curveLoop.Append(newCurve);
                        }
                    }
                    // Every source loop yields one output loop, even when all of its curves were
                    // dropped and the loop is empty.
                    curveLoops.Add(curveLoop);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return curveLoops;
        }

        /// <summary>
        /// 获取拱形等板信息
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="extraInfo"></param>
        public static void GetArcSlabInfo(Arc arc, ref GArcSlabExtraInfo extraInfo)
        {
            try
            {
                // Height must be computed before the chord because GetArchChord derives the chord
                // from it when both arc ends are level.
                double dRadius = arc.Radius;
                double dArcHeight = GetArchHeight(arc);
                double dChordLength = GetArchChord(arc, dArcHeight);
                if (IsDownSlab(arc))
                {
                    // A sagging arc, with its middle below its centre, is reported with a negative
                    // radius.
                    dRadius = -dRadius;
                }

                if (dRadius < 0)
                {
                    // The height takes the radius's sign, so a downward arc of radius 5 and rise 2
                    // is stored as -5 and -2.
                    dArcHeight = -dArcHeight;
                }

                // All three fields are assigned only after every calculation succeeds, so an
                // exception leaves extraInfo exactly as it was.
                extraInfo.ArcRadius = dRadius;
                extraInfo.ArcHeight = dArcHeight;
                extraInfo.ChordLength = dChordLength;
            }
            catch (Exception)
            {
                return;
            }
        }

        private static double GetArchHeight(Arc arc)
        {
            // Two cases: ends at different heights (a sloped chord) and ends at the same height.
            if (!MathUtil.CompareValue(arc.GetEndPoint(0).Z, arc.GetEndPoint(1).Z).Equals(0))
            {
                XYZ oStartPoint = arc.GetEndPoint(0);
                XYZ oEndPoint = arc.GetEndPoint(1);
                XYZ normal = arc.Normal;
                XYZ myVector = oEndPoint - oStartPoint;
                myVector = myVector.Normalize();
                // Crossing the chord direction with the arc normal gives the direction
                // perpendicular to the chord within the arc's plane, through which the rise is
                // measured.
                var vector = myVector.CrossProduct(normal);
                XYZ oMidPoint = GeometryUtil.MidPoint(oStartPoint, oEndPoint);
                // The unbounded line through the chord midpoint meets the arc at its highest point
                // above the chord. The distance from the midpoint to that point is the rise.
                Line line = Line.CreateUnbound(oMidPoint, vector);
                IntersectionResultArray intersectionResultArray;
                line.Intersect(arc, out intersectionResultArray);
                XYZ xyz = null;
                if (intersectionResultArray != null && intersectionResultArray.Size > 0)
                {
                    // If several intersections are reported, the last one is used.
                    foreach (IntersectionResult item in intersectionResultArray)
                    {
                        xyz = item.XYZPoint;
                    }
                }

                if (xyz != null)
                {
                    return xyz.DistanceTo(oMidPoint);
                }
            }
            else
            {
                // With level ends, the rise is taken as the vertical spread of the tessellated
                // points. An arc whose points run from Z=0 to Z=2 gives 2.
                double dMax = arc.Tessellate().Max(xyz => xyz.Z);
                double dMin = arc.Tessellate().Min(xyz => xyz.Z);
                return dMax - dMin;
            }

            // Reached only in the sloped case when no intersection was found, so the rise is
            // reported as 0.
            return 0;
        }

        private static double GetArchChord(Arc arc, double dHeight)
        {
            if (!MathUtil.CompareValue(arc.GetEndPoint(0).Z, arc.GetEndPoint(1).Z).Equals(0))
            {
                // A sloped chord is simply the straight distance between the arc's ends.
                return arc.GetEndPoint(0).DistanceTo(arc.GetEndPoint(1));
            }

            // Level case: half-chord = sqrt(r² - (r - h)²). For r=5 and h=2 this is sqrt(25 - 9) =
            // 4, so the chord is 8. The absolute value makes the squared term independent of the
            // sign of r - h.
            double dData = Math.Sqrt(arc.Radius * arc.Radius - Math.Abs(arc.Radius - dHeight) * Math.Abs(arc.Radius - dHeight));
            return dData * 2;
        }

        private static bool IsDownSlab(Arc arc)
        {
            try
            {
                if (arc == null)
                {
                    return false;
                }

                // The arc counts as downward when the point returned by CurveUtils.GetCurveCenter
                // lies below the arc's geometric centre. Equal heights and failures both count as
                // not downward.
                XYZ curveCenterXyz = CurveUtils.GetCurveCenter(arc);
                if (curveCenterXyz.Z < arc.Center.Z)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// 获取拱形板的轮廓数据
        /// </summary>
        /// <param name="listLoops"></param>
        /// <returns></returns>
        public static List<CurveLoop> GetArcSlabLoop(IList<CurveLoop> listLoops)
        {
            // 板形成侧面的折线
            List<CurveLoop> aNewLoopList = new List<CurveLoop>();
            // Every arc in each loop becomes a straight line between the arc's own endpoints.
            // Other curves are copied as they are, so the endpoints still join up and each loop
            // stays continuous.
            foreach (CurveLoop loop in listLoops)
            {
                CurveLoop aNewLoop = new CurveLoop();
                foreach (Curve curve in loop)
                {
                    Curve newCurve = curve;
                    // 圆柱上当做了直线处理
                    if (curve is Arc)
                    {
                        newCurve = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    }

                    aNewLoop.Append(newCurve);
                }

                aNewLoopList.Add(aNewLoop);
            }

            return aNewLoopList;
        }

        /// <summary>
        /// 获取顶底
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="dTop"></param>
        /// <param name="dBottom"></param>
        public static void GetTopBottom(List<Face> faces, ref double dTop, ref double dBottom)
        {
            try
            {
                // Start from the opposite extremes so the first face always replaces them. With an
                // empty list, dTop ends as double.MinValue and dBottom as double.MaxValue.
                double min = double.MaxValue;
                double max = double.MinValue;

                foreach (var face in faces)
                {
                    // Each face is triangulated twice, once for the lowest vertex Z and once for
                    // the highest. The results are pooled over all faces.
                    var curMin = face.Triangulate().Vertices.Min(v => v.Z);
                    var curMax = face.Triangulate().Vertices.Max(v => v.Z);
                    if (curMin < min)
                    {
                        min = curMin;
                    }

                    if (curMax > max)
                    {
                        max = curMax;
                    }
                }

                // The ref values are written only at the end, so an exception part way through
                // leaves the caller's values unchanged.
                dTop = max;
                dBottom = min;
            }
            catch (Exception)
            {
                /* ignored */
            }
        }

        /// <summary>
        /// 获取顶底
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="dTop"></param>
        /// <param name="dBottom"></param>
        public static void GetTopBottom(List<Arc> faces, ref double dTop, ref double dBottom)
        {
            try
            {
                // Same approach as the face overload, but it uses the arcs' tessellated points, so
                // the extremes are only as exact as the tessellation.
                double min = double.MaxValue;
                double max = double.MinValue;

                foreach (var face in faces)
                {
                    // A failure on any arc is swallowed and leaves dTop and dBottom as the caller
                    // passed them.
                    var curMin = face.Tessellate().Min(v => v.Z);
                    var curMax = face.Tessellate().Max(v => v.Z);
                    if (curMin < min)
                    {
                        min = curMin;
                    }

                    if (curMax > max)
                    {
                        max = curMax;
                    }
                }

                dTop = max;
                dBottom = min;
            }
            catch (Exception)
            {
                /* ignored */
            }
        }

        private static bool IsArchSlab(Element element, FaceProfileInfo info)
        {
            try
            {
                // The ?? picks the first parameter that exists. A zero ROOF_SLOPE therefore
                // rejects the element without falling back to the thickness parameter.
                var parameter = element.get_Parameter(BuiltInParameter.ROOF_SLOPE) ??
                                element.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                if (parameter == null || parameter.AsDouble().Equals(0))
                {
                    return false;
                }

                var cylindricalFaces =
                    info.Faces.Where(face => face is CylindricalFace).ToList(); // 所有的圆柱面包含了拱起面和侧边面
                var planarFaces =
                    info.Faces.Where(face => face is PlanarFace).ToList(); // 主要需要平的平坦面，根据需求拱形板有且只有两个平坦面是水平的

                // An arch slab must have exactly two cylindrical faces, the arched top and
                // underside, and exactly four planar faces. Any other count is not an arch.
                if (cylindricalFaces.Count != 2 || planarFaces.Count != 4)
                {
                    return false;
                }

                XYZ xyz1 = (cylindricalFaces[0] as CylindricalFace).Axis;
                XYZ xyz2 = (cylindricalFaces[1] as CylindricalFace).Axis;
                // Both cylinder axes must be horizontal (Z near 0) and must point the same way up
                // to sign. Absolute X and Y are compared, so axes (1,0,0) and (-1,0,0) match.
                if (!MathUtil.IsAlmostEqual(xyz1.Z, 0) || !MathUtil.IsAlmostEqual(xyz2.Z, 0) || !MathUtil.IsAlmostEqual(Math.Abs(xyz1.X), Math.Abs(xyz2.X)) || !MathUtil.IsAlmostEqual(Math.Abs(xyz1.Y), Math.Abs(xyz2.Y)))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                /* ignored */
                return false;
            }

            return true;
        }

        private static bool IsConeSlab(Element element, FaceProfileInfo info)
        {
            try
            {
                var parameter = element.get_Parameter(BuiltInParameter.ROOF_SLOPE) ??
                                element.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                if (parameter == null || parameter.AsDouble().Equals(0))
                {
                    return false;
                }

                // Exactly four conical faces and two cylindrical faces are required, and no other
                // faces at all (six in total).
                var conicalFaces = info.Faces.Where(face => face is ConicalFace).Cast<ConicalFace>().ToList(); // 所有的圆台面包含了侧面和上下面
                var cylindricalFaces = info.Faces.Where(face => face is CylindricalFace).Cast<CylindricalFace>().ToList(); // 所有的圆柱面包含了顶面和底面
                if (conicalFaces.Count != 4 || cylindricalFaces.Count != 2 || info.Faces.Count != 6)
                {
                    return false;
                }

                // The first conical face's origin sets the shared plan position. Every other
                // conical and cylindrical origin must match it in X and Y, while Z is free.
                var dOriginX = conicalFaces[0].Origin.X;
                var dOriginY = conicalFaces[0].Origin.Y;

                if (conicalFaces.Any(conicalFace => !MathUtil.IsAlmostEqual(conicalFace.Origin.X, dOriginX) || !MathUtil.IsAlmostEqual(conicalFace.Origin.Y, dOriginY)))
                {
                    return false;
                }

                if (cylindricalFaces.Any(cylindricalFace => !MathUtil.IsAlmostEqual(cylindricalFace.Origin.X, dOriginX) || !MathUtil.IsAlmostEqual(cylindricalFace.Origin.Y, dOriginY)))
                {
                    return false;
                }

                foreach (var cylindricalFace in cylindricalFaces)
                {
                    // Each cylindrical face must have a vertical axis, pointing either up or down.
                    if (!cylindricalFace.Axis.IsAlmostEqualTo(new XYZ(0, 0, 1)) &&
                        !cylindricalFace.Axis.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                /* ignored */
                return false;
            }

            return true;
        }

        public static bool IsFacePair(Face topFace, Face bottomFace)
        {
            // Vertices are flattened to Z=0 so that only plan positions are compared.
            HashSet<XYZ> topXyzs =
                new HashSet<XYZ>(topFace.Triangulate().Vertices.Select(topXyz =>
                    new XYZ(topXyz.X, topXyz.Y, 0)));
            HashSet<XYZ> bottomXyzs = new HashSet<XYZ>(bottomFace.Triangulate().Vertices.Select(bottomXyz =>
                new XYZ(bottomXyz.X, bottomXyz.Y, 0)));
            // The pair matches when every bottom vertex has a top vertex at the same plan position
            // under SplitXYZComparer. Extra top vertices are allowed, and an empty bottom face
            // always matches.
            if (bottomXyzs.Any(bottomXyz => !topXyzs.Contains(bottomXyz, SplitXYZComparer.Comparer)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断上下面是否垂直(非斜板类型)
        /// </summary>
        /// <param name="topFace"></param>
        /// <param name="bottomFace"></param>
        /// <returns></returns>
        public static bool IsVaguePair(Face topFace, Face bottomFace)
        {
            // Faces of different runtime types never pair, and only planar faces can ever return
            // true.
            if (!topFace.GetType().Equals(bottomFace.GetType()))
            {
                return false;
            }

            if (topFace.GetType() == typeof(PlanarFace))
            {
                var planceTopFace = topFace as PlanarFace;
                var planceBottomFace = bottomFace as PlanarFace;
                var topOrigin = planceTopFace.Origin;
                var bottomOrigin = planceBottomFace.Origin;
                // The offset between the two plane origins decides the pairing. It passes if it is
                // within π/60 (3°) of vertical, or within 3° of both face normals.
                var shiftVector = bottomOrigin - topOrigin;
                // 由于洞口会有模糊，所以加入角度判断
                if (GeometryUtil.IsParallel(shiftVector, XYZ.BasisZ, Math.PI / 60) ||
                    (
                        GeometryUtil.IsParallel(shiftVector, GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(planceBottomFace), Math.PI / 60) &&
                        GeometryUtil.IsParallel(shiftVector, GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(planceTopFace), Math.PI / 60)
                    )
                )
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 判断切削前verts得到的上下厚度是否相等
        /// </summary>
        /// <param name="element"></param>
        /// <param name="info"></param>
        /// <param name="isOblique"></param>
        /// <returns></returns>
        public static bool IsEqualThick(Element element, FaceProfileInfo info, ref bool isOblique)
        {
            try
            {
                List<Face> allFaces = new List<Face>();

                // An empty top or bottom set cannot have equal thickness, and isOblique is left as
                // it was.
                if (info.TopFaces.Count == 0 || info.BottomFaces.Count == 0)
                {
                    return false;
                }

                // Union drops faces present in both lists. The combined list is used only for the
                // planar-type check.
                allFaces.AddRange(info.TopFaces.Union(info.BottomFaces));

                if (allFaces.Any(face => face.GetType() != typeof(PlanarFace)))
                {
                    return false;
                }

                // Thickness equality is judged by total area: matching top and bottom areas are
                // taken to mean a uniform slab.
                double dTopArea = info.TopFaces.Sum(face => face.Area);
                double dBottomArea = info.BottomFaces.Sum(face => face.Area);
                // Family instances must have exactly one top and one bottom face. A plan mismatch
                // between them marks the slab oblique and also reports unequal thickness.
                if (element is FamilyInstance)
                {
                    if (info.TopFaces.Count != 1 || info.BottomFaces.Count != 1)
                    {
                        return false;
                    }

                    bool isVaguePair = GFaceConverterHelper.IsFacePair(info.TopFaces[0], info.BottomFaces[0]);
                    if (!isVaguePair)
                    {
                        // isOblique is only ever set to true here and never reset, so the caller
                        // must initialise it to false.
                        isOblique = true;
                        return false;
                    }
                }

                // 由于存在斜板类型，所以会偏离平面，需对厚度偏差进行相对较大的容差处理
                double dEps = 1.0E-04;
                // Areas within 1.0E-04 of each other count as equal. For example, 12.00005 and
                // 12.0 pass.
                return MathUtil.IsAlmostEqual(dTopArea, dBottomArea, dEps);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Transform GetCoordinates3DtTransform(PlanarFace face, Transform splitMat, Transform curTransform)
        {
            // Three non-collinear vertices fix a plane frame. xyz1 is the first vertex, and xyz2
            // is the first vertex found at a different height.
            XYZ xyz1 = face.Triangulate().Vertices[0];
            XYZ xyz2 = null, xyz3 = null;
            // xyz3 must differ in height from both earlier points and must not be collinear with
            // them. The loop stops at the first such vertex.
            foreach (XYZ xyz in face.Triangulate().Vertices)
            {
                if (xyz2 == null)
                {
                    if (!MathUtil.CompareValue(xyz.Z, xyz1.Z).Equals(0))
                    {
                        xyz2 = xyz;
                    }
                }
                // 不能是一条直线，需要保证拿到三个非一条直线上的点
                else if (!MathUtil.CompareValue(xyz.Z, xyz1.Z).Equals(0) && !MathUtil.CompareValue(xyz.Z, xyz2.Z).Equals(0))
                {
                    if (!GeometryUtil.IsConLine(xyz1, xyz2, xyz))
                    {
                        xyz3 = xyz;
                        break;
                    }
                }
            }

            // Fallback when no vertex at a third height exists: scan from the end for any vertex
            // distinct from both points and not collinear with them.
            if (xyz3 == null)
            {
                for (int i = face.Triangulate().Vertices.Count - 1; i >= 0; i--)
                {
                    var xyz = face.Triangulate().Vertices[i];
                    if (!xyz.IsAlmostEqualTo(xyz1) && !xyz.IsAlmostEqualTo(xyz2))
                    {
                        if (!GeometryUtil.IsConLine(xyz1, xyz2, xyz))
                        {
                            xyz3 = xyz;
                            break;
                        }
                    }
                }
            }

            // The combined transform applies splitMat first and curTransform second. It is skipped
            // when it is the identity.
            Transform totalTransform = curTransform.Multiply(splitMat);
            if (!totalTransform.IsIdentity)
            {
                xyz1 = totalTransform.OfPoint(xyz1);
                xyz2 = totalTransform.OfPoint(xyz2);
                xyz3 = totalTransform.OfPoint(xyz3);
            }

            // The frame is rebuilt whenever the three-point frame's Z axis is more than 3° from
            // the face normal.
            Transform transform = FaceUtils.CreateTransformByXyzs(xyz1, xyz2, xyz3);
            if (!GeometryUtil.IsParallel(transform.BasisZ, GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(face), Math.PI / 60))
            {
                // The replacement Z is the face normal, flipped if needed so that it points
                // upward.
                var basisZ = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(face);
                if (basisZ.Z < 0)
                {
                    basisZ = basisZ.Negate();
                }

                // BasisY is perpendicular to both Z and the xyz2-to-xyz3 direction, and BasisX =
                // BasisY × Z, which gives an orthonormal right-handed frame with its origin at
                // xyz2.
                var data = xyz3 - xyz2;
                var basisCross = basisZ.CrossProduct(data);
                var basisX = basisCross.CrossProduct(basisZ);
                transform.BasisX = basisX.Normalize();
                transform.BasisY = basisCross.Normalize();
                transform.BasisZ = basisZ.Normalize();
                transform.Origin = xyz2;
            }

            return transform;
        }

        /// <summary>
        /// 判断该板是否为异形板
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="info"></param>
        /// <param name="geoType"></param>
        /// <param name="isSplineCurve"></param>
        /// <returns></returns>
        public static bool IsAbnormityFace(Element elem, FaceProfileInfo info, ref SlabGeoType geoType, ref bool isSplineCurve)
        {
            // 当存在样条曲线，则表示其为异性板
            if (info.Solid.Edges.Cast<Edge>().Any(edge => edge.AsCurve() is HermiteSpline))
            {
                // A Hermite spline edge makes the slab irregular at once, before any shape tests
                // run.
                isSplineCurve = true;
                return true;
            }

            // A NURBS edge only raises the spline flag. The shape tests below still decide the
            // result.
            if (info.Solid.Edges.Cast<Edge>().Any(edge => edge.AsCurve() is NurbSpline))
            {
                isSplineCurve = true;
            }

            // Arch and cone slabs are recognised shapes, so they set geoType and return false. The
            // arch test runs first and wins if both would match.
            if (IsArchSlab(elem, info))
            {
                geoType = SlabGeoType.eArcSlab;
                return false;
            }

            if (IsConeSlab(elem, info))
            {
                geoType = SlabGeoType.eConeSlab;
                return false;
            }

            // An oblique slab gets geoType eObliqueSlab but still returns true, because
            // IsEqualThick reports false in that case.
            bool isOblique = false;
            bool equalThick = GFaceConverterHelper.IsEqualThick(elem, info, ref isOblique);
            if (isOblique)
            {
                geoType = SlabGeoType.eObliqueSlab;
            }

            // In every remaining case the slab is irregular exactly when its top and bottom areas
            // differ.
            return !equalThick;
        }

        public static Element FindParent(GDrawObject decorateObj)
        {
            // Without a break, the last RevitData whose UniqueID matches the object's DocId wins.
            RevitData rvtData = null;
            foreach (var rvt in RevitModel.Current().RevitDataCollection)
            {
                if (rvt.UniqueID == decorateObj.Origin.DocId)
                {
                    rvtData = rvt;
                }
            }

            // When no document matches, the first loaded RevitData is used.
            if (rvtData == null)
            {
                rvtData = RevitModel.Current().RevitDataCollection[0];
            }

            Element element = decorateObj.Origin.RvtEle;
            if (element == null)
            {
                return null;
            }

            // ElementComparer decides element equality, so the same slab found twice is kept once.
            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);

            try
            {
                // 1. 在查找范围内根据板边缘位置匹配；
                string[] filterCategoryName = {"有梁板", "无梁板", "平板", "拱板", "悬挑板", "空调板"};
                // Candidates are limited to elements whose GLD type is one of the listed slab
                // categories.
                var selectElement = rvtData.FilterElementByGLDType_All(filterCategoryName);
                List<Element> bimSelectElement = new List<Element>(selectElement);

                // The null view gives the model bounding box. Without one, no search is possible.
                var boundingBoxXyz = element.get_BoundingBox(null);
                if (boundingBoxXyz == null)
                {
                    return null;
                }

                //小范围的过滤器
                var outline = new Outline(boundingBoxXyz.Min, boundingBoxXyz.Max);
                // Two BoundingBoxIsInsideFilter tolerances: 0.05 is tried first, and the looser
                // 0.1 only when the first pass finds nothing.
                BoundingBoxIsInsideFilter samillRange = new BoundingBoxIsInsideFilter(outline, 0.05);
                //大范围的过滤器
                BoundingBoxIsInsideFilter boundingBoxIsInsideFilter = new BoundingBoxIsInsideFilter(outline, 0.1);
                List<ElementId> elementIds = bimSelectElement.Select(element1 => element1.Id).ToList();
                if (elementIds.Count > 0)
                {
                    // The collector is restricted to the candidate ids, so only slabs of the
                    // listed types are tested against the outline.
                    FilteredElementCollector collector = new FilteredElementCollector(rvtData.Document, elementIds).WherePasses(samillRange);
                    if (collector.Any())
                    {
                        elements.UnionWith(collector.ToElements());
                    }
                }

                // 2. 选择在大范围框中的板；
                if (elements.Count == 0)
                {
                    // Second pass, reached only when the tight filter returned nothing.
                    FilteredElementCollector elementCollector = new FilteredElementCollector(rvtData.Document, elementIds).WherePasses(boundingBoxIsInsideFilter);
                    if (elementCollector.Any())
                    {
                        elements.UnionWith(elementCollector.ToElements());
                    }
                }

                // Only slabs also in rvtData.SelectElement are kept.
                elements.IntersectWith(rvtData.SelectElement);

                if (elements.Count > 0)
                {
                    // HashSet order is not defined, so when several slabs qualify the returned one
                    // is arbitrary among them.
                    return elements.First();
                }
            }
            catch (Exception)
            {
                /* ignored */
            }

            return null;
        }
    }
}
