/*
 * Extracts and analyses Revit element geometry for later placement work. The GetSolidsAndMeshs
 * overloads and GetGeometryElement share one pattern: they request fine-detail geometry, include
 * non-visible objects only for openings, and for family instances swap in the original geometry
 * placed by the instance's total transform. CollectSolidAndMesh then walks that geometry
 * recursively and appends to lists the caller supplies. The face helpers pick the highest or
 * lowest edge of a planar face, find faces of split solids that lie in the plane of reference
 * faces, and reduce each such face to its outer boundary by signed polygon area. The remaining
 * static helpers are independent point, line, arc and ellipse tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// 获取Element几何图形里的实体部分和网格信息
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="solids"></param>
        /// <param name="meshs"></param>
        /// <param name="bSymbolGeometry">获取族类型的原始尺寸,True，false会将族尺寸转换到EI坐标。</param>
        public static void GetSolidsAndMeshs(Element elem, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            var ops = new Options();
            ops.DetailLevel = ViewDetailLevel.Fine;
            // Non-visible geometry is requested only when the element is an Opening; every other
            // element gets visible geometry only.
            bool includeNonVisibleObjects = elem is Opening ? true : false;
            ops.IncludeNonVisibleObjects = includeNonVisibleObjects;
            var ge = elem.get_Geometry(ops);
            // For a family instance the get_Geometry result is discarded and replaced by
            // GetOriginalGeometry, which returns the family geometry before joins and cuts, in
            // family coordinates; GetTotalTransform then moves it into model coordinates.
            if (elem is FamilyInstance)
            {
                var fc = elem as FamilyInstance;
                ge = fc.GetOriginalGeometry(ops);
                ge= ge.GetTransformed(fc.GetTotalTransform());
            }
            // The lists are only appended to, never cleared, so calling this repeatedly with the
            // same lists accumulates geometry from several elements.
            if (ge != null)
                CollectSolidAndMesh(ge, ref solids, ref meshs, bSymbolGeometry);
        }

        public static XYZ GetInsertPtbyBox(Element elem)
        {
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GetSolidsAndMeshs(elem, ref solids, ref meshs);
            // The element's own bounding box is the fallback when no solid with faces and positive
            // volume was found.
            var box = elem.get_BoundingBox(null);
            if (solids.Count != 0)
                box = solids[0].GetBoundingBox();
            // A solid's bounding box keeps its corners in its own frame, so both corners go
            // through box.Transform before they are averaged. For example, corners (0,0,0) and
            // (2,4,6) under an identity transform give the centre (1,2,3).
            return MidPt(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max));
        }

        public static GeometryElement GetGeometryElement(Element elem, Transform tr = null)
        {
            // A null transform becomes the identity, so the result is the placed geometry
            // unchanged.
            if (tr == null)
                tr = Transform.Identity;
            var ops = new Options();
            ops.DetailLevel = ViewDetailLevel.Fine;
            bool includeNonVisibleObjects = elem is Opening ? true : false;
            ops.IncludeNonVisibleObjects = includeNonVisibleObjects;
            var ge = elem.get_Geometry(ops);
            if (elem is FamilyInstance)
            {
                var fc = elem as FamilyInstance;
                ge = fc.GetOriginalGeometry(ops);
                ge = ge.GetTransformed(fc.GetTotalTransform());
            }
            // For a family instance the caller's transform is applied on top of the total
            // transform, after the instance is placed in the model.
            return ge.GetTransformed(tr);
        }

        /// <summary>
        /// 获取Element几何图形里的实体部分和网格信息
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="solids"></param>
        /// <param name="meshs"></param>
        /// <param name="bSymbolGeometry">获取族类型的原始尺寸,True，false会将族尺寸转换到EI坐标。</param>
        public static void GetSolidsAndMeshs(Element elem, Transform transform, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            var ops = new Options();
            ops.DetailLevel = ViewDetailLevel.Fine;
            bool includeNonVisibleObjects = elem is Opening ? true : false;
            ops.IncludeNonVisibleObjects = includeNonVisibleObjects;
            var ge = elem.get_Geometry(ops);
            if (elem is FamilyInstance)
            {
                var fc = elem as FamilyInstance;
                ge = fc.GetOriginalGeometry(ops);
                ge = ge.GetTransformed(fc.GetTotalTransform());
            }
            // The caller's transform is applied after the family instance placement, so solids and
            // meshes come back in the caller's frame rather than in model coordinates.
            if (ge != null)
                ge = ge.GetTransformed(transform);
            if (ge != null)
                CollectSolidAndMesh(ge, ref solids, ref meshs, bSymbolGeometry);
        }

        public static bool PtOnLeft(XYZ st, XYZ end, XYZ pt)
        {
            // This is the Z component of the 2D cross product of (end - st) and (pt - st), so it
            // ignores Z coordinates. For st (0,0), end (1,0) and pt (0,1), d = 1*1 - 0*0 = 1 > 0,
            // so the point is on the left. Collinear points give 0 and return false.
            double d = (end.X - st.X) * (pt.Y - st.Y) - (end.Y - st.Y) * (pt.X - st.X);
            if (d > 0)  //位于边1 左侧
            {
                return true;
            }
            return false;
        }

        public static bool ptOnLeft(Curve left, Curve right)
        {
            // The midpoint of the left curve, taken at normalized parameter 0.5, is projected onto
            // the right curve.
            var midPt = left.Evaluate(0.5, true);
            var insectResult = right.Project(midPt);
            var insectPt = insectResult.XYZPoint;
            // Project returns a raw parameter, so it is converted to a normalized one here because
            // ComputeDerivatives is then called with normalized = true.
            double params1 = right.ComputeNormalizedParameter(insectResult.Parameter);
            var der = right.ComputeDerivatives(params1, true);
            // A second point one derivative step along the right curve's tangent fixes the
            // direction of travel, so the left/right test follows the right curve's own
            // orientation at the projected point.
            var rightPt2 = (insectResult.XYZPoint + der.BasisX * 1);
            return PtOnLeft(insectPt, rightPt2, midPt);
        }

        /// <summary>
        /// 夹角10度。
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool IsDirectionSame(Curve left, Curve right)
        {
            //需要判断是Arc,还是Line。
            if (left.GetType() != right.GetType()) { return false; }
            // Only Line and Arc pairs of the same runtime type can return true; any other curve
            // type falls through to false.
            if (left is Line)
            {
                var line1 = left as Line;
                var line2 = right as Line;
                // IsAlmostEqualTo compares the unit directions within tolerance, so two
                // antiparallel lines are not treated as the same direction.
                if (line1.Direction.IsAlmostEqualTo(line2.Direction)) { return true; }
            }
            else if (left is Arc)
            {
                var arc1 = left as Arc;
                var arc2 = right as Arc;
                var midPt = arc1.Evaluate(0.5, true);
                var insectResult = arc2.Project(midPt);
                // The raw projection parameter on arc2 is normalized before it is used for
                // derivatives at the matching point.
                double params1 = right.ComputeNormalizedParameter(insectResult.Parameter);
                var der2 = arc2.ComputeDerivatives(params1, true);
                var der1 = arc1.ComputeDerivatives(0.5, true);
                // Math.PI / 18 is 10 degrees. The tangent at arc1's midpoint is compared with
                // arc2's tangent at the projected point, so arcs turning opposite ways give an
                // angle near 180 degrees and return false.
                if (der2.BasisX.AngleTo(der1.BasisX) < Math.PI / 18) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 添加网格,支持符号的几何图形获取
        /// </summary>
        /// <param name="ge"></param>
        /// <param name="solids"></param>
        /// <param name="meshs"></param>
        /// <param name="bSymbolGeometry"></param>
        public static void CollectSolidAndMesh(GeometryElement ge, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            foreach (GeometryObject geomObj in ge)
            {
                if (geomObj == null) { continue; }
                if (geomObj is Solid)
                {
                    var solid = geomObj as Solid;
                    // Solids with no faces or zero volume are skipped, so only solids with faces
                    // and positive volume reach the list.
                    if (solid.Faces.Size > 0 && solid.Volume > 0)
                    {
                        solids.Add(solid);
                    }
                }
                else if (geomObj is Mesh)
                {
                    // Meshes are added without any filtering.
                    var msh = geomObj as Mesh;
                    meshs.Add(msh);
                }
                else if (geomObj is GeometryInstance)//嵌套族比包含此类型
                {
                    GeometryInstance instance = geomObj as GeometryInstance;

                    GeometryElement ni;
                    // GetSymbolGeometry is given the instance's own Transform, so both branches
                    // return geometry placed by that transform, and recursion handles nested
                    // instances at any depth. Geometry objects that are neither solids, meshes nor
                    // instances, such as curves, are ignored.
                    if (bSymbolGeometry)
                    {
                        //To retrieves geometry of type GeometryElement that contains the geometric representation of a particular symbol referred to by an instance.
                        ni = instance.GetSymbolGeometry(instance.Transform);
                    }
                    else
                    {
                        ni = instance.GetInstanceGeometry();
                    }
                    if (ni != null)
                        CollectSolidAndMesh(ni, ref solids, ref meshs, bSymbolGeometry);
                }
            }
        }

        /// <summary>
        /// 分割风管复合体
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static IList<Solid> GetElemSolids(Element elem)
        {
            // Default Options are used here, so the detail level is not forced to Fine and
            // non-visible objects are not requested, unlike GetSolidsAndMeshs.
            var options = new Options();
            GeometryElement geomElement = null;
            if (elem is FamilyInstance)
            {
                geomElement = ((FamilyInstance)elem).GetOriginalGeometry(options);
                geomElement = geomElement.GetTransformed(((FamilyInstance)elem).GetTotalTransform());
            }
            else
            {
                geomElement = elem.get_Geometry(options);
            }
            IList<Solid> solidList = new List<Solid>();
            IList<Mesh> meshList = new List<Mesh>();
            IList<GeometryElement> seenElements = new List<GeometryElement>();
            // Collection is delegated to CollectSolidMeshGeometry with a list of geometry elements
            // already seen and two flags; its result lists are filled in place.
            CollectSolidMeshGeometry(geomElement, solidList, meshList, seenElements, false,true);
            // Any mesh in the result is treated as a failure and thrown as an exception, so
            // callers get either solids only or an exception.
            if (meshList.Count != 0)
            {
                throw new Exception("网格解析失败!");
            }
            return solidList;
        }

        /// <summary>
        /// 获取平面面上表面的中点,用于插入弯头
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static XYZ GetTopEdgeCenter(PlanarFace face)
        {
            XYZ centerPt = null;
            var edges = new CurveArray();//轮廓依次首尾相接。
            GetFaceCurves(face, ref edges);
            // Each edge is scored by the midpoint of its two end points, which is the chord
            // midpoint, not the point halfway along an arc. The strict comparison keeps the first
            // edge found when two edges tie on height, and a face with no edges gives null.
            foreach (Curve c in edges)
            {
                var pt = MidPoint(c.GetEndPoint(0), c.GetEndPoint(1));
                if(centerPt == null) { centerPt = pt; }
                else if(pt.Z > centerPt.Z) { centerPt = pt;}
            }
            return centerPt;
        }

        /// <summary>
        /// 获取平面面下表面的中点,用于插入弯头
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static XYZ GetBottomEdgeCenter(PlanarFace face)
        {
            XYZ centerPt = null;
            var edges = new CurveArray();//轮廓依次首尾相接。
            GetFaceCurves(face, ref edges);
            // This mirrors GetTopEdgeCenter but keeps the chord midpoint with the smallest Z, and
            // ties again keep the first edge.
            foreach (Curve c in edges)
            {
                var pt = MidPoint(c.GetEndPoint(0), c.GetEndPoint(1));
                if (centerPt == null) { centerPt = pt; }
                else if (pt.Z < centerPt.Z) { centerPt = pt; }
            }
            return centerPt;
        }

        public static Curve GetTopCurve(PlanarFace face)
        {
            XYZ centerPt = null; Curve resultCurve = null;
            var edges = new CurveArray();//轮廓依次首尾相接。
            GetFaceCurves(face, ref edges);
            // The same highest-midpoint selection as GetTopEdgeCenter, but it returns the winning
            // curve itself; null comes back when there are no edges.
            foreach (Curve c in edges)
            {
                var pt = MidPoint(c.GetEndPoint(0), c.GetEndPoint(1));
                if (centerPt == null) { centerPt = pt;  resultCurve = c;}
                else if (pt.Z > centerPt.Z) { centerPt = pt; resultCurve = c; }
            }
            return resultCurve;
        }

        public static Curve GetBottomCurve(PlanarFace face)
        {
            XYZ centerPt = null; Curve resultCurve = null;
            var edges = new CurveArray();//轮廓依次首尾相接。
            GetFaceCurves(face, ref edges);
            // The lowest-midpoint selection as in GetBottomEdgeCenter, returning the curve instead
            // of the point.
            foreach (Curve c in edges)
            {
                var pt = MidPoint(c.GetEndPoint(0), c.GetEndPoint(1));
                if (centerPt == null) { centerPt = pt; resultCurve = c; }
                else if (pt.Z < centerPt.Z) { centerPt = pt; resultCurve = c; }
            }
            return resultCurve;
        }

        public static XYZ MidPoint(XYZ pt1, XYZ pt2)
        {
            // A plain componentwise average; MidPt below computes its averages through
            // MathUtil.Average instead.
            return new XYZ(((pt1.X + pt2.X) / 2), ((pt1.Y + pt2.Y) / 2), ((pt1.Z + pt2.Z) / 2));
        }
        public static XYZ MidPt(XYZ pt1, XYZ pt2)
        {
            return new XYZ(MathUtil.Average(pt1.X , pt2.X), MathUtil.Average(pt1.Y, pt2.Y), MathUtil.Average(pt1.Z, pt2.Z));
        }
        public static UV MidPt(UV pt1, UV pt2)
        {
            return new UV(MathUtil.Average(pt1.U, pt2.U), MathUtil.Average(pt1.V, pt2.V));
        }
        public static void GetWallFourVertexLevel(Wall wall, out double dStButtomElev, out double dStTopElev, out double dEndButtomElev, out double dEndTopElev)
        {
            dStButtomElev = 0.0;
            dStTopElev = 0.0;
            dEndButtomElev = 0.0;
            dEndTopElev = 0.0;
            // The location curve is read but plays no part in the results; every elevation comes
            // from the wall's bounding box.
            var line = (wall.Location as LocationCurve).Curve;
            BoundingBoxXYZ boundingBox = wall.get_BoundingBox(null);
            //先获取BoundingBoxXYZ的Max和Min成员变量的XYZ点。  
            XYZ boundingBoxMin = boundingBox.Min;
            XYZ boundingBoxMax = boundingBox.Max;
            // Bounding box Z values are multiplied by MathUtil.LinearScale and divided by 1000.
            // Because the start and end values use the same box corners, dStButtomElev always
            // equals dEndButtomElev and dStTopElev always equals dEndTopElev.
            dStButtomElev = (boundingBoxMin.Z * MathUtil.LinearScale) / 1000;
            dStTopElev = (boundingBoxMax.Z * MathUtil.LinearScale) / 1000;
            dEndButtomElev = (boundingBoxMin.Z * MathUtil.LinearScale) / 1000;
            dEndTopElev = (boundingBoxMax.Z * MathUtil.LinearScale) / 1000;
        }

        public static double GetLengthByDirection(Element element, XYZ dir)
        {
            var bbx = element.get_BoundingBox(null);
            if (bbx==null) 
            {
                return 0;
            }
            var pt1 = bbx.Min;
            var pt2 = bbx.Max;
            // The unbound line passes through the origin along dir, and only the distance between
            // the two projected points matters.
            var l1 = Line.CreateUnbound(XYZ.Zero, dir);
            var pt1Proj = l1.Project(pt1);
            var pt2Proj = l1.Project(pt2);
            var startPt = pt1Proj.XYZPoint;
            var endPt = pt2Proj.XYZPoint;
            // The result is the length of the box diagonal (Max - Min) projected onto dir, not the
            // element's extent along an arbitrary direction. For Min (0,0,0), Max (2,3,0) and dir
            // X it gives 2; for dir (1,1,0) it gives 5/√2 ≈ 3.54.
            return startPt.DistanceTo(endPt);
        }

        public static Dictionary<List<Curve>, PlanarFace> GetOutLoop(List<Solid> solids, List<PlanarFace> oReferenceFace)
        {
            Dictionary<List<Curve>, PlanarFace> oAllCurveLoop = new Dictionary<List<Curve>, PlanarFace>();
            // The reference faces are matched first, and an empty match skips the loop extraction
            // and returns an empty dictionary.
            var faces = GetOverlapFaces(solids, oReferenceFace);
            if (faces.Count > 0)
            {
                oAllCurveLoop = GetOutLoop(faces);
            }

            return oAllCurveLoop;
        }

        public static List<PlanarFace> GetOverlapFaces(Solid oSolid, List<PlanarFace> oReferenceFace)
        {
            List<PlanarFace> FinalFaces = new List<PlanarFace>();
            // SplitVolumes separates a solid made of disjoint volumes into single-volume solids,
            // so faces are examined per volume.
            var solids = SolidUtils.SplitVolumes(oSolid);
            foreach (var solid in solids)
            {
                var faces = solid.Faces;
                for (int i = 0; i < faces.Size; i++)
                {
                    var face = faces[i];//非平面,是平面面,重叠面不记录
                    PlanarFace pSrcFace = face as PlanarFace;

                    if (pSrcFace != null)
                    {
                        foreach (var dest in oReferenceFace)
                        {
                            // The break adds a face at most once even when it matches several
                            // reference faces. Non-planar faces are never compared.
                            if (IsTwoPlanceFaceOverlap(pSrcFace, dest))
                            {
                                FinalFaces.Add(pSrcFace);
                                break;
                            }
                        }
                    }
                }
            }
            return FinalFaces;
        }

        /// <summary>
        /// 仅筛查完全重合的面
        /// </summary>
        /// <param name="oSourceFace"></param>
        /// <param name="oDestFace"></param>
        /// <returns></returns>
        static bool IsTwoPlanceFaceOverlap(PlanarFace oSourceFace, PlanarFace oDestFace)
        {
            try
            {
                XYZ SourceNormal = oSourceFace.GetPlanceFaceNormal().Normalize();
                XYZ DestNormal = oDestFace.GetPlanceFaceNormal().Normalize();
                // Normals that are equal or exactly opposite both pass, so a face and its
                // mirror-facing twin count as parallel.
                if (!SourceNormal.IsAlmostEqualTo(DestNormal) && !SourceNormal.IsAlmostEqualTo(DestNormal.Negate()))//法线不一样
                {
                    return false;
                }
                // Only one sample point from the source face is tested: the start of the first
                // edge in its first loop.
                var srcPt = oSourceFace.EdgeLoops.get_Item(0)[0].AsCurve().GetEndPoint(0);
                EdgeArray destArray = oDestFace.EdgeLoops.get_Item(0);
                // Three points of the destination face's first loop define its plane: both ends of
                // the first edge, plus the end of the second edge that it does not share with the
                // first.
                Curve srcCurve1 = destArray.get_Item(0).AsCurve();
                Curve srcCurve2 = destArray.get_Item(1).AsCurve();

                XYZ SrcFacePt1 = srcCurve1.GetEndPoint(0);
                XYZ SrcFacePt2 = srcCurve1.GetEndPoint(1);

                XYZ SrcFacePt3 = srcCurve2.GetEndPoint(1);
                if (!srcCurve2.GetEndPoint(0).IsAlmostEqualTo(SrcFacePt1) && 
                    !srcCurve2.GetEndPoint(0).IsAlmostEqualTo(SrcFacePt2))
                {
                    SrcFacePt3 = srcCurve2.GetEndPoint(0);
                }
                GPlanFace plane = new GPlanFace(SrcFacePt1, SrcFacePt2, SrcFacePt3);
                double dis = plane.getDis(srcPt);
                // The face counts as overlapping when the value getDis returns for the sample
                // point is within 0.00001 of zero, which means the source point lies on the
                // destination plane; the extents of the two faces are not compared.
                if (MathUtil.IsAlmostEqual(dis, 0, 0.00001))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                var exxx = ex.Message;
                return false;
            }   
        }

        public static List<PlanarFace> GetOverlapFaces(List<Solid> solids, List<PlanarFace> oReferenceFace)
        {
            List<PlanarFace> FinalFaces = new List<PlanarFace>();
            foreach (var solid in solids)
            {
                var faces = GetOverlapFaces(solid, oReferenceFace);
                // The results from all solids are concatenated in input order.
                FinalFaces.AddRange(faces);
            }
            return FinalFaces;
        }

        public static List<Curve> GetOutLoop(PlanarFace oFace)
        {
            List<Curve> curves = new List<Curve>();
            if (oFace == null) { return curves; }

            EdgeArrayArray edgeLoop = oFace.EdgeLoops;
            var normal = oFace.GetPlanceFaceNormal();
            EdgeArray maxEdge = null;
            // Starting from double.MinValue lets the first loop always win the first comparison,
            // even when every loop has a negative area.
            double maxArea = double.MinValue;

            for (int i = 0; i < edgeLoop.Size; i++)
            {
                EdgeArray edgeArray = edgeLoop.get_Item(i);

                // Loops are ranked by signed area relative to the face normal, so a loop that runs
                // counterclockwise about the normal, which gives a positive area, beats loops
                // running the other way.
                double area = CalPolygonArea(normal, edgeArray);

                if (area > maxArea)
                {
                    maxArea = area;
                    maxEdge = edgeArray;
                }
            }

            if (maxEdge == null)
            {
                return curves;
            }

            for (int i = 0; i < maxEdge.Size; i++)
            {
                Edge e = maxEdge.get_Item(i);
                Curve c = e.AsCurve();
                // Edges whose AsCurve returns null are skipped rather than added.
                if (c != null)
                    curves.Add(c);
            }
            // When AsLoop returns false the list is emptied, so callers see a count of zero
            // instead of a broken loop.
            if (!AsLoop(ref curves))
                curves.Clear();
            return curves;
        }

        /// <summary>
        /// 根据法向量判定为同一平面
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="pts"></param>
        /// <returns></returns>
        public static double CalPolygonArea(XYZ normal, List<XYZ> pts)
        {
            // The area is summed as a fan of triangles from pts[0], with each triangle's cross
            // product projected on the normal. For the square (0,0),(1,0),(1,1),(0,1) with normal
            // +Z the two triangles give 1 and 1, so the area is 0.5 * 2 = 1. Fewer than three
            // points give 0, and an empty list throws on pts[0].
            var Vs = pts[0];
            double area = 0;
            for (int i = 1; i <= pts.Count() - 2; i++)
            {
                // Since i stops at Count - 2, i + 1 never reaches Count, so the modulo never wraps
                // around.
                XYZ rhs = pts[(i + 1) % pts.Count()].Subtract(pts[i]);
                XYZ lhs = Vs.Subtract(pts[i]);
                // (p[i+1] - p[i]) × (p0 - p[i]) equals (p[i] - p0) × (p[i+1] - p0), the usual
                // doubled triangle area, which is positive for counterclockwise order about the
                // normal.
                area += normal.DotProduct(rhs.CrossProduct(lhs));
            }
            area *= 0.5;
            return area;
        }

        /// <summary>
        /// 外环方向逆时针,面积为正
        /// </summary>
        /// <param name="normal"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static double CalPolygonArea(XYZ normal, EdgeArray loop)
        {
            List<XYZ> pts = new List<XYZ>();
            for (int i = 0; i < loop.Size; i++)
            {
                Edge e = loop.get_Item(i);
                Curve c = e.AsCurve();
                // Only each edge's start point is used, so curved edges count as straight chords
                // in the area.
                var pt = c.GetEndPoint(0);
                pts.Add(pt);
            }
            return CalPolygonArea(normal, pts); ;
        }

        public static Dictionary<List<Curve>, PlanarFace> GetOutLoop(List<PlanarFace> oAllFace)
        {
            Dictionary<List<Curve>, PlanarFace> oAllCurveLoop = new Dictionary<List<Curve>, PlanarFace>();
            foreach (PlanarFace FaceItem in oAllFace)
            {
                var curveLoop = GetOutLoop(FaceItem);
                // Loops with fewer than three curves are dropped, which also drops faces whose
                // loop was cleared. The keys are new list objects, so two faces can never collide
                // on a key.
                if (curveLoop.Count > 2)
                {
                    oAllCurveLoop.Add(curveLoop, FaceItem);
                }
            }
            return oAllCurveLoop;
        }

        /// <summary>
        /// 找到投影点。没有圆弧
        /// </summary>
        /// <param name="source"></param>
        /// <param name="line"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public static bool CalProjectPoint(XYZ source, Line line, ref XYZ destination)
        {
            if (!line.IsBound)
            {
                return false;
            }
            // Projecting onto an unbound copy gives the perpendicular foot even beyond the segment
            // ends; the bound line's IsInside then reports whether that foot lies within the
            // segment. An unbound input returns false and leaves destination unchanged.
            Line lineTemp = Line.CreateUnbound(line.Origin, line.Direction);

            IntersectionResult insResult = lineTemp.Project(source);
            destination = insResult.XYZPoint;
            return line.IsInside(insResult.Parameter);
        }

        /// <summary>
        /// 计算线外一点到线端点的最小距离
        /// </summary>
        /// <param name="source"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double CalMinDistance2End(XYZ source, Line line)
        {
            if (!line.IsBound)
            {
                // An unbound line has no endpoints, and 0 is returned for it.
                return 0;
            }
            var ptStart = line.GetEndPoint(0);
            var ptEnd = line.GetEndPoint(1);
            return Math.Min(ptStart.DistanceTo(source), ptEnd.DistanceTo(source));
        }

        /// <summary>
        /// 沿远离点方向整体延长相应的距离
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="dis"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line ExtendLine(XYZ direction, double dis, Line line, ref XYZ exPt)
        {
            if (!line.IsBound)
            {
                return null;
            }
            try
            {
                XYZ ptStart = line.GetEndPoint(0);
                XYZ ptEnd = line.GetEndPoint(1);
                // The direction argument is used as a point. When it coincides with an endpoint,
                // the line is returned unchanged and exPt is that endpoint.
                if (ptStart.IsAlmostEqualTo(direction))
                {
                    exPt = ptStart;
                    return line;
                }
                
                if (ptEnd.IsAlmostEqualTo(direction))
                {
                    exPt = ptEnd;
                    return line;
                }
                // The endpoint nearer the point is replaced by a point dis away from it toward the
                // given point. For the line (0,0)-(10,0), the point (12,0) and dis 5, the end is
                // nearer, so the result is (0,0)-(15,0) and exPt is (15,0).
                if (ptStart.DistanceTo(direction) < ptEnd.DistanceTo(direction))
                {
                    XYZ newEndPt = ptStart + (direction - ptStart).Normalize() * dis;
                    exPt = newEndPt;
                    return Line.CreateBound(ptEnd, newEndPt);
                }
                else
                {
                    XYZ newStPt = ptEnd + (direction - ptEnd).Normalize() * dis; 
                    exPt = newStPt;
                    return Line.CreateBound(ptStart, newStPt);
                }
            }
            catch
            {
                // Any failure, such as Line.CreateBound rejecting a too-short result, returns the
                // original line and leaves exPt as it was.
                return line;
            }
        }

        /// <summary>
        /// 判断空间圆弧左旋右旋。每一个点依次映射到，从右往左的平面上。
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static int GetArcType(Arc arc)
        {
            if (!arc.IsBound)
            { return (int)ArcType.PointArc; }
            int arcType = -1;
            var st = arc.GetEndPoint(0);
            var end = arc.GetEndPoint(1);
            var stParas = arc.GetEndParameter(0);
            var endParas = arc.GetEndParameter(1);
            var ptList = arc.Tessellate();
            // A tessellation of fewer than two points returns -1, which is not one of the ArcType
            // values.
            if (ptList.Count < 2) { return arcType; }// 还原错误
            XYZ tPar = ptList[ptList.Count / 2];
            // This is the Z of the 2D cross product (mid - st) × (end - mid), where mid is the
            // middle tessellation point; a positive value means the arc turns counterclockwise in
            // plan. For st (1,0), mid (0,1) and end (-1,0) the value is 2.
            Double Cross = (tPar.X - st.X) * (end.Y - tPar.Y) - (tPar.Y - st.Y) * (end.X - tPar.X);
            // An arc longer than half its circle (π·r) takes the RightBackUp and LeftFrontDown
            // branch. The semicircle above has length exactly π·r, so it falls to the else branch
            // and returns RightUp.
            if (arc.Length > Math.PI * arc.Radius)//左右上下哪个大
            {
                if (Cross > 0)
                {
                    arcType = (int)ArcType.RightBackUp;
                }
                else
                {
                    arcType = (int)ArcType.LeftFrontDown;
                }
            }
            else
            {
                if (Cross > 0)
                {
                    arcType = (int)ArcType.RightUp;
                }
                else
                {
                    arcType = (int)ArcType.LeftDown;
                }
            }
            return arcType;
        }

        /// <summary>
        /// 判断空间圆弧左旋右旋。每一个点依次映射到，从右往左的平面上。
        /// </summary>
        /// <param name="pSrc"></param>
        /// <returns></returns>
        public static int GetEllipseType(Ellipse pSrc)
        {
            // Unlike GetArcType, this method has no check for an unbound curve before the end
            // points are read.
            int arcType = -1;
            var st = pSrc.GetEndPoint(0);
            var end = pSrc.GetEndPoint(1);
            var stParas = pSrc.GetEndParameter(0);
            var endParas = pSrc.GetEndParameter(1);
            var ptList = pSrc.Tessellate();
            if (ptList.Count < 2) { return arcType; }// 还原错误
            XYZ tPar = ptList[ptList.Count / 2];
            Double Cross = (tPar.X - st.X) * (end.Y - tPar.Y) - (tPar.Y - st.Y) * (end.X - tPar.X);
            // The half-length threshold uses RadiusX only, so it equals half the perimeter only
            // when the ellipse is a circle.
            if (pSrc.Length > Math.PI * pSrc.RadiusX)//左右上下哪个大
            {
                if (Cross > 0)
                {
                    arcType = (int)ArcType.RightBackUp;
                }
                else
                {
                    arcType = (int)ArcType.LeftFrontDown;
                }
            }
            else
            {
                if (Cross > 0)
                {
                    arcType = (int)ArcType.RightUp;
                }
                else
                {
                    arcType = (int)ArcType.LeftDown;
                }
            }
            return arcType;
        }

        /// <summary>
        /// 判断两弧是否发生连接
        /// </summary>
        /// <param name="curve1"></param>
        /// <param name="curve2"></param>
        /// <returns></returns>
        public static bool IsConnect(Curve curve1, Curve curve2)
        {
            XYZ pTemp1 = curve1.GetEndPoint(0);
            XYZ pTemp2 = curve1.GetEndPoint(1);
            XYZ pTemp3 = curve2.GetEndPoint(0);
            XYZ pTemp4 = curve2.GetEndPoint(1);
            // The curves count as connected when any endpoint of one matches any endpoint of the
            // other within the IsAlmostEqualTo tolerance; the order of the endpoints does not
            // matter.
            if (pTemp1.IsAlmostEqualTo(pTemp3) || pTemp1.IsAlmostEqualTo(pTemp4) || pTemp2.IsAlmostEqualTo(pTemp3) || pTemp2.IsAlmostEqualTo(pTemp4))
            {
                return true;
            }
            return false;
        }

        public static double Distance2D(double  X1, double Y1, double X2, double Y2) 

        { 
            // This is the planar Euclidean distance; for (0,0) and (3,4) it gives 5.
            return Math.Sqrt((X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2)); 

        } 

    }  
}
