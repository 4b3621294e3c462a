/*
 * Static helpers that extract and query Revit element geometry; they share no state. The
 * extraction path builds Fine-detail Options (with non-visible objects for Opening elements),
 * swaps in the placed original geometry for family instances, and hands the result to
 * CollectSolidAndMesh. That method recursively appends non-empty solids and meshes into
 * caller-owned lists. The face path goes from GetOutLoop to GetOverlapFaces, keeping planar faces
 * coplanar with reference faces, and then keeps each face's edge loop with the largest signed
 * area. The remaining methods do 2D side tests, arc orientation classes, midpoints, bounding boxes
 * and distances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;

namespace RevitGeometryUtil
{
    /// <summary>
    /// Revit几何操作工具类
    /// </summary>
    public partial class GeometryUtil
    {
        /// <summary>
        /// 获取基于Box包围盒的插入点
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static XYZ GetInsertPtbyBox(Element elem)
        {
            // Only the solids are used below; the mesh list exists because GetSolidsAndMeshs needs
            // both lists.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GetSolidsAndMeshs(elem,ref solids, ref meshs);
            // The element's model box is the fallback, used when no solid was collected.
            var box = elem.get_BoundingBox(null);
            // Only the first collected solid counts, even for multi-solid elements. Its box has
            // its own Transform, so Min and Max must be mapped through it. For example, Min
            // (0,0,0) and Max (2,4,6) under the identity give (1,2,3).
            if (solids.Count != 0) box = solids[0].GetBoundingBox();
            return MidPt(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max));
        }

        //***********************************************************
        //Function:      GetGeometryElement
        //Description:   获取Revit图元几何
        //Return:        Revit图元几何的array
        //***********************************************************
        public static GeometryElement GetGeometryElement(Element elem, Transform tr = null)
        {
            // Defaulting to the identity makes the final GetTransformed on the returned geometry a
            // plain copy in model coordinates.
            if (tr == null)
            {
                tr = Transform.Identity;
            }
            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            // Geometry that is not normally visible is requested as well for Opening elements, so
            // it appears in the returned geometry.
            if (elem is Opening)
            {
                opt.IncludeNonVisibleObjects = true;
            }
            GeometryElement geomElem = elem.get_Geometry(opt);
            // For family instances the view-level geometry is replaced. GetOriginalGeometry is in
            // family coordinates, so it must be moved by GetTotalTransform to reach model
            // placement.
            if (elem is FamilyInstance)
            {
                var inst = elem as FamilyInstance;
                geomElem = inst.GetOriginalGeometry(opt);
                geomElem = geomElem.GetTransformed(inst.GetTotalTransform());
            }
            // The caller's transform is applied last, after the instance placement.
            return geomElem.GetTransformed(tr);
        }

        /// <summary>
        /// This repeats GetGeometryElement's extraction but appends into the caller's lists without
        /// clearing them, so repeated calls accumulate results. bSymbolGeometry only affects how
        /// nested GeometryInstance objects are expanded.
        /// </summary>
        public static void GetSolidsAndMeshs(Element elem, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            if (elem is Opening)
            {
                opt.IncludeNonVisibleObjects = true;
            }
            GeometryElement geomElem = elem.get_Geometry(opt);
            if (elem is FamilyInstance)
            {
                var inst = elem as FamilyInstance;
                geomElem = inst.GetOriginalGeometry(opt);
                geomElem = geomElem.GetTransformed(inst.GetTotalTransform());
            }
            // If the element yields no geometry, the lists are left unchanged.
            if (geomElem != null) GeometryUtil.CollectSolidAndMesh(geomElem, ref solids, ref meshs, bSymbolGeometry);
        }

        /// <summary>
        /// This overload is the same extraction with an extra transform applied after instance
        /// placement and before collection.
        /// </summary>
        public static void GetSolidsAndMeshs(Element elem, Transform transform, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            if (elem is Opening)
            {
                opt.IncludeNonVisibleObjects = true;
            }
            GeometryElement geomElem = elem.get_Geometry(opt);
            if (elem is FamilyInstance)
            {
                var inst = elem as FamilyInstance;
                geomElem = inst.GetOriginalGeometry(opt);
                geomElem = geomElem.GetTransformed(inst.GetTotalTransform());
            }
            if (geomElem != null) geomElem = geomElem.GetTransformed(transform);
            if (geomElem != null) GeometryUtil.CollectSolidAndMesh(geomElem, ref solids, ref meshs, bSymbolGeometry);
        }

        /// <summary>
        /// Returns the sign of the Z component of the 2D cross product (end-st)×(pt-st); Z
        /// coordinates are ignored. For st (0,0), end (1,0) and pt (0,1) the value is 1, so the
        /// result is true. Collinear points give 0 and return false.
        /// </summary>
        public static bool PtOnLeft(XYZ st, XYZ end, XYZ pt) 
        {
            return ((end.X - st.X) * (pt.Y - st.Y) - (end.Y - st.Y) * (pt.X - st.X)) > 0;
        }

        /// <summary>
        /// Takes the midpoint of the left curve by normalized parameter 0.5 and projects it onto
        /// the right curve. It then asks whether that midpoint lies left of the right curve's
        /// tangent at the projected point.
        /// </summary>
        public static bool ptOnLeft(Curve left, Curve right) 
        {
            //先取left曲线中间点
            XYZ pt = left.Evaluate(0.5, true);
            IntersectionResult result = right.Project(pt);//获取right曲线离pt最近的交点
            XYZ res = result.XYZPoint;
            // ComputeDerivatives is called with normalized=true, so the raw projection parameter
            // must first be normalized. BasisX of the result is the tangent direction.
            double param = right.ComputeNormalizedParameter(result.Parameter);//归化参数值为[0,1]
            Autodesk.Revit.DB.Transform tran = right.ComputeDerivatives(param, true);//右曲线交点的基矢量
            // A second point one unit along the tangent gives PtOnLeft a directed line through the
            // projected point.
            XYZ normal = result.XYZPoint + tran.BasisX * 1;  //右边线的交点处沿切线方向的点
            return PtOnLeft(res, normal, pt);
        }

        /// <summary>
        /// Curves of different runtime types never match. Lines must have almost equal Direction
        /// vectors, so lines pointing in opposite directions return false. Arcs compare tangents at
        /// matching points within a 10 degree tolerance (about 0.1745 rad). Any other curve type
        /// returns false.
        /// </summary>
        public static bool IsDirectionSame(Curve left, Curve right) 
        {
            if (left.GetType() != right.GetType())
            {
                return false;
            }

            if (left is Line)
            {
                Line llefine = left as Line;
                Line lrightLine = right as Line ;
                if (llefine.Direction.IsAlmostEqualTo(lrightLine.Direction))
                {
                    return true;
                }

            }
            else if (left is Arc)
            {
                Arc larc = left as Arc;
                Arc rarc = right as Arc;
                // The left arc's midpoint is projected onto the right arc so the tangents are
                // compared at corresponding locations rather than at equal parameters.
                XYZ pt = larc.Evaluate(0.5, true);
                IntersectionResult result = rarc.Project(pt);//获取right曲线离pt最近的交点
                double param = right.ComputeNormalizedParameter(result.Parameter);//归化参数值为[0,1]
                Autodesk.Revit.DB.Transform derrarc = rarc.ComputeDerivatives(param, true);//右曲线交点的基矢量
                Autodesk.Revit.DB.Transform derlarc = larc.ComputeDerivatives(0.5, true);//左曲线中间位置的基矢量
                // AngleTo yields 0 to π, so a reversed arc gives about π and fails the test.
                double bAngle = derrarc.BasisX.AngleTo(derlarc.BasisX);
                if (bAngle < 10 * Math.PI / 180)
                {
                    return true;
                }
            }
            return false;
        }
        
        //***********************************************************
        //Function:      CollectSolidAndMesh
        //Description:   获取Revit图元几何中的实体
        //Return:        几何实体
        //***********************************************************
        public static void CollectSolidAndMesh(GeometryElement ge, ref List<Solid> solids, ref List<Mesh> meshs, bool bSymbolGeometry = false)
        {
            // Recursive walk that appends into the caller's lists. Curves, points and other
            // geometry object types are ignored.
            foreach (var geomObj in ge)
            {
                if (geomObj != null)
                {
                    if (geomObj is Solid)
                    {
                        Solid s = geomObj as Solid;
                        // Solids with no faces or with non-positive volume are dropped.
                        if (s.Faces.Size > 0 && s.Volume > 0)
                        {
                            solids.Add(s);
                        }
                    }
                    else if (geomObj is Mesh)
                    {
                        Mesh mesh = geomObj as Mesh;
                        meshs.Add(mesh);
                    }
                    else if (geomObj is GeometryInstance)
                    {
                        GeometryInstance instance = geomObj as GeometryInstance;
                        // With bSymbolGeometry the symbol geometry is taken and transformed by the
                        // instance's own Transform; otherwise GetInstanceGeometry is used. Nested
                        // instances are then expanded by recursion with the same flag.
                        var instanceGeomElem = bSymbolGeometry ? instance.GetSymbolGeometry(instance.Transform) : instance.GetInstanceGeometry();
                        if (instanceGeomElem != null)
                        {
                            CollectSolidAndMesh(instanceGeomElem, ref solids, ref meshs, bSymbolGeometry);
                        }
                    }
                }
            }
        }

        //***********************************************************
        //Function:      GetElemSolids
        //Description:   获取Revit图元几何中的实体，不包含网格几何
        //Return:        几何实体列表
        //***********************************************************
        public static IList<Solid> GetElemSolids(Element elem)
        {
            // Default Options are used here rather than Fine detail. Family instance geometry
            // comes from GetOriginalGeometry without applying the instance transform, so those
            // solids stay in family coordinates.
            Options opt = new Options();
            GeometryElement geomElem = null;
            if (elem is FamilyInstance)
            {
                geomElem = (elem as FamilyInstance).GetOriginalGeometry(opt);
            }
            else
            {
                geomElem = elem.get_Geometry(opt);
            }
            IList<Solid> eSolids = new List<Solid>();
            IList<Mesh> eMeshes = new List<Mesh>();
            IList<GeometryElement> geomElems = new List<GeometryElement>();
            CollectSolidMeshGeometry(geomElem, eSolids, eMeshes,
                geomElems, false, true);
            // Any mesh found makes the whole call throw instead of returning partial solids.
            if (eMeshes.Count != 0)
            {
                throw new Exception("网格解析失败!");
            }
            return eSolids;
        }

        //***********************************************************
        //Function:      GetTopEdgeCenter
        //Description:   获取面最上面的边中点
        //Return:        面最上面的边中点
        //***********************************************************
        public static XYZ GetTopEdgeCenter(PlanarFace face)
        {
            // GetFaceCurves fills the array. Each curve is reduced to the midpoint of its two
            // endpoints, which for an arc is the chord midpoint and not a point on the arc.
            XYZ midPt = null;
            CurveArray curves = new CurveArray();
            GetFaceCurves(face, ref curves);
            foreach (Curve cur in curves)
            {
                XYZ tmp = MidPoint(cur.GetEndPoint(0), cur.GetEndPoint(1));
                if (midPt == null)
                {
                    midPt = tmp;
                    continue;
                }
                else if (tmp.Z > midPt.Z)
                {
                    midPt = tmp;
                    continue;
                }
            }
            return midPt;
        }

        //***********************************************************
        //Function:      GetBottomEdgeCenter
        //Description:   获取面最低下的边中点
        //Return:        面最低下的边中点
        //***********************************************************        
        public static XYZ GetBottomEdgeCenter(PlanarFace face)
        {
            XYZ midPt = null;
            CurveArray curves = new CurveArray();
            GetFaceCurves(face, ref curves);
            foreach (Curve cur in curves)
            {
                XYZ tmp = MidPoint(cur.GetEndPoint(0), cur.GetEndPoint(1));
                if (midPt == null)
                {
                    midPt = tmp;
                    continue;
                }
                else if (tmp.Z < midPt.Z)
                {
                    midPt = tmp;
                    continue;
                }
            }
            return midPt;
        }

        //***********************************************************
        //Function:      GetTopCurve
        //Description:   获取面上面的曲线
        //Return:        面上面的曲线
        //***********************************************************   
        public static Curve GetTopCurve(PlanarFace face)
        {
            // The curve is chosen by the Z of its chord midpoint; the first wins on ties, and null
            // is returned when no curves exist.
            XYZ topPt = null;
            Curve topCurve = null;
            CurveArray curves = new CurveArray();
            GetFaceCurves(face, ref curves);
            foreach (Curve cur in curves)
            {
                XYZ tmp = MidPoint(cur.GetEndPoint(0), cur.GetEndPoint(1));
                if (topPt == null)
                {
                    topPt = tmp;
                    topCurve = cur;
                    continue;
                }
                else if (tmp.Z > topPt.Z)
                {
                    topPt = tmp;
                    topCurve = cur;
                    continue;
                }
            }
            return topCurve;
        }

        //***********************************************************
        //Function:      GetBottomCurve
        //Description:   获取面下面的曲线
        //Return:        面下面的曲线
        //***********************************************************           
        public static Curve GetBottomCurve(PlanarFace face)
        {
            // Mirror of GetTopCurve: the curve with the lowest chord midpoint Z wins.
            XYZ bottomPt = null;
            Curve bottomCurve = null;
            CurveArray curves = new CurveArray();
            GetFaceCurves(face, ref curves);
            foreach (Curve cur in curves)
            {
                XYZ tmp = MidPoint(cur.GetEndPoint(0), cur.GetEndPoint(1));
                if (bottomPt == null)
                {
                    bottomPt = tmp;
                    bottomCurve = cur;
                    continue;
                }
                else if (tmp.Z < bottomPt.Z)
                {
                    bottomPt = tmp;
                    bottomCurve = cur;
                    continue;
                }
            }
            return bottomCurve;
        }

        //***********************************************************
        //Function:       MidPoint
        //Description:   求两点中点
        //Return:        中点坐标
        //***********************************************************           
        public static XYZ MidPoint(XYZ pt1, XYZ pt2)
        {
            // Plain per-coordinate arithmetic mean.
            XYZ midPt = new XYZ((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2, (pt1.Z + pt2.Z) / 2);
            return midPt;
        }

        //***********************************************************
        //Function:      MidPt
        //Description:   求两点中点
        //Return:        中点坐标
        //***********************************************************           
        public static XYZ MidPt(XYZ pt1, XYZ pt2)
        {
            // Per-coordinate version built on MathUtil.Average; GetInsertPtbyBox uses it for the
            // box centre.
            return new XYZ(MathUtil.Average(pt1.X, pt2.X)
                , MathUtil.Average(pt1.Y, pt2.Y)
                , MathUtil.Average(pt1.Z, pt2.Z));
        }

        //***********************************************************
        //Function:      MidPt
        //Description:   求两点中点
        //Return:        中点坐标
        //***********************************************************           
        public static UV MidPt(UV pt1, UV pt2)
        {
            // UV counterpart of the per-coordinate MathUtil.Average version.
            return new UV(MathUtil.Average(pt1.U, pt2.U), MathUtil.Average(pt1.V, pt2.V));
        }

        //***********************************************************
        //Function:      GetWallFourVertexLevel 
        //Description:   获取墙面的四个顶点标高
        //***********************************************************    
        public static void GetWallFourVertexLevel(Wall wall,
            out double dStButtomElev, out double dStTopElev,
             out double dEndButtomElev, out double dEndTopElev)
        {
            // The outputs start at zero so they are assigned on every path.
            dStButtomElev = 0;
            dStTopElev = 0;
            dEndButtomElev = 0;
            dEndTopElev = 0;
            Curve wallCore = (wall.Location as LocationCurve).Curve;//墙的核心层曲线
            // The elevations come from the wall's model bounding box, not from its location curve.
            var bbx = wall.get_BoundingBox(null);
            // The factor 304.8 / 1000 turns internal feet into meters, since one foot is 304.8 mm;
            // a Z of 10 ft gives 3.048.
            dStButtomElev = (bbx.Min.Z) * 304.8 / 1000;
            dStTopElev = (bbx.Max.Z) * 304.8 / 1000;
            // Start and end values come from the same box, so the two bottom values are equal and
            // the two top values are equal.
            dEndButtomElev = (bbx.Min.Z) * 304.8 / 1000;
            dEndTopElev = (bbx.Max.Z) * 304.8 / 1000;
        }

        public static double GetLengthByDirection(Element element, XYZ dir)
        {
            // A missing bounding box gives 0.
            BoundingBoxXYZ bbX = element.get_BoundingBox(null);
            if (bbX == null) return 0;
            XYZ st = bbX.Min;
            XYZ end = bbX.Max;
            // The box diagonal is projected onto an unbound line through the origin along dir, so
            // the result is |(Max−Min)·dir| over the length of dir. For Min (0,0,0), Max (2,3,0)
            // and dir X the result is 2. For dir (1,1,0) it is 5/√2, about 3.54.
            Line line = Line.CreateUnbound(XYZ.Zero, dir);
            XYZ dep1 = line.Project(st).XYZPoint;
            XYZ dep2 = line.Project(end).XYZPoint;
            return dep1.DistanceTo(dep2);
        }

        /// <summary>
        /// Two stages: collect faces coplanar with any reference face, then map each face's outer
        /// loop to that face. With no matching faces the dictionary is empty.
        /// </summary>
        public static Dictionary<List<Curve>, PlanarFace> GetOutLoop(List<Solid> solids, List<PlanarFace> oReferenceFace)
        {
            Dictionary<List<Curve>, PlanarFace> oResult = new Dictionary<List<Curve>, PlanarFace>();
            //1.1获取与参考面处于一个平面里面的面
            List<PlanarFace> oAllFace = GetOverlapFaces(solids, oReferenceFace);

            if (oAllFace.Count > 0)
            {
                oResult = GetOutLoop(oAllFace);
            }
            return oResult;
        }

        public static List<PlanarFace> GetOverlapFaces(Solid oSolid, List<PlanarFace> oReferenceFace)
        {
            List<PlanarFace> oAllFace = new List<PlanarFace>();
            // SplitVolumes separates disjoint volumes, so faces from every lump are tested.
            IList<Solid> solids = SolidUtils.SplitVolumes(oSolid);
            foreach (Solid tmpSolid in solids)
            {
                FaceArray faces = tmpSolid.Faces;
                for (int j = 0; j < faces.Size; j++)
                {
                    // Non-planar faces are skipped.
                    PlanarFace pf = faces.get_Item(j) as PlanarFace;
                    if (pf != null)
                    {
                        foreach (PlanarFace oTmpFace in oReferenceFace)
                        {
                            if (IsTwoPlanceFaceOverlap(pf, oTmpFace))
                            {
                                oAllFace.Add(pf);
                                // Stopping at the first matching reference face adds each face at
                                // most once per lump.
                                break;
                            }
                        }
                    }
                }
            }
            return oAllFace;
        }

        /// <summary>
        /// Despite the name, this tests coplanarity only, not shared area. The normals must be
        /// parallel in either orientation, and then one source vertex must lie on the destination
        /// face's plane.
        /// </summary>
        private static bool IsTwoPlanceFaceOverlap(PlanarFace oSourceFace, PlanarFace oDestFace)
        {
            try
            {
                XYZ sourceNormal = oSourceFace.GetPlanceFaceNormal().Normalize();
                XYZ DestNormal = oDestFace.GetPlanceFaceNormal().Normalize();
                //判断是否平行
                if (!sourceNormal.IsAlmostEqualTo(DestNormal)
                    && !sourceNormal.IsAlmostEqualTo(DestNormal.Negate()))
                {
                    return false;
                }
                // The test point is the start of the first edge of the source face's first loop.
                XYZ sourceOut = oSourceFace.EdgeLoops.get_Item(0).get_Item(0).AsCurve().GetEndPoint(0);
                EdgeArray ea = oDestFace.EdgeLoops.get_Item(0);
                Curve line1 = ea.get_Item(0).AsCurve();
                Curve line2 = ea.get_Item(1).AsCurve();
                XYZ line1pt1 = line1.GetEndPoint(0);
                XYZ line1pt2 = line1.GetEndPoint(1);
                XYZ line2pt = line2.GetEndPoint(1);
                // Edge 0 supplies two plane points. The third point is whichever end of edge 1
                // does not coincide with edge 0's endpoints; when edge 1's start is not shared,
                // its start is used instead of its end.
                if (!(line2.GetEndPoint(0).IsAlmostEqualTo(line1pt1)
                    || line2.GetEndPoint(0).IsAlmostEqualTo(line1pt2)))
                {
                    line2pt = line2.GetEndPoint(0);//line1和line2是首尾相连的曲线，line1已经使用了线段两端的点，line2应该使用没有被操作的那个点
                }
                GPlanFace plane = new GPlanFace(line1pt1, line1pt2, line2pt);
                // The value returned by getDis for the test point must be within 0.00001 of zero.
                if (plane.getDis(sourceOut).IsAlmostEqual(0, 0.00001))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                string m = ex.Message;
            }
            return false;
        }

        public static List<PlanarFace> GetOverlapFaces(List<Solid> solids, List<PlanarFace> oReferenceFace)
        {
            List<PlanarFace> oAllFace = new List<PlanarFace>();
            // Results are concatenated per solid, so a face passing for several solids is not
            // deduplicated.
            foreach (Solid solid in solids)
            {
                oAllFace.AddRange(GetOverlapFaces(solid, oReferenceFace));
            }
            return oAllFace;
        }

        public static List<Curve> GetOutLoop(PlanarFace oFace)
        {
            List<Curve> oResult = new List<Curve>();
            if (oFace == null)
            {
                return oResult;
            }
            // Every edge loop is scored by its signed area against the face normal. A loop wound
            // the opposite way around the normal scores negative, so the largest value is taken as
            // the outer boundary.
            EdgeArrayArray oEdgeLoops = oFace.EdgeLoops;
            XYZ normal = oFace.GetPlanceFaceNormal();
            EdgeArray maxArea = null;
            // Starting at double.MinValue means any loop is accepted, even one with a negative
            // area. maxArea stays null only when the face has no loops.
            double maxVar = double.MinValue;
            for (int i = 0; i < oEdgeLoops.Size; i++)
            {
                EdgeArray ea = oEdgeLoops.get_Item(i);
                double tempArea = CalPolygonArea(normal, ea);
                if (tempArea > maxVar)
                {
                    maxVar = tempArea;
                    maxArea = ea;
                }
            }
            if (maxArea == null)
            {
                return oResult;
            }
            for (int i = 0; i < maxArea.Size; i++)
            {
                Curve c = maxArea.get_Item(i).AsCurve();
                if (c != null)
                {
                    oResult.Add(c);
                }
            }
            // If AsLoop reports failure the list is emptied, so an empty result means either no
            // face, no loop or a failed AsLoop.
            if (!AsLoop(ref oResult))
            {
                oResult.Clear();
            }
            return oResult;
        }

        /// <summary>
        /// Fan triangulation from pts[0]: each term is normal·((p[i+1]−p[i])×(p0−p[i])), then the
        /// sum is halved. The area is signed and scaled by the normal's length. For the square
        /// (0,0),(1,0),(1,1),(0,1) with normal +Z, both terms are 1, giving an area of 1. An empty
        /// list throws at pts[0], and fewer than three points give 0.
        /// </summary>
        public static double CalPolygonArea(XYZ normal, List<XYZ> pts)
        {
            XYZ pnt = pts[0];
            double result = 0;
            // Since i stops at Count−2, the index i+1 never wraps, and the modulo has no effect.
            for (int i = 1; i <= pts.Count() - 2; i++)
            {
                XYZ lastVec = pts[(i + 1) % pts.Count()].Subtract(pts[i]);
                XYZ temprVec = pnt.Subtract(pts[i]);
                result += normal.DotProduct(lastVec.CrossProduct(temprVec));
            }
            result *= 0.5;
            return result;
        }

        public static double CalPolygonArea(XYZ normal, EdgeArray loop)
        {
            List<XYZ> pts = new List<XYZ>();
            for (int i = 0; i < loop.Size; i++)
            {
                // Only each edge curve's start point is taken, so arcs count as straight chords
                // between vertices.
                XYZ t = loop.get_Item(i).AsCurve().GetEndPoint(0);
                pts.Add(t);
            }
            return CalPolygonArea(normal, pts);
        }

        public static Dictionary<List<Curve>, PlanarFace> GetOutLoop(List<PlanarFace> oAllFace)
        {
            Dictionary<List<Curve>, PlanarFace> oResult = new Dictionary<List<Curve>, PlanarFace>();
            //2 针对与参考面平行的面获取轮廓
            foreach (PlanarFace oTmpFace in oAllFace)
            {
                List<Curve> oE = GetOutLoop(oTmpFace);
                // Loops with fewer than three curves are dropped. Each key is a fresh list
                // compared by reference, so Add never collides.
                if (oE.Count > 2)
                {
                    oResult.Add(oE, oTmpFace);
                }
            }
            return oResult;
        }

        public static bool CalProjectPoint(XYZ source, Line line, ref XYZ destination)
        {
            // Unbound lines return false and leave destination unchanged.
            if (!line.IsBound)
                return false;
            // Projection onto the infinite line finds the foot even beyond the segment; IsInside
            // on the bound line then decides the return value.
            IntersectionResult res =
                Line.CreateUnbound(line.Origin, line.Direction).Project(source);
            destination = res.XYZPoint;
            return line.IsInside(res.Parameter);
        }

        public static double CalMinDistance2End(XYZ source, Line line)
        {
            // Unbound lines return 0, since they have no endpoints.
            if (!line.IsBound)
                return 0;
            XYZ ss = line.GetEndPoint(0);
            XYZ ee = line.GetEndPoint(1);
            return Math.Min(ss.DistanceTo(source), ee.DistanceTo(source));
        }

        /// <summary>
        /// The direction parameter is used as a target point, not a vector. The endpoint nearer the
        /// target moves dis toward it, and the new line runs from the kept far endpoint to the
        /// moved point. For the line (0,0,0)–(10,0,0), target (12,0,0) and dis 5, the result is
        /// (0,0,0)–(15,0,0).
        /// </summary>
        public static Line ExtendLine(XYZ direction, double dis, Line line, ref XYZ exPt)
        {
            if (!line.IsBound)
                return null;
            Line ex;
            try
            {
                XYZ start = line.GetEndPoint(0);
                XYZ end = line.GetEndPoint(1);
                // A target already on an endpoint returns the same line, with exPt set to that
                // endpoint.
                if (start.IsAlmostEqualTo(direction))
                {
                    exPt = start;
                    ex = line;
                }
                else if (end.IsAlmostEqualTo(direction))
                {
                    exPt = end;
                    ex = line;
                }
                else if (start.DistanceTo(direction) < end.DistanceTo(direction))
                {
                    XYZ pt = start + (direction - start).Normalize() * dis;
                    exPt = pt;
                    ex = Line.CreateBound(end, pt);
                }
                else
                {
                    XYZ pt = end + (direction - end).Normalize() * dis;
                    exPt = pt;
                    ex = Line.CreateBound(start, pt);
                }
            }
            catch
            {
                ex = line;
            }
            return ex;
        }

        /// <summary>
        /// 1：逆时针锐角，2：顺时针锐角，3：逆时针钝角，4：顺时针钝角
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static int GetArcType(Arc arc)
        {
            // An unbound arc (full circle) is reported as type 3 without further checks.
            if (!arc.IsBound)
            {
                return 3;
            }
            int type = -1;
            XYZ st = arc.GetEndPoint(0);
            XYZ end = arc.GetEndPoint(1);
            double dSt = arc.GetEndParameter(0);
            double dEnd = arc.GetEndParameter(1);
            IList<XYZ> pts = arc.Tessellate();
            if (pts.Count < 2)
            {
                // Fewer than two tessellation points yields −1.
                return type;
            }
            // The middle tessellation point and the Z of the 2D cross product of (middle−st) and
            // (end−middle) give the turning sense. A positive value means the arc turns
            // counterclockwise in plan. For the arc from (1,0) through (0,1) to (−1,0) the value
            // is 2, so the type is 1.
            XYZ middle = pts[pts.Count / 2];
            double dR = (middle.X - st.X) * (end.Y - middle.Y) - (middle.Y - st.Y) * (end.X - middle.X);
            // Arcs longer than half the circumference get types 3 and 4, otherwise 1 and 2. An
            // exact semicircle (length πR) therefore counts as type 1 or 2.
            if (arc.Length > Math.PI * arc.Radius)
            {
                if (dR > 0)
                {
                    type = 3;
                }
                else
                {
                    type = 4;
                }
            }
            else
            {
                if (dR > 0)
                {
                    type = 1;
                }
                else
                {
                    type = 2;
                }
            }
            return type;
        }

        /// <summary>
        /// 1：逆时针锐角，2：顺时针锐角，3：逆时针钝角，4：顺时针钝角
        /// </summary>
        /// <param name="pSrc"></param>
        /// <returns></returns>
        public static int GetEllipseType(Ellipse pSrc)
        {
            int type = -1;
            XYZ st = pSrc.GetEndPoint(0);
            XYZ end = pSrc.GetEndPoint(1);
            double dSt = pSrc.GetEndParameter(0);
            double dEnd = pSrc.GetEndParameter(1);
            IList<XYZ> pts = pSrc.Tessellate();
            if (pts.Count < 2)
            {
                return type;
            }
            XYZ middle;
            middle = pts[pts.Count / 2];
            double dR = (middle.X - st.X) * (end.Y - middle.Y) - (middle.Y - st.Y) * (end.X - middle.X);
            // Same classification as GetArcType, but the half-length threshold is π·RadiusX and
            // unbound ellipses are not special-cased.
            if (pSrc.Length > Math.PI * pSrc.RadiusX)
            {
                if (dR > 0)
                {
                    type = 3;
                }
                else
                {
                    type = 4;
                }
            }
            else
            {
                if (dR > 0)
                {
                    type = 1;
                }
                else
                {
                    type = 2;
                }
            }
            return type;
        }

        public static bool IsConnect(Curve curve1, Curve curve2)
        {
            XYZ st = curve1.GetEndPoint(0);
            XYZ end = curve1.GetEndPoint(1);
            XYZ st1 = curve2.GetEndPoint(0);
            XYZ end1 = curve2.GetEndPoint(1);
            // Any of the four endpoint pairings matching within IsAlmostEqualTo tolerance counts
            // as connected, whatever the orientation.
            if (st.IsAlmostEqualTo(st1) || st.IsAlmostEqualTo(end1) || end.IsAlmostEqualTo(st1) || end.IsAlmostEqualTo(end1))
            {
                return true;
            }
            return false;
        }

        public static double Distance2D(double X1, double Y1, double X2, double Y2)
        {
            // Euclidean distance in the plane.
            return Math.Sqrt((X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2));
        }

        public static BoundingBoxXYZ GetBoundingBox(IEnumerable<Element> elements, double tolerance = 0)
        {
            // A null sequence gives null. An empty sequence throws when lsX[0] is read.
            if (elements == null) return null;
            BoundingBoxXYZ result = new BoundingBoxXYZ();
            List<double> lsX = new List<double>();
            List<double> lsY = new List<double>();
            List<double> lsZ = new List<double>();
            foreach (var elem in elements)
            {
                var bbx = elem.get_BoundingBox(null);
                lsX.Add(bbx.Min.X);
                lsY.Add(bbx.Min.Y);
                lsZ.Add(bbx.Min.Z);
                lsX.Add(bbx.Max.X);
                lsY.Add(bbx.Max.Y);
                lsZ.Add(bbx.Max.Z);
            }
            // After sorting, the first and last entries are the overall extremes of every
            // element's model box. For X ranges 0..1 and 2..3 with tolerance 0.5, the result is
            // −0.5..3.5.
            lsX.Sort();
            lsY.Sort();
            lsZ.Sort();
            XYZ min = new XYZ(lsX[0] - tolerance, lsY[0] - tolerance, lsZ[0] - tolerance);
            // All three lists have the same length, so lsX.Count works as the last index for each.
            XYZ max = new XYZ(lsX[lsX.Count - 1] + tolerance, lsY[lsX.Count - 1] + tolerance, lsZ[lsX.Count - 1] + tolerance);
            result.Min = min;
            result.Max = max;
            return result;
        }

        public static double Distance(XYZ pt1, XYZ pt2)
        {
            // −1 is returned for a null point so it cannot be confused with a real, non-negative
            // distance.
            if (pt1 == null || pt2 == null)
            {
                return -1;
            }
            return pt1.DistanceTo(pt2);
        }
    }
}
