/*
 * Geometry helpers for Revit solids, faces and point loops. Solid faces are sorted by whether a
 * short probe line from each face runs into the solid, and an element's horizontal top and bottom
 * planar faces are picked out using that result. Other helpers gather connected faces by walking
 * shared edges and find an element's lowest and highest Z. Several near-identical ray-crossing
 * tests check whether a point lies in a loop after a box pre-filter, each on a coordinate plane
 * picked from the normal. The rest project points onto planes, build and simplify Pt3D loops,
 * merge curves into loops and compute loop area from cross products.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using GLDRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using ExceptionArgument = Autodesk.Revit.Exceptions.ArgumentException;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 几何物体相关的一些算法
    /// </summary>
    public partial class GeometryUtil
    {
        /// <summary>
        /// 取得盒子的某个面，这些面的法线方向相对盒子中心的方向是否与盒子的中心相反
        /// </summary>
        /// <param name="errorFaces">盒子的面</param>
        /// <param name="solid">盒子体数据</param>
        /// <param name="op">选项</param>
        /// <param name="bDirToSolid">false取得法线方向远离盒子中心的面，true取得法线方向指向盒子中心的面</param>
        public static void GetSolidFacesByDirToSolid( List<Face> errorFaces , Solid solid, Autodesk.Revit.DB.Options op , bool bDirToSolid = false )
        {
            // A null solid leaves errorFaces unchanged; faces are only ever appended, so entries
            // already in the list are kept.
            if (solid == null)
            {
                return;
            }
            // CurveSegmentsInside makes IntersectWithCurve report only the parts of the probe line
            // that lie inside the solid, so a nonzero SegmentCount means the probe entered the
            // solid's interior.
            SolidCurveIntersectionOptions opts = new SolidCurveIntersectionOptions();
            opts.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
            
            FaceArray geoFaces = solid.Faces;
            // Every face of the solid is probed on its own. A face whose probe line cannot be
            // built is skipped and goes into neither outcome.
            foreach (Face geoFace in geoFaces)
            {
                // The sample point p is the midpoint of vertices 0 and 2 of the face's first mesh
                // triangle, so it lies on that triangle's edge and therefore on the face.
                Mesh geoMesh = geoFace.Triangulate();
                MeshTriangle geoTriangle = geoMesh.get_Triangle(0);
                XYZ v0 = geoTriangle.get_Vertex(0);
                XYZ v1 = geoTriangle.get_Vertex(1);
                XYZ v2 = geoTriangle.get_Vertex(2);
                // The direction n comes from the cross product (v2 - v1) × (v0 - v1), so its sign
                // follows the vertex order of the triangle the mesh returns.
                XYZ p = new XYZ((v0.X + v2.X) * 0.5, (v0.Y + v2.Y) * 0.5, (v0.Z + v2.Z) * 0.5);
                // 如果外法线方向指向盒子中心
                XYZ n = v2.Subtract(v1).CrossProduct(v0.Subtract(v1));
                
                // l stays null only when CreateBound throws, and in that case the face is skipped
                // by the continue below.
                Line l =null; 
                try
                {
                    // The probe runs from p along the unit direction of n for a length of 1524
                    // divided by MathUtil.LinearScale. Each coordinate recomputes the same
                    // normalized, scaled offset. Endpoints that Revit considers too close together
                    // make CreateBound throw ArgumentsInconsistentException.
                    l = Line.CreateBound(new XYZ(p.X, p.Y, p.Z), new XYZ(p.X + n.Normalize().Multiply(1524).X / MathUtil.LinearScale, p.Y + n.Normalize().Multiply(1524).Y / MathUtil.LinearScale,
                        p.Z + n.Normalize().Multiply(1524).Z / MathUtil.LinearScale));
                }
                catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException ex)
                {
                    continue;
                }
                try 
                {
                    SolidCurveIntersection solidCurveInters = solid.IntersectWithCurve(l, opts);
                    // With no inside segment, the face is collected only when bDirToSolid is true.
                    // With at least one inside segment, it is collected only when bDirToSolid is
                    // false. Each face therefore lands in errorFaces for exactly one of the two
                    // flag values.
                    if (solidCurveInters.SegmentCount == 0)
                    {
                        if (bDirToSolid)
                        {
                            errorFaces.Add(geoFace);
                        }
                    }
                    else
                    {
                        if (!bDirToSolid)
                        {
                            errorFaces.Add(geoFace);
                        }
                    }
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException ex)
                {
                    // A Revit ArgumentException from the intersection is replaced by a plain
                    // Exception carrying only the fixed message, which says the solid is not
                    // closed. The original exception is not attached, and the loop stops at that
                    // face.
                    throw new Exception("体数据不闭合！");
                }
            }
         
        }

        /// <summary>
        /// 取得图元的所有几何体的面
        /// </summary>
        /// <param name="elem">图元</param>
        /// <param name="op">选项</param>
        /// <returns>取得图元几何的集合</returns>
        public static List<Face> GetAllSolidFaces(Element elem ,  Autodesk.Revit.DB.Options op )
        {
            // CollectSolidMeshGeometry fills three lists from the element's geometry under the
            // given options. Only the solids are read here, so faces that exist only as meshes are
            // not returned.
            List<Solid> solidsRes = new List<Solid>();
            List<Mesh> meshsRes = new List<Mesh>();
            List<GeometryElement> resInstanceElems = new List<GeometryElement>();
            CollectSolidMeshGeometry(elem.get_Geometry(op), solidsRes, meshsRes,
                resInstanceElems, false, true);
            List<Face> eleFaces = new List<Face>();
            // Faces of each solid are appended in solid order and then in face index order. An
            // element with no solids yields an empty list, not null.
            for (int i =0;i<solidsRes.Count;i++)
            {
                for (int j = 0; j < solidsRes[i].Faces.Size; j++)
                {
                    eleFaces.Add(solidsRes[i].Faces[j]);
                }
            }
            return eleFaces;
        }

        /// <summary>
        /// 找到elem的上底和下底的面
        /// </summary>
        /// <param name="vecTopFaces">返回elem的底面</param>
        /// <param name="vecBottomFaces">返回elem的顶面</param>
        /// <param name="elem">输入图元</param>
        public static void GetSolidTopAndBottomFaces(List<PlanarFace> vecTopFaces, List<PlanarFace> vecBottomFaces, Element elem)
        {
            // Either output list being null ends the call before any geometry is read, so nothing
            // is added to the other list.
            if (vecTopFaces == null || vecBottomFaces == null)
            {
                return;
            }

            //  首先取得法线指向wall中心的面
            List<Face> faceToSolid = new List<Face>();
            // The foreach below reads only the PlanarFace entries of faceToSolid.
            GeometryUtil.GetElementFacesByDirToSolid(faceToSolid, elem, null, false );

            // 从图元工具类得到图元的几何
            bool bStored = false;
            // A fresh default Options is used to read fArray, while faceToSolid was gathered
            // through a separate call. The two sets are separate face objects, which is why the
            // match below compares normal and origin instead of identity.
            Options op = new Options();
            FaceArray fArray = GeometryUtil.GetSolidFaces(elem, op);
            // If GetSolidFaces returns null, both output lists stay as they were.
            if (fArray == null)
            {
                return;
            }
            FaceArray geoTopFaces = new FaceArray();
            FaceArray geoBottomFaces = new FaceArray();
            // 遍历每一个面
            foreach (Face geoFace in fArray)
            {
                // 取得平面
                if (!(geoFace is PlanarFace))
                {
                    // Only planar faces can be top or bottom; curved faces are skipped.
                    continue;
                }
                PlanarFace pFace = geoFace as PlanarFace;
                // a is the angle between the face normal and +Z, and b is the angle to -Z. Since a
                // + b equals π, at most one of them can be under the threshold, so a face lands in
                // at most one output list.
                double a = MultiVersionFunctions.GetPlanceFaceNormal(pFace).AngleTo(XYZ.BasisZ);
                double b = MultiVersionFunctions.GetPlanceFaceNormal(pFace).AngleTo(XYZ.BasisZ.Negate());
                bStored = false;
                foreach(PlanarFace planeFace in faceToSolid.OfType<PlanarFace>() )
                {
                    // A face counts as stored when some planar face in faceToSolid has an
                    // almost-equal normal and an almost-equal origin.
                    if(MultiVersionFunctions.GetPlanceFaceNormal(planeFace).IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(pFace)) && planeFace.Origin.IsAlmostEqualTo(pFace.Origin) )
                    {
                        bStored = true;
                        break;
                    }
                }
                // Stored faces are classified with the opposite sense to unstored ones. For a
                // stored face, a normal near -Z means top and near +Z means bottom; otherwise the
                // roles swap. Example: an unstored face with normal (0,0,-1) gives b = 0, which is
                // under 0.087266462599716474, so it goes to vecBottomFaces.
                if(bStored)
                {
                    if(MathUtil.IsLess( b , 0.087266462599716474))
                    {
                        vecTopFaces.Add(pFace);
                    }
                    if (MathUtil.IsLess(a, 0.087266462599716474))
                    {
                        vecBottomFaces.Add(pFace);
                    }
                }
                else
                {
                    if (MathUtil.IsLess(b, 0.087266462599716474))
                    {
                        vecBottomFaces.Add(pFace);
                    }
                    if (MathUtil.IsLess(a, 0.087266462599716474))
                    {
                        vecTopFaces.Add(pFace);
                    }
                }
            }
        }

        /// <summary>
        /// 取得一个物体的所有连接的面
        /// </summary>
        /// <param name="faces">返回取得到的面</param>
        /// <param name="face">输入的面</param>
        public static void GetSolidFacesByOneFace(List<Face> faces, Face face)
        {
            // FindFace does all the work and appends to faces. Entries already in faces act as
            // visited, so faces present before the call are neither walked nor added again.
            FindFace(faces, face);
            int count = faces.Count;        
        }

        /// <summary>
        /// 递归寻找face所在的物体的所有面
        /// </summary>
        /// <param name="faces">返回取得的物体的面</param>
        /// <param name="face">传入的面</param>
        public static void FindFace(List<Face> faces, Face curFace)
        {
            // Only the first edge loop of each face is walked. A neighbour is reached only if it
            // shares an edge in that loop with a face already reached.
            EdgeArrayArray eArrays = curFace.EdgeLoops;
            EdgeArray e = eArrays[0];
            Face nextFace = null;
            int listCount = 0;
            int i = 0;
            bool canFind = true;

            // The current face is added before its edges are walked, so the membership scan below
            // stops the recursion from coming back to it through a shared edge.
            faces.Add(curFace);
            foreach (Edge edge in e)
            {
                canFind = true;
                // Each edge gives two candidates, GetFace(edge, 0) and GetFace(edge, 1). The one
                // used is whichever is not the current face.
                nextFace = GetFace(edge, 0);
                if (curFace.Equals(nextFace))
                {
                    nextFace = GetFace(edge, 1);
                }

                // Membership is a linear Equals scan over all faces gathered so far, so cost grows
                // with the square of the face count. Recursion depth grows with the length of the
                // chain of newly found neighbours.
                listCount = faces.Count;
                for (i = 0; i < listCount; i++)
                {
                    if (nextFace.Equals(faces[i]))
                    {
                        canFind = false;
                    }
                }
                if (canFind)
                {
                     // The recursive call appends into the same list, so faces found deeper in the
                     // recursion are already visited when later edges of this face are checked.
                     FindFace(faces, nextFace);
                }    
            }
        }

       /// <summary>
        /// 取得物体的上下底
        /// </summary>
        /// <param name="op">选项</param>
        /// <param name="wall">图元</param>
        /// <param name="dBottom">返回下底</param>
        /// <param name="dTop">返回上底</param>
        /// <returns>判断是否成功</returns>
        public static bool GetBottomAndTop(Autodesk.Revit.DB.Options op, Element wall, ref double dBottom, ref double dTop)
        {
            // A null face array returns false and leaves dBottom and dTop unchanged.
            FaceArray oArray = GetSolidFaces(wall, op);
            if (oArray == null)
            {
                return false;
            }

            // bFirst stays true until the first tessellated point is seen. That point seeds both
            // extremes, so the caller's starting values for dBottom and dTop are ignored.
            bool bFirst = true;

            foreach (Face oFace in oArray)
            {
                foreach (EdgeArray eArray in oFace.EdgeLoops)
                {
                    foreach (Edge e in eArray)
                    {
                        // Points come from tessellating every edge of every edge loop of every
                        // face, so curved edges contribute intermediate points, not just their
                        // endpoints.
                        IList<XYZ> pts = e.Tessellate();
                        foreach (XYZ p in pts)
                        {
                            if (bFirst)
                            {
                                dBottom = dTop = p.Z;
                                bFirst = false;
                            }
                            else
                            {
                                // The tolerance comparisons from MathUtil mean a point only within
                                // tolerance of the current extreme does not replace it. Example: Z
                                // values 0, 3, 1 give dBottom 0 and dTop 3.
                                if (MathUtil.IsLess(dTop, p.Z))
                                {
                                    dTop = p.Z;
                                }
                                if (MathUtil.IsGreater(dBottom, p.Z))
                                {
                                    dBottom = p.Z;
                                }
                            }
                        }
                    }
                }
            }
            // Faces without any tessellated points leave bFirst true, and the method reports
            // failure even though the face array existed.
            if (bFirst)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 判断点是否在BOX里面
        /// </summary>
        /// <param name="pt">点</param>
        /// <param name="box">容器</param>
        /// <returns>判断返回是否在容器里面</returns>
        public static bool IsPtCutBox( XYZ pt , BoundingBoxXYZ box )
        {
            // All six bounds are inclusive under MathUtil's tolerance comparisons, so a point
            // lying on a box face, edge or corner counts as inside.
            return (MathUtil.IsLessAndEqual(box.Min.X, pt.X)
                && MathUtil.IsGraterAndEqual(box.Max.X, pt.X)
                && MathUtil.IsLessAndEqual(box.Min.Y, pt.Y)
                && MathUtil.IsGraterAndEqual(box.Max.Y, pt.Y)
                && MathUtil.IsLessAndEqual(box.Min.Z, pt.Z)
                && MathUtil.IsGraterAndEqual(box.Max.Z, pt.Z));
        }
        
        /// <summary>
        /// 判断点是否在BOX里面
        /// </summary>
        /// <param name="pt">点</param>
        /// <param name="box">容器</param>
        /// <returns>判断返回是否在容器里面</returns>
        public static bool IsPtCutBox(Pt3D pt, BoundingBoxXYZ box)
        {
            // Same inclusive six-sided test as the XYZ overload, reading coordinates from a Pt3D.
            return (MathUtil.IsLessAndEqual(box.Min.X, pt.X)
                && MathUtil.IsGraterAndEqual(box.Max.X, pt.X)
                && MathUtil.IsLessAndEqual(box.Min.Y, pt.Y)
                && MathUtil.IsGraterAndEqual(box.Max.Y, pt.Y)
                && MathUtil.IsLessAndEqual(box.Min.Z, pt.Z)
                && MathUtil.IsGraterAndEqual(box.Max.Z, pt.Z));
        }

        /// <summary>
        /// 判断一个点是否在一个面
        /// </summary>
        /// <param name="face">面</param>
        /// <param name="pt">点</param>
        /// <param name="loop">闭环</param>
        /// <returns>判断点是否在面</returns>
        public static bool IsPtInLoop( PlanarFace face , XYZ pt ,List <XYZ> loop)
        {
            // The loop's bounding box is a cheap pre-filter: a point outside it returns false
            // before any edge is examined.
            BoundingBoxXYZ box = GetLoopBox3D(loop);
            if (!IsPtCutBox(pt, box))
            {
                return false;
            }
            // The largest absolute component of the face normal picks the plane for the 2D test: X
            // gives the Y–Z plane, Y gives X–Z, otherwise X–Y. Ties go to the earlier branch.
            XYZ pFNormal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();
            int count = 0;
            if ((Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Y)) && Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Z))
            {
                double offset = Math.Abs(pFNormal.X);
                count = 0;
                // pt1 is the far end of a ray from pt at pt's Z height, reaching 50 beyond the
                // box's maximum Y, so the ray points in +Y inside the Y–Z plane.
                Pt3D pt1 = new Pt3D(0, box.Max.Y + 50, pt.Z);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    XYZ pBegin2 = loop[i];
                    XYZ pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1X = MathUtil.CompareValue(pBegin2.Z, pt1.Z);
                    int dir2Z = MathUtil.CompareValue(pEnd2.Z, pt1.Z);

                    // An edge starting at ray height returns true when pt matches its start in Y.
                    // When the whole edge lies at ray height, it also returns true if pt matches
                    // its end or lies between its endpoints (opposite signs).
                    if (0 == dir1X)
                    {
                        int dirXZ = MathUtil.CompareValue(pBegin2.Y, pt.Y);
                        if (0 == dirXZ)
                        {
                            return true;
                        }
                        if (0 == dir2Z)
                        {
                            int dirXYX = MathUtil.CompareValue(pEnd2.Y, pt.Y);
                            if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Z) && (0 == MathUtil.CompareValue(pEnd2.Y, pt.Y)))
                    {
                        return true;
                    }
                    // XOR of two values from {-1, 0, 1} is negative only when exactly one of them
                    // is -1. An edge is a crossing candidate only when one endpoint is below the
                    // ray and the other is at or above it. Example: -1 ^ 1 = -2 and -1 ^ 0 = -1
                    // qualify, while 1 ^ 0 = 1 does not. This half-open rule counts a vertex on
                    // the ray once.
                    if ((dir1X ^ dir2Z) < 0)
                    {
                        // pt11 is the edge direction as a unit vector. direction1 is the 2D cross
                        // product of that direction with the vector from the edge start to pt, and
                        // its sign tells which side of the edge's line pt lies on.
                        Pt2D pt11 = new Pt2D(pEnd2.Y - pBegin2.Y, pEnd2.Z - pBegin2.Z);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.Y - pBegin2.Y, pt.Z - pBegin2.Z);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            // A zero cross product means pt is collinear with a spanning edge, and
                            // the whole test answers false at once instead of moving to the next
                            // edge.
                            return false;
                        }
                        // When pt lies at or before both endpoints along the ray direction, the
                        // ray is certain to meet this spanning edge, so it is counted without the
                        // side test.
                        if ((pt.Y <= pBegin2.Y) && (pt.Y <= pEnd2.Y))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            // Otherwise the crossing counts only if pt and the ray end pt1 are on
                            // opposite sides of the edge's line, meaning the segment from pt to
                            // pt1 cuts the edge.
                            Pt2D ptHRayXd = new Pt2D(pt1.Y - pBegin2.Y, pt1.Z - pBegin2.Z);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                // Even-odd rule: an odd number of crossings means pt is inside the loop.
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;

            }
            else if ((Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.X)) && Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.Z))
            {

                double offset = Math.Abs(pFNormal.Y);
                count = 0;
                // Y-dominant normal: the test runs in the X–Z plane with a ray toward +X at pt's
                // Z. The Y of pt1 is never read in this branch.
                Pt3D pt1 = new Pt3D(box.Max.X + 50, 0, pt.Z);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    XYZ pBegin2 = loop[i];
                    XYZ pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1Y = MathUtil.CompareValue(pBegin2.Z, pt1.Z);
                    int dir2Z = MathUtil.CompareValue(pEnd2.Z, pt1.Z);

                    // Same vertex and flat-edge checks as the Y–Z branch, with X in place of Y as
                    // the position along the ray.
                    if (0 == dir1Y)
                    {
                        int dirXZ = MathUtil.CompareValue(pBegin2.X, pt.X);
                        if (0 == dirXZ)
                        {
                            return true;
                        }
                        if (0 == dir2Z)
                        {
                            int dirXYX = MathUtil.CompareValue(pEnd2.X, pt.X);
                            if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Z) && (0 == MathUtil.CompareValue(pEnd2.X, pt.X)))
                    {
                        return true;
                    }
                    // Same half-open crossing rule and side test as the first branch, in X–Z
                    // coordinates.
                    if ((dir1Y ^ dir2Z) < 0)
                    {
                        Pt2D pt11 = new Pt2D(pEnd2.X - pBegin2.X, pEnd2.Z - pBegin2.Z);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.X - pBegin2.X, pt.Z - pBegin2.Z);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            return false;
                        }
                        if ((pt.X <= pBegin2.X) && (pt.X <= pEnd2.X))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            Pt2D ptHRayXd = new Pt2D(pt1.X - pBegin2.X, pt1.Z - pBegin2.Z);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;
            }
            else
            {
                double offset = Math.Abs(pFNormal.Z);
                count = 0;
                // Z-dominant normal: the test runs in the X–Y plane with a ray toward +X at pt's
                // Y. Example: for the square (0,0), (1,0), (1,1), (0,1) and pt (0.5,0.5), the
                // edges from (1,0) to (1,1) and from (0,1) to (0,0) span Y 0.5. The first is
                // counted because 0.5 ≤ 1 at both ends. For the second, pt and pt1 lie on the same
                // side of X = 0, so it is not counted. The count is 1, so pt is inside.
                Pt3D pt1 = new Pt3D(box.Max.X + 50, pt.Y, 0);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    XYZ pBegin2 = loop[i];
                    XYZ pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1Y = MathUtil.CompareValue(pBegin2.Y, pt1.Y);
                    int dir2Y = MathUtil.CompareValue(pEnd2.Y, pt1.Y);

                    if (0 == dir1Y)
                    {
                        int dirXZ = MathUtil.CompareValue(pBegin2.X, pt.X);
                        if (0 == dirXZ)
                        {
                            return true;
                        }
                        if (0 == dir2Y)
                        {
                            int dirXYX = MathUtil.CompareValue(pEnd2.X, pt.X);
                            if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Y) && (0 == MathUtil.CompareValue(pEnd2.X, pt.X)))
                    {
                        return true;
                    }
                    // Same half-open crossing rule as the other branches, applied to the Y
                    // coordinates in this plane.
                    if ((dir1Y ^ dir2Y) < 0)
                    {
                        Pt2D pt11 = new Pt2D(pEnd2.X - pBegin2.X, pEnd2.Y - pBegin2.Y);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.X - pBegin2.X, pt.Y - pBegin2.Y);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            return false;
                        }
                        if ((pt.X <= pBegin2.X) && (pt.X <= pEnd2.X))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            Pt2D ptHRayXd = new Pt2D(pt1.X - pBegin2.X, pt1.Y - pBegin2.Y);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 判断一个点是否在一个闭环里面
        /// </summary>
        /// <param name="pFNormal">方向</param>
        /// <param name="pt">点</param>
        /// <param name="loop">闭环</param>
        /// <returns>判断点是否在面</returns>
        public static bool IsPtInLoop(Pt3D pFNormal, Pt3D pt, List<Pt3D> loop)
        {
            // Same algorithm as the PlanarFace overload, but the normal is given directly as a
            // Pt3D. Only absolute components are compared, so it need not be unit length.
            BoundingBoxXYZ box = GetLoopBox3D(loop);
            if (!IsPtCutBox(pt, box))
            {
                return false;
            }
            int count = 0;
            // The branch choice is the same as in the other overload: dominant X tests in Y–Z,
            // dominant Y in X–Z, otherwise X–Y, with ties going to the earlier branch.
            if ((Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Y)) && Math.Abs(pFNormal.X) >= Math.Abs(pFNormal.Z))
            {
                double offset = Math.Abs(pFNormal.X);
                count = 0;
                Pt3D pt1 = new Pt3D(0, box.Max.Y + 50, pt.Z);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    Pt3D pBegin2 = loop[i];
                    Pt3D pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1Z = MathUtil.CompareValue(pBegin2.Z, pt1.Z);
                    int dir2Z = MathUtil.CompareValue(pEnd2.Z, pt1.Z);

                    if (0 == dir1Z)
                    {
                        int dirYZ = MathUtil.CompareValue(pBegin2.Y, pt.Y);
                        if (0 == dirYZ)
                        {
                            return true;
                        }
                        if (0 == dir2Z)
                        {
                            int dirXYZ = MathUtil.CompareValue(pEnd2.Y, pt.Y);
                            if ((dirXYZ == 0) || (dirYZ * dirXYZ < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Z) && (0 == MathUtil.CompareValue(pEnd2.Y, pt.Y)))
                    {
                        return true;
                    }
                    // Only edges with exactly one endpoint below the ray height are crossing
                    // candidates, as in the XYZ overload.
                    if ((dir1Z ^ dir2Z) < 0)
                    {
                        Pt2D pt11 = new Pt2D(pEnd2.Y - pBegin2.Y, pEnd2.Z - pBegin2.Z);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.Y - pBegin2.Y, pt.Z - pBegin2.Z);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            return false;
                        }
                        if ((pt.Y <= pBegin2.Y) && (pt.Y <= pEnd2.Y))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            Pt2D ptHRayXd = new Pt2D(pt1.Y - pBegin2.Y, pt1.Z - pBegin2.Z);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;

            }
            else if ((Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.X)) && Math.Abs(pFNormal.Y) >= Math.Abs(pFNormal.Z))
            {

                double offset = Math.Abs(pFNormal.Y);
                count = 0;
                // Y-dominant branch: the ray runs toward +X at pt's Z, beyond the loop box's
                // maximum X by 50.
                Pt3D pt1 = new Pt3D(box.Max.X + 50, 0, pt.Z);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    Pt3D pBegin2 = loop[i];
                    Pt3D pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1Y = MathUtil.CompareValue(pBegin2.Z, pt1.Z);
                    int dir2Z = MathUtil.CompareValue(pEnd2.Z, pt1.Z);

                    if (0 == dir1Y)
                    {
                        int dirXZ = MathUtil.CompareValue(pBegin2.X, pt.X);
                        if (0 == dirXZ)
                        {
                            return true;
                        }
                        if (0 == dir2Z)
                        {
                            int dirXYX = MathUtil.CompareValue(pEnd2.X, pt.X);
                            if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Z) && (0 == MathUtil.CompareValue(pEnd2.X, pt.X)))
                    {
                        return true;
                    }
                    if ((dir1Y ^ dir2Z) < 0)
                    {
                        Pt2D pt11 = new Pt2D(pEnd2.X - pBegin2.X, pEnd2.Z - pBegin2.Z);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.X - pBegin2.X, pt.Z - pBegin2.Z);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            return false;
                        }
                        if ((pt.X <= pBegin2.X) && (pt.X <= pEnd2.X))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            Pt2D ptHRayXd = new Pt2D(pt1.X - pBegin2.X, pt1.Z - pBegin2.Z);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;
            }
            else
            {
                double offset = Math.Abs(pFNormal.Z);
                count = 0;
                // Z-dominant branch: the ray runs toward +X at pt's Y, so loop Z values are never
                // read here.
                Pt3D pt1 = new Pt3D(box.Max.X + 50, pt.Y, 0);
                for (int i = 0; i < loop.Count; i++)
                {
                    //两点相连组成一个线段
                    Pt3D pBegin2 = loop[i];
                    Pt3D pEnd2 = loop[(i + 1) % loop.Count];
                    //比较Z坐标
                    int dir1Y = MathUtil.CompareValue(pBegin2.Y, pt1.Y);
                    int dir2Y = MathUtil.CompareValue(pEnd2.Y, pt1.Y);

                    if (0 == dir1Y)
                    {
                        int dirXZ = MathUtil.CompareValue(pBegin2.X, pt.X);
                        if (0 == dirXZ)
                        {
                            return true;
                        }
                        if (0 == dir2Y)
                        {
                            int dirXYX = MathUtil.CompareValue(pEnd2.X, pt.X);
                            if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                            {
                                return true;
                            }
                        }

                    }
                    else if ((0 == dir2Y) && (0 == MathUtil.CompareValue(pEnd2.X, pt.X)))
                    {
                        return true;
                    }
                    if ((dir1Y ^ dir2Y) < 0)
                    {
                        Pt2D pt11 = new Pt2D(pEnd2.X - pBegin2.X, pEnd2.Y - pBegin2.Y);
                        pt11.NormalSelf();
                        Pt2D ptNodeBegin1 = new Pt2D(pt.X - pBegin2.X, pt.Y - pBegin2.Y);
                        double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                        //叉级为0，则在线段延长线上，不算相连
                        if (MathUtil.IsAlmostZero(direction1))
                        {
                            return false;
                        }
                        if ((pt.X <= pBegin2.X) && (pt.X <= pEnd2.X))
                        {
                            count++;
                            continue;
                        }
                        else
                        {

                            Pt2D ptHRayXd = new Pt2D(pt1.X - pBegin2.X, pt1.Y - pBegin2.Y);
                            double direction2 = CrossProduct2D(pt11, ptHRayXd);
                            if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                            {
                                count++;
                                continue;
                            }
                        }
                    }
                }
                if (count % 2 == 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 求一个点在平面上的投影点
        /// </summary>
        /// <param name="normal">平面的方向</param>
        /// <param name="ptOnPlane">平面上任意一个点</param>
        /// <param name="pt">点</param>
        /// <param name="ptProj">投影点</param>
        public static void GetProjectionPt(Pt3D normal, Pt3D ptOnPlane, Pt3D pt, ref Pt3D ptProj)
        {
            // p1 is the constant term of the plane equation n·x + p1 = 0 through ptOnPlane.
            double p1 = -(normal.X * ptOnPlane.X + normal.Y * ptOnPlane.Y + normal.Z * ptOnPlane.Z);
            // dbPm is (n·pt + p1) / |n|², so the normal need not be unit length. A zero normal
            // makes the denominator zero, and the written coordinates are then not finite numbers.
            double dbPm = (normal.X * pt.X + normal.Y * pt.Y + normal.Z * pt.Z + p1) / (normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            // Subtracting n·dbPm moves pt along the normal onto the plane. Example: normal
            // (0,0,2), ptOnPlane (0,0,1), pt (3,4,5) give p1 = -2 and dbPm = (10 - 2) / 4 = 2, so
            // ptProj becomes (3,4,1).
            ptProj.X = pt.X - normal.X * dbPm;
            ptProj.Y = pt.Y - normal.Y * dbPm;
            ptProj.Z = pt.Z - normal.Z * dbPm;
        }

        /// <summary>
        /// 判断一个二维点是否在一个三维环的投影上
        /// </summary>
        /// <param name="pt">二维点</param>
        /// <param name="loop">三维环</param>
        /// <returns>判断点是否在平面里面</returns>
        public static bool IsPtInLoop2D(Pt2D pt, List<Pt3D> loop)
        {
            // The ray end needs the loop's largest X. loop[0] is read first, so an empty list
            // throws ArgumentOutOfRangeException.
            double dbMaxX = loop[0].X;
            for (int i = 1; i < loop.Count; i++)
            {
                if (loop[i].X > dbMaxX)
                {
                    dbMaxX = loop[i].X;
                }
            }
            int count = 0;
            // The ray runs toward +X at pt's Y, reaching 50 beyond the loop's maximum X. Loop Z
            // values are never read, so the loop is tested as its projection onto the X–Y plane.
            Pt3D pt1 = new Pt3D(dbMaxX + 50, pt.Y , 0);
            for (int i = 0; i < loop.Count; i++)
            {
                //两点相连组成一个线段
                Pt3D pBegin2 = loop[i];
                Pt3D pEnd2 = loop[(i + 1) % loop.Count];
                //比较Z坐标
                int dir1Y = MathUtil.CompareValue(pBegin2.Y, pt1.Y);
                int dir2Y = MathUtil.CompareValue(pEnd2.Y, pt1.Y);

                if (0 == dir1Y)
                {
                    int dirXZ = MathUtil.CompareValue(pBegin2.X, pt.X);
                    if (0 == dirXZ)
                    {
                        return true;
                    }
                    if (0 == dir2Y)
                    {
                        int dirXYX = MathUtil.CompareValue(pEnd2.X, pt.X);
                        if ((dirXYX == 0) || (dirXZ * dirXYX < 0))
                        {
                            return true;
                        }
                    }

                }
                else if ((0 == dir2Y) && (0 == MathUtil.CompareValue(pEnd2.X, pt.X)))
                {
                    return true;
                }
                // The crossing rule and side test match the X–Y branch of IsPtInLoop. The result
                // is true for an odd count, and true or false early for the on-vertex, on-edge and
                // collinear cases.
                if ((dir1Y ^ dir2Y) < 0)
                {
                    Pt2D pt11 = new Pt2D(pEnd2.X - pBegin2.X, pEnd2.Y - pBegin2.Y);
                    pt11.NormalSelf();
                    Pt2D ptNodeBegin1 = new Pt2D(pt.X - pBegin2.X, pt.Y - pBegin2.Y);
                    double direction1 = CrossProduct2D(pt11, ptNodeBegin1);

                    //叉级为0，则在线段延长线上，不算相连
                    if (MathUtil.IsAlmostZero(direction1))
                    {
                        return false;
                    }
                    if ((pt.X <= pBegin2.X) && (pt.X <= pEnd2.X))
                    {
                        count++;
                        continue;
                    }
                    else
                    {

                        Pt2D ptHRayXd = new Pt2D(pt1.X - pBegin2.X, pt1.Y - pBegin2.Y);
                        double direction2 = CrossProduct2D(pt11, ptHRayXd);
                        if (((direction1 > 0) && (direction2 < 0)) || ((direction1 < 0) && (direction2 > 0)))
                        {
                            count++;
                            continue;
                        }
                    }
                }
            }
            if (count % 2 == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 取得面的闭环
        /// </summary>
        /// <param name="face">面</param>
        /// <param name="loops">多个闭环</param>
        /// <param name="needReverse">是否翻转点</param>
        public static void GetFaceLoops(PlanarFace face, List<List<Pt3D>> loops, bool needReverse = false)
        {
            // Forwards to the overload that takes a transform, passing null as the transform.
            Autodesk.Revit.DB.Transform trans = null;
            GetFaceLoops(face, loops, trans, needReverse);
        }

        /// <summary>
        /// 根据不同情况将点加入到闭环中
        /// </summary>
        /// <param name="loopRes">三维闭环</param>
        /// <param name="pt">要加入的点</param>
        /// <param name="trans">是否在插入点前应该进行变換</param>
        /// <param name="needReverse">是否需要对环相反</param>
        public static void AddPointToLoops(List<Pt3D> loopRes, XYZ pt, Autodesk.Revit.DB.Transform trans, bool needReverse)
        {
            XYZ pt2 = pt;
            // A null transform adds the point as given; otherwise Transform.OfPoint maps it into
            // the transform's coordinates before it is stored.
            if (null != trans)
            {
                pt2 = trans.OfPoint(pt);
            }
            Pt3D node = new Pt3D(pt2.X, pt2.Y, pt2.Z);
            // The flag only controls where the node goes. Example: adding A, B, C with needReverse
            // true leaves the list as C, B, A; with false it is A, B, C.
            if (needReverse)
            {
                //插入是从index=0  开始的。所以以相反的方向插入点，就得到了反环
                loopRes.Insert(0, node);
            }
            else
            {
                //否则，从index=count开始插入，结果也是反环，所以直接Add得到的就是正确的环。
                loopRes.Add(node);
            }
        }

        /// <summary>
        /// 对于方向相同的点，进行合并
        /// </summary>
        /// <param name="loop">输入的闭环</param>
        public static void CombinSameDirPoint(List<Pt3D> loop)
        {
            // Points to drop are collected first and removed after the scan, so every vertex is
            // judged against its original neighbours.
            List<Pt3D> delList = new List<Pt3D>();
            for (int i = 0; i < loop.Count; i++)
            {
                // Neighbours wrap around cyclically, so the first vertex is compared with the last
                // one and the last with the first.
                int m = i - 1;
                if (0 == i)
                {
                    m = loop.Count - 1;
                }
                int n = (i + 1) % loop.Count;
                Pt3D pt1 = loop[m];
                Pt3D pt2 = loop[i];
                Pt3D pt3 = loop[n];
                // A vertex is dropped when the direction from its previous point to it matches the
                // direction from it to its next point, meaning it sits on a straight run. Example:
                // in (0,0,0), (1,0,0), (2,0,0), (2,1,0), the vertex (1,0,0) has both directions
                // (-1,0,0), so it is removed.
                XYZ dir1ToDir2 = new XYZ(pt1.X - pt2.X, pt1.Y - pt2.Y, pt1.Z - pt2.Z).Normalize();
                XYZ dir2ToDir3 = new XYZ(pt2.X - pt3.X, pt2.Y - pt3.Y, pt2.Z - pt3.Z).Normalize();
                if (dir1ToDir2.IsAlmostEqualTo(dir2ToDir3))
                {
                    delList.Add(loop[i]);
                }
            }
            foreach (Pt3D pt in delList)
            {
                loop.Remove(pt);
            }
        }

        /// <summary>
        /// 把所有的闭环整合成一个
        /// </summary>
        /// <param name="curves">原始线段的集合</param>
        /// <returns>合并后的所有线段</returns>
        public static IList<Autodesk.Revit.DB.Curve> CombainLoop(IEnumerable<Autodesk.Revit.DB.Curve> curves)
        {
            // The input sequence is copied in order into a CurveArray so that the CurveArray
            // overload can do the merge. Its result is then copied into a List.
            Autodesk.Revit.DB.CurveArray curvesInput = new Autodesk.Revit.DB.CurveArray();
            //基线的所有轮廓放到一个JUINT::Array中
            foreach (Autodesk.Revit.DB.Curve item in curves)
            {
                curvesInput.Append(item);

            }
            //调用合并CurArray的算法；返回一个CurveArray,JUNION::Array类型。
            Autodesk.Revit.DB.CurveArray curvesRes = CombainLoop(curvesInput);
            List<Autodesk.Revit.DB.Curve> lstCurve = new List<Autodesk.Revit.DB.Curve>();
            foreach (Autodesk.Revit.DB.Curve item in curvesRes)
            {
                lstCurve.Add(item);
            }
            return lstCurve;
        }

        /// <summary>
        /// 通过首尾相接的CurveArray，创建闭环的Curve集合
        /// </summary>
        /// <param name="curves">线段CurveArray</param>
        /// <returns>返回闭环CurveArray</returns>
        public static Autodesk.Revit.DB.CurveArray CombainLoop(Autodesk.Revit.DB.CurveArray curves)
        {
            // The curves are moved into a working list that the loop below consumes. Each outer
            // pass removes one seed curve and appends one merged curve to res.
            IList<Autodesk.Revit.DB.Curve> result = CurveUtils.ToCurves(curves);
            Autodesk.Revit.DB.CurveArray res = new Autodesk.Revit.DB.CurveArray();
            while (result.Count > 0)
            {
                Autodesk.Revit.DB.Curve c = result.First();
                result.RemoveAt(0);
                // Each remaining curve is tried once against the growing curve c. When
                // CombainCurve returns non-null, c grows, that entry is removed, and j is
                // decremented so the curve shifted into slot j is tried next. Curves rejected
                // earlier in the same pass are not retried against the grown curve; they stay to
                // seed later passes.
                for (int j = 0; j < result.Count; j++)
                {
                    Autodesk.Revit.DB.Curve c2 = CombainCurve(c, result[j]);
                    if (null != c2)
                    {
                        c = c2;
                        result.RemoveAt(j);
                        j--;
                    }
                }
                res.Append(c);
            }
            // The merged curves are passed to CurveUtils.ConnectLoop, and its result is returned.
            return CurveUtils.ConnectLoop(res);
        }

        /// <summary>
        /// 判定弧是否是水平的弧
        /// </summary>
        /// <param name="arc">输入弧</param>
        /// <returns>判断是否是水平的弧</returns>
        public static bool IsHorizontalArc(Autodesk.Revit.DB.Arc arc)
        {
            // A null arc is reported as not horizontal, not as an error.
            if (null == arc)
            {
                return false;
            }
            XYZ normal = arc.Normal;
            // Dot products with BasisX and BasisY are the normal's X and Y components. Both under
            // 0.001 in absolute value means the normal is close to ±Z, so the arc lies in a
            // horizontal plane; upward and downward normals both pass.
            if ((Math.Abs(normal.DotProduct(Autodesk.Revit.DB.XYZ.BasisX)) < 0.001)
                && (Math.Abs(normal.DotProduct(Autodesk.Revit.DB.XYZ.BasisY)) < 0.001))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 求闭环的法线方向面积
        /// </summary>
        /// <param name="loop">输入的闭环</param>
        /// <returns>计算闭环面积</returns>
        public static double CalPolygonArea(Autodesk.Revit.DB.CurveArray loop)
        {
            // Fewer than three curves cannot enclose an area, so 0 is returned.
            if (loop.Size < 3)
            {
                return 0;
            }
            IList<Autodesk.Revit.DB.XYZ> pts = new List<Autodesk.Revit.DB.XYZ>();
            // Vertices are the start points of the curves in array order, so the curves are
            // assumed to follow each other. Arcs contribute only their endpoints and are measured
            // as straight chords.
            foreach (Autodesk.Revit.DB.Curve item in loop)
            {
                pts.Add(item.GetEndPoint(0));
            }
            Autodesk.Revit.DB.XYZ point0 = pts[0];
            Autodesk.Revit.DB.XYZ vResult = Autodesk.Revit.DB.XYZ.Zero;
            // The loop is split into a fan of triangles from pts[0]. Each adds the cross product
            // v1×v2, whose length |v1||v2|sinθ is twice its area; triangles of opposite
            // orientation cancel, so a concave loop is not overcounted. Example, unit square
            // (0,0), (1,0), (1,1), (0,1): the two triangles add 1 each, and halving gives 1.
            for (int i = 1; i < pts.Count - 1; i++)
            {
                Autodesk.Revit.DB.XYZ v1 = point0.Subtract(pts[i]);
                Autodesk.Revit.DB.XYZ v2 = point0.Subtract(pts[(i + 1)]);
                // Pairs whose vectors are almost equal or almost opposite are skipped. Their cross
                // product is near zero, so skipping them only drops near-zero terms.
                if (!v1.IsAlmostEqualTo(v2) && !(v1.IsAlmostEqualTo(v2.Negate())))
                {
                    vResult = vResult.Add(v1.CrossProduct(v2));
                }
            }
            // The length of the summed cross-product vector is twice the area, so halving gives
            // the area. Taking the length discards the loop's orientation, so the result is never
            // negative.
            return vResult.GetLength() * 0.5;
        }
    }
}
