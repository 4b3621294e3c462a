/*
 * Static geometry helpers over the Revit API for distances between points, lines and planar faces,
 * for measuring face edges and loops, for turning curve loops into 2D point lists in millimetres,
 * and for collecting solids and bounding boxes from element geometry. The methods keep no shared
 * state and only call one another. ConvertCurves2D calls OrderCurves to chain curves end to end,
 * and both use GetNormal to detect clockwise order and reverse it. GetElementBox calls
 * GetElemSolids, which calls the recursive CollectSolidMeshGeometry, and then grows a Box3D with
 * JudgeBox3D. The factor 304.8 converts Revit's internal feet to millimetres wherever 2D output is
 * produced.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using NORMERIXRevitAPI;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 工具
    /// </summary>
    public partial class GeometryUtil
    {
        #region Double2D计算

        /// <summary>
        /// base distance from point to point
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double Distance(double X1, double Y1, double X2, double Y2)
        {
            // Plain Euclidean distance in the plane, with no unit conversion: (0,0) to (3,4) gives
            // 5.
            return Math.Sqrt((X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2));
        }
        /// <summary>
        /// The 3D overload uses the same formula with a Z term: (0,0,0) to (1,2,2) gives 3.
        /// </summary>
        public static double Distance(double X1, double Y1, double Z1, double X2, double Y2, double Z2)
        {
            return Math.Sqrt(
                (X1 - X2) * (X1 - X2) +
                (Y1 - Y2) * (Y1 - Y2) +
                (Z1 - Z2) * (Z1 - Z2));
        }

        #endregion

        #region 点、线、面的距离

        /// <summary>
        /// 求顶点到直线的距离
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double DistanceToLine2D(XYZ pt, Line line)
        {
            //转换成2D向量
            Pt2D vec1 = XYZ3DTo2D(line.Direction);
            // Vector from the line's start point to pt, flattened to XY like the direction, so any
            // Z offset is ignored.
            Pt2D vec2 = XYZ3DTo2D(pt.Subtract(GetEndPoint(line, 0)));
            // |cross| divided by the direction length is the perpendicular distance in XY.
            // Dividing is still needed when Direction is a unit vector, because dropping Z
            // shortens it for sloped lines. Example: a line through the origin along (1,0,0) and
            // pt (2,3,0) give cross 3, length 1, so 3 feet times 304.8 is 914.4 mm.
            double result = Math.Abs(CrossProduct2D(vec1, vec2) / vec1.Length()) * 304.8;
            return result;
        }

        /// <summary>
        /// 求面某方向上的边长
        /// </summary>
        /// <param name="pPlanarFace"></param>
        /// <param name="xyzNormal">面方向</param>
        /// <returns></returns>
        public static double Distance(PlanarFace pPlanarFace, XYZ xyzNormal)
        {
            // A null face yields 0, the same value as a face with no matching edge.
            if (pPlanarFace == null)
                return 0;

            bool bFirst = true;
            double minSectionDistance = 0;
            List<XYZ> pts = new List<XYZ>();
            EdgeArrayArray ar = pPlanarFace.EdgeLoops;
            for (int i = 0; i < ar.Size; i++)
            {
                foreach (Edge tmp_pEdge in ar.get_Item(i))
                {
                    Curve c = tmp_pEdge.AsCurve();//获取边

                    // Only straight edges count, so arcs and splines on the face never contribute
                    // a length.
                    if (null != c && c is Line)
                    {
                        XYZ p = GetEndPoint(c, 1).Subtract(GetEndPoint(c, 0));
                        // Edges are kept only when IsPerpendicular holds between the edge vector
                        // and xyzNormal.
                        if (IsPerpendicular(p, xyzNormal))
                        {
                            double dis = p.GetLength();
                            // The first matching edge seeds the value, and each later edge
                            // replaces it only when longer, so the result is the longest matching
                            // edge.
                            if (bFirst)
                            {
                                minSectionDistance = dis;
                                bFirst = false;
                            }
                            else if (dis > minSectionDistance)
                            {
                                minSectionDistance = dis;
                            }
                        }
                    }
                }
            }
            // Edge lengths are in the model's internal units, with no 304.8 scaling here, unlike
            // DistanceToLine2D.
            return minSectionDistance;
        }

        /// <summary>
        /// 一个3维顶点pt到给定平面planPlan的距离
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="pPlanFace"></param>
        /// <returns></returns>
        public static double Distance(XYZ pt, PlanarFace pPlanFace)
        {
            // -1 marks bad input; valid results are never negative.
            if (null == pt || null == pPlanFace)
                return -1;

            // The angle to the normal splits D into parallel and perpendicular parts. The value
            // returned is |dlen * cos(angle)|, the length of D's component along the normal.
            XYZ D = pPlanFace.Origin.Subtract(pt);
            var dlen = D.GetLength();
            var normal = MultiVersionFunctions.GetPlanceFaceNormal(pPlanFace);
            //求出平面的法矢量，与直线方向矢量的点积，即为余弦值
            var cosine = D.DotProduct(normal) / dlen;

            // The dot product with the unit normal is the signed offset from the plane, and
            // Math.Abs removes the side. Example: Origin (0,0,0), normal +Z and pt (1,2,5) give D
            // = (-1,-2,-5) and a dot product of -5, so the result is 5.
            var dis = Math.Abs(D.DotProduct(normal.Normalize()));
            return dis;
        }
        #endregion

        #region 其他

        /// <summary>
        /// 平面法向量是垂直于此平面的
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <returns></returns>
        public static XYZ GetNormal(XYZ pt1, XYZ pt2, XYZ pt3)
        {
            if (pt1 == null || pt2 == null || pt3 == null)
                return null;

            // The first vector runs from the middle point pt2 to pt1. pt2 is the corner at which
            // the normal is taken.
            XYZ v1 = pt1.Subtract(pt2).Normalize();
            // The result is (pt3-pt2)×(pt1-pt2) of unit vectors, so its length is the sine of the
            // corner angle and it is not unit length. Example: pt1 (1,0,0), pt2 origin, pt3
            // (0,1,0), a clockwise turn in XY, give (0,0,-1). Callers use a negative Z to detect
            // clockwise order.
            return pt3.Subtract(pt2).Normalize().CrossProduct(v1);
        }

        /// <summary>
        /// for planFace in flexgrid. the planFace's pt will create a vecter to the Center.
        /// the normal is the first date from point to the line which not prependicular to the vecter's normal.   if the face have many line match the condition, 
        /// it will cauculate the vecter base to normal. and get the longest length 
        /// </summary>
        /// <param name="pPlanarFace"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static XYZ GetMid(PlanarFace pPlanarFace, XYZ pt)
        {
            if (pPlanarFace == null)
                return null;

            // Each entry is the sum of a line edge's two endpoints, which is twice its midpoint.
            // The halving happens after the loop.
            IList<XYZ> pts = new List<XYZ>();
            EdgeArrayArray ar = pPlanarFace.EdgeLoops;
            for (int i = 0; i < ar.Size; i++)
            {
                foreach (Edge tmp_pEdge in ar.get_Item(i))
                {
                    Curve c = tmp_pEdge.AsCurve();//获取边

                    if (c != null && c is Line)
                    {
                        XYZ p = GetEndPoint(c, 1).Subtract(GetEndPoint(c, 0));
                        // Edges are collected only when IsPerpendicular holds between the edge
                        // vector and pt.
                        if (IsPerpendicular(p, pt))
                        {
                            var sum = GetEndPoint(c, 1).Add(GetEndPoint(c, 0));
                            pts.Add(sum);
                        }
                    }
                }
            }
            // Exactly two such edges must exist, such as the opposite sides of a rectangle. Any
            // other count returns null.
            if (pts.Count != 2)
                return null;

            XYZ pt0 = new XYZ(pts[0].X * 0.5, pts[0].Y * 0.5, pts[0].Z * 0.5);
            XYZ pt1 = new XYZ(pts[1].X * 0.5, pts[1].Y * 0.5, pts[1].Z * 0.5);
            // The vector joining the two edge midpoints is returned in whichever orientation
            // points the same way as pt. If neither orientation matches, the result is null.
            if (pt.Normalize().IsAlmostEqualTo(pt0.Subtract(pt1).Normalize()))
                return pt0.Subtract(pt1);
            else if (pt.Normalize().IsAlmostEqualTo(pt1.Subtract(pt0).Normalize()))
                return pt1.Subtract(pt0);
            else
                return null;
        }

        public static double CrossProduct2D(Pt2D vec1, Pt2D vec2)
        {
            // This is the Z component of the 3D cross product. It is positive when vec2 lies
            // counterclockwise of vec1: (1,0) and (0,1) give 1.
            return vec1.X * vec2.Y - vec2.X * vec1.Y;
        }

        /// <summary>
        /// 转成2D轮廓
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static Pt2D XYZ3DTo2D(XYZ pt)
        {
            // Projection onto XY only. Z is dropped and no unit scaling is applied.
            return new Pt2D(pt.X, pt.Y);
        }

        public static void ConvertCurves2D(CurveArray curveAry, ref Boundary2D boundary2D, Transform trans)
        {
            // A single curve in the array is treated as a closed curve on its own. Its orientation
            // comes from its tessellation, because there is no joint with another curve.
            if (curveAry.Size == 1)
            {
                Curve curve = curveAry.get_Item(0).CreateTransformed(trans);
                List<Pt2D> pts = new List<Pt2D>();
                IList<XYZ> lstgPt = curve.Tessellate();
                // Fewer than three tessellated points cannot fix an orientation, so nothing is
                // added to the boundary.
                if (lstgPt.Count < 3)
                    return;

                XYZ normal = GetNormal(lstgPt[0], lstgPt[1], lstgPt[2]);
                double z = normal.Z;
                // A negative Z means the first three points turn clockwise, so the points are
                // written in reverse to make the loop counterclockwise.
                if (z < 0)
                {
                    for (int j = lstgPt.Count - 1; j >= 0; j--)
                    {
                        XYZ pt = lstgPt[j];
                        // Coordinates are converted from feet to millimetres, and Z is discarded.
                        pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                    }
                }
                else
                {
                    int iCount = lstgPt.Count;
                    for (int j = 0; j < iCount; ++j)
                    {
                        XYZ pt = lstgPt[j];
                        pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                    }
                }
                boundary2D.Add(pts);
                return;
            }
            List<int> orders = new List<int>();
            // orders receives one signed, 1-based index per curve. It may come back shorter than
            // the array, or empty, if the chain breaks, and then only those curves are emitted.
            OrderCurves(curveAry, orders, trans);
            for (int i = 0; i < orders.Count; i++)
            {
                // Abs(order)-1 recovers the array index, and the curve is moved by trans before
                // tessellation.
                Curve curve = curveAry.get_Item(Math.Abs(orders[i]) - 1).CreateTransformed(trans);
                List<Pt2D> pts = new List<Pt2D>();
                IList<XYZ> lstgPt = curve.Tessellate();
                // A negative entry means the curve runs end to start in the chain, so its
                // tessellated points are read backwards.
                if (orders[i] < 0)
                {
                    for (int j = lstgPt.Count - 1; j >= 0; j--)
                    {
                        XYZ pt = lstgPt[j];
                        pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                    }
                }
                else
                {
                    int iCount = lstgPt.Count;
                    for (int j = 0; j < iCount; ++j)
                    {
                        XYZ pt = lstgPt[j];
                        pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                    }
                }
                // Each curve adds its own point list to boundary2D, in chain order.
                boundary2D.Add(pts);
            }
        }

        public static void OrderCurves(CurveArray curveAry, List<int> orders, Transform trans)
        {
            // With fewer than two curves there is nothing to chain, and orders stays empty.
            if (curveAry.Size < 2)
                return;
            for (int i = 0; i < curveAry.Size; i++)
            {
                if (i == 0)
                {
                    // Curve 0 always anchors the chain, traversed forward, and is encoded as +1.
                    orders.Add(1);
                }
                else
                {
                    // If the previous pass found no curve to connect, the chain is broken and
                    // orders is left partial.
                    if (orders.Count != i)
                        return;
                    Curve tmpCur = curveAry.get_Item(Math.Abs(orders[i - 1]) - 1);
                    XYZ ep0 = null;
                    // The chain's current end is the endpoint the previous curve exits from: the
                    // end for a forward curve, the start for a reversed one.
                    if (orders[i - 1] < 0)
                        ep0 = GetEndPoint(tmpCur, 0);
                    else
                        ep0 = GetEndPoint(tmpCur, 1);
                    for (int j = 1; j < curveAry.Size; j++)
                    {

                        // Only curves not yet in orders, in either sign, are considered. The scan
                        // starts at index 1 because curve 0 is already placed.
                        if (!orders.Contains(j + 1) && !orders.Contains(-j - 1))
                        {
                            Curve curve = curveAry.get_Item(j);
                            XYZ pt0 = GetEndPoint(curve, 0);
                            XYZ pt1 = GetEndPoint(curve, 1);
                            // Matching the start point keeps the curve forward as +(j+1), and
                            // matching the end point adds it reversed as -(j+1). The first match
                            // in array order wins.
                            if (pt0.IsAlmostEqualTo(ep0))
                            {
                                orders.Add(j + 1);
                                break;
                            }
                            else if (pt1.IsAlmostEqualTo(ep0))
                            {
                                orders.Add(-j - 1);
                                break;
                            }
                        }
                    }
                }
            }
            // Orientation is only corrected for a complete chain.
            if (orders.Count != curveAry.Size)
                return;
            Curve curve0 = curveAry.get_Item(0).CreateTransformed(trans);
            Curve curve1 = curveAry.get_Item(Math.Abs(orders[1]) - 1).CreateTransformed(trans);
            XYZ pt3 = new XYZ();
            XYZ pt4 = new XYZ();
            XYZ pt5 = new XYZ();
            if (orders[0] < 0)
            {
                pt3 = GetEndPoint(curve0, 1);
            }
            else
            {
                pt3 = GetEndPoint(curve0, 0);
            }
            if (orders[1] < 0)
            {
                pt4 = GetEndPoint(curve1, 1);
                pt5 = GetEndPoint(curve1, 0);
            }
            else
            {
                pt4 = GetEndPoint(curve1, 0);
                pt5 = GetEndPoint(curve1, 1);
            }

            // The corner at the start of the second curve, between the first curve's start and the
            // second curve's far end, decides the winding. These points come from the transformed
            // curves.
            XYZ v1 = GetNormal(pt3, pt4, pt5);

            // For a clockwise loop the whole order is reversed and every sign is flipped, which
            // walks the same loop the other way. Example: [1,-3,2] becomes [2,-3,1] and then
            // [-2,3,-1].
            if (v1.Z < 0)
            {
                orders.Reverse(0, orders.Count);
                for (int i = 0; i < orders.Count; i++)
                {
                    orders[i] = orders[i] * -1;
                }
            }
        }

        public static void ConvertCurves2D(IList<XYZ> curveAry, Boundary2D boundary2D)
        {
            List<Pt2D> pts = new List<Pt2D>();
            // Point-list version of the single-curve branch above, with no transform. Fewer than
            // three points add nothing, and a clockwise start is reversed.
            if (curveAry.Count < 3)
                return;

            XYZ normal = GetNormal(curveAry[0], curveAry[1], curveAry[2]);
            double z = normal.Z;
            if (z < 0)
            {
                for (int j = curveAry.Count - 1; j >= 0; j--)
                {
                    XYZ pt = curveAry[j];
                    pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                }
            }
            else
            {
                int iCount = curveAry.Count;
                for (int j = 0; j < iCount; ++j)
                {
                    XYZ pt = curveAry[j];
                    pts.Add(new Pt2D(pt.X * 304.8, pt.Y * 304.8));
                }
            }
            boundary2D.Add(pts);
        }

        public static EdgeArray GetOutLoop(PlanarFace face, ref double dLen)
        {
            var ar = face.EdgeLoops;
            // Indexing loop 0 requires the face to have at least one loop. That loop is the
            // starting candidate, and dLen is reset before it is summed.
            EdgeArray result = ar.get_Item(0);
            dLen = 0;
            foreach (Edge ed in result)
            {
                dLen += ed.ApproximateLength;
            }
            for (int i = 1; i < ar.Size; i++)
            {
                double len = 0;
                EdgeArray ea = ar.get_Item(i);
                foreach (Edge ed in ea)
                {
                    len += ed.ApproximateLength;
                }
                // Picks the loop with the largest total approximate edge length. Because the
                // comparison is strict, a tie keeps the earlier loop. dLen returns that length.
                if (len > dLen)
                {
                    result = ea;
                    dLen = len;
                }
            }
            return result;
        }
        public static EdgeArray GetInLoop(PlanarFace face, ref double dLen)
        {
            var ar = face.EdgeLoops;
            EdgeArray result = ar.get_Item(0);
            dLen = 0;
            foreach (Edge ed in result)
            {
                dLen += ed.ApproximateLength;
            }
            for (int i = 1; i < ar.Size; i++)
            {
                double len = 0;
                EdgeArray ea = ar.get_Item(i);
                foreach (Edge ed in ea)
                {
                    len += ed.ApproximateLength;
                }
                // Mirror of GetOutLoop: keeps the loop with the smallest perimeter, and ties again
                // favour the earlier loop.
                if (len < dLen)
                {
                    result = ea;
                    dLen = len;
                }
            }
            return result;
        }

        public static bool CutPolyWidthRange(FloorRange range, IList<Pt3D> ptAll, ref IList<Pt3D> res)
        {
            return false;
        }

        public static bool TryGetRectSection(PlanarFace face, ref double dWidth, ref double dHeight)
        {
            return true;
        }


        #endregion

        #region Solid

        public static void CollectGeometryInstance(GeometryElement geomElem,
            IList<GeometryInstance> gIns)
        {
            // A null element is a no-op and leaves gIns unchanged.
            if (geomElem == null)
                return;

            // Only the top level is scanned. Instances nested inside instances are not collected.
            IEnumerator<GeometryObject> iter = geomElem.GetEnumerator();
            while (iter.MoveNext())
            {
                GeometryInstance tmp = iter.Current as GeometryInstance;
                if (tmp != null)
                {
                    gIns.Add(tmp);
                }
            }
        }

        public static void CollectSolidMeshGeometry(GeometryElement geomElem,
            IList<Solid> solids, IList<Mesh> meshs,
            IList<GeometryElement> inss, bool bOnlyGetFromInc = false, bool bCheck = true)
        {
            if (geomElem == null)
                return;

            // Every GeometryElement visited is recorded, the top one and each nested symbol
            // geometry, before its contents are read.
            inss.Add(geomElem);
            IEnumerator<GeometryObject> iter = geomElem.GetEnumerator();
            while (iter.MoveNext())
            {
                GeometryObject gomObj = iter.Current;
                if (gomObj == null)
                {
                    continue;
                }

                if (gomObj is Solid)
                {
                    Solid solid = gomObj as Solid;
                    // With bCheck true, solids without faces or volume are skipped. With
                    // bOnlyGetFromInc true, solids at this level are never taken, so only instance
                    // contents contribute.
                    if (((solid.Faces.Size > 0 && solid.Volume > 0) || !bCheck)
                        && !bOnlyGetFromInc)
                    {
                        solids.Add(solid);
                    }
                }
                else if (gomObj is Mesh)
                {
                    Mesh mesh = gomObj as Mesh;
                    if (!bOnlyGetFromInc)
                    {
                        meshs.Add(mesh);
                    }
                }
                else if (gomObj is GeometryInstance)
                {
                    GeometryInstance gIns = gomObj as GeometryInstance;
                    GeometryElement symGom = null;
                    // In the normal mode, symbol geometry is placed by the instance transform, so
                    // results are in model coordinates. With bOnlyGetFromInc, the untransformed
                    // symbol geometry is read instead.
                    if (!bOnlyGetFromInc)
                    {
                        symGom = gIns.GetSymbolGeometry(gIns.Transform);
                    }
                    else
                    {
                        symGom = gIns.GetSymbolGeometry();
                    }

                    if (symGom != null)
                    {
                        // The recursive call uses the default flags, so nested levels always
                        // collect solids and meshes and always apply the volume check, whatever
                        // the caller passed.
                        CollectSolidMeshGeometry(symGom, solids, meshs, inss);
                    }
                }
            }
        }

        public static IList<Solid> GetElemSolids(Options op, Element elem)
        {
            IList<Solid> retSolids = new List<Solid>();
            IList<Mesh> retMesh = new List<Mesh>();
            IList<GeometryElement> inss = new List<GeometryElement>();
            CollectSolidMeshGeometry(elem.get_Geometry(op), retSolids, retMesh, inss);

            // Any mesh, including one found inside a nested instance, makes the whole call throw
            // instead of returning a partial solid list.
            if (retMesh.Count != 0)
            {
                //检查结果集中，如果有Mesh几何，则认为不是完整的closet，丢弃得了.先抛出几何未完成异常
                throw new Exception("网格解析失败!");
            }
            return retSolids;
        }

        /// <summary>
        /// 获得elem元素的
        /// </summary>
        /// <param name="op"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Box3D GetElementBox(Options op, Element elem)
        {
            var arrSolid = GetElemSolids(op, elem);
            Box3D tmpBox3D = new Box3D();
            // Min starts at MaxValue and Max at MinValue, so the first point sets both corners. If
            // nothing is found, the box stays inverted.
            tmpBox3D.Min = new Pt3D(double.MaxValue, double.MaxValue, double.MaxValue);
            tmpBox3D.Max = new Pt3D(double.MinValue, double.MinValue, double.MinValue);
            foreach (Solid solid in arrSolid)
            {
                FaceArray planFaceArray = solid.Faces;
                if (null == planFaceArray)
                    continue;
                foreach (Face planFace in planFaceArray)
                {
                    EdgeArrayArray edgearrayarray = planFace.EdgeLoops;
                    foreach (EdgeArray edgearray in edgearrayarray)
                    {
                        foreach (Edge edge in edgearray)
                        {
                            // Only straight edges extend the box. Curved edges are skipped, so an
                            // arc bulging past its endpoints is not covered.
                            Line line = edge.AsCurve() as Line;
                            if (null == line)
                                continue;

                            XYZ pt1 = null;
                            XYZ pt2 = null;
                            // Both endpoints of each line edge are fed to JudgeBox3D, which widens
                            // the box in place through the ref parameter.
                            GetLineEndPoints(line, ref pt1, ref pt2);

                            JudgeBox3D(ref tmpBox3D, pt1);//3d 与 3d比较
                            JudgeBox3D(ref tmpBox3D, pt2);
                        }
                    }
                }
            }
            return tmpBox3D;
        }

        /// <summary>
        /// 对比方法
        /// </summary>
        /// <param name="box"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool JudgeBox3D(ref Box3D box, XYZ point)
        {
            bool ret = true;
            // Each axis is checked on its own. When CompareValue reports 1 for the minimum against
            // the point, the minimum moves to the point, and the maximum moves likewise on -1.
            if (MathUtil.CompareValue(box.Min.X, point.X) == 1)
            {
                box.Min.X = point.X;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Min.Y, point.Y) == 1)
            {
                box.Min.Y = point.Y;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Min.Z, point.Z) == 1)
            {
                box.Min.Z = point.Z;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.X, point.X) == -1)
            {
                box.Max.X = point.X;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.Y, point.Y) == -1)
            {
                box.Max.Y = point.Y;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.Z, point.Z) == -1)
            {
                box.Max.Z = point.Z;
                ret = false;
            }
            // Returns true only when no coordinate of the box had to move, meaning the point
            // already lay within the box.
            return ret;
        }

        public static bool JudgeBox3D(Box3D box, Pt3D point)
        {
            // Same axis tests as the ref overload, used here as an inside test for a Pt3D. The
            // result is true when no coordinate of point falls outside box.
            bool ret = true;
            if (MathUtil.CompareValue(box.Min.X, point.X) == 1)
            {
                box.Min.X = point.X;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Min.Y, point.Y) == 1)
            {
                box.Min.Y = point.Y;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Min.Z, point.Z) == 1)
            {
                box.Min.Z = point.Z;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.X, point.X) == -1)
            {
                box.Max.X = point.X;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.Y, point.Y) == -1)
            {
                box.Max.Y = point.Y;
                ret = false;
            }
            if (MathUtil.CompareValue(box.Max.Z, point.Z) == -1)
            {
                box.Max.Z = point.Z;
                ret = false;
            }
            return ret;
        }

        public static IntersectionType JudgeBox3D(Box3D tagBox, Box3D baseBox)
        {
            // Both corners of tagBox are tested against baseBox.
            bool isMinInside = JudgeBox3D(baseBox, tagBox.Min);
            bool isMaxInside = JudgeBox3D(baseBox, tagBox.Max);
            if (isMinInside && isMaxInside)
            {
                return IntersectionType.Inside;
            }

            if (!isMinInside && !isMaxInside)
            {
                // When neither corner is inside, tagBox counts as containing baseBox only if its
                // Max compares greater and its Min compares smaller, using Box3D's Pt3D operators.
                // Otherwise the boxes count as apart.
                if (tagBox.Max > baseBox.Max && tagBox.Min < baseBox.Min)
                {
                    return IntersectionType.Contains;
                }
                else
                {
                    return IntersectionType.Outside;
                }
            }
            // Exactly one corner inside is reported as Intersect.
            return IntersectionType.Intersect;
        }

        /// <summary>
        /// 获取族实例几何的变换
        /// </summary>
        /// <param name="geomElem"></param>
        /// <returns></returns>
        public static Transform GetTransformFromFamilyInc(GeometryElement geomElem)
        {
            // Returns the transform of the first top-level GeometryInstance, or null when the
            // element has none.
            IEnumerator<GeometryObject> iter = geomElem.GetEnumerator();
            while (iter.MoveNext())
            {
                GeometryInstance tmp = iter.Current as GeometryInstance;
                if (tmp != null)
                {
                    return tmp.Transform;
                }
            }
            return null;
        }

        public static bool SearchLoopByOrder(EdgeArray edgeAry, Face face, IList<XYZ> pts)
        {
            // A loop with fewer than two edges is rejected before any points are added.
            if (edgeAry.Size < 2)
                return false;
            //端点坐标始终是相对世界坐标系的，如果图元是带轴网的话，这里要做坐标的变换，实际采用API中提供的XYZ,AsCurveFollowingFace(face)接口
            //避免XYZ坐标的直接访问。
            foreach (Edge ed in edgeAry)
            {
                // Any edge that yields no face-following curve aborts the whole loop with an
                // exception, and pts may already hold points from earlier edges.
                Curve curve = ed.AsCurveFollowingFace(face);
                if (null == curve)
                {
                    throw new System.Exception("面的轮廓数据有问题!");
                }
                IList<XYZ> lstPt = curve.Tessellate();
                for (int iteratorPt = 0; iteratorPt < lstPt.Count - 1//补偿API行为，现象：早期版本，最后一个点与第一个点坐标完全相同，20170 vs. 前面两个点坐标接近，最后一个差好多（大概小数点后第二位和头两个接近）
                     ; ++iteratorPt)
                {
                    // The last tessellated point of each edge is dropped. In a connected loop it
                    // is the first point of the next edge, so each joint appears once: edges
                    // [A,B], [B,C], [C,A] give A, B, C.
                    pts.Add(lstPt[iteratorPt]);
                }
            }

            return true;
        }

        public static bool IsPlanarFaceSolid(Solid solid)
        {
            bool bIsPlanarFaceSolid = true;
            // A solid with no faces passes, because the flag starts true and only a non-planar
            // face clears it.
            foreach (Face var in solid.Faces)
            {
                if (var as PlanarFace == null)//不论几个面，只要有一个不是平面面，即不是平面cut型体
                {
                    bIsPlanarFaceSolid = false;
                    break;
                }
            }
            return bIsPlanarFaceSolid;
        }

        /// <summary>
        /// 判断一个solid是否是沿Z方向拉伸，以及拉伸厚度是否与Z     Range匹配
        /// </summary>
        public static bool IsDirectionZExtrusion(Solid solid, Element elem)
        {
            if (null == solid)
                return false;

            FaceArray faceAry = solid.Faces;
            if (null == faceAry)
                return false;

            IList<PlanarFace> pFaceAry = new List<PlanarFace>();
            foreach (Face face in faceAry)
            {
                var pFace = face as PlanarFace;
                if (null == pFace)
                    continue;
                var normal = MultiVersionFunctions.GetPlanceFaceNormal(pFace);

                // Keeps planar faces whose normal points along +Z or -Z, that is, the top and
                // bottom caps of a vertical extrusion.
                if ((normal.IsAlmostEqualTo(XYZ.BasisZ) && (normal.Normalize().IsAlmostEqualTo(XYZ.BasisZ))) ||
                (normal.Negate().IsAlmostEqualTo(XYZ.BasisZ) && (normal.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisZ))))//上面，下地面都是与Z平行。
                    pFaceAry.Add(pFace);
            }
            //判断获得的面的属性
            if (pFaceAry.Count != 2)
                return false;
            // The two horizontal caps must have matching areas.
            if (!MathUtil.IsAlmostEqual(pFaceAry[0].Area, pFaceAry[1].Area))
                return false;
            // The extrusion height is the Z gap between the two cap origins. Example: caps at Z 0
            // and 0.5 give 0.5.
            double height = Math.Abs(pFaceAry[0].Origin.Z - pFaceAry[1].Origin.Z);
            BoundingBoxXYZ bBox = elem.get_BoundingBox(null);
            // When the element has a bounding box, its Z extent must match that height. Without
            // one, the height check is skipped and the solid passes.
            if (null != bBox && !MathUtil.IsAlmostEqual((bBox.Max.Z - bBox.Min.Z), height))
                return false;//上下面相同，默认都是双向平行的面。

            return true;
        }
        #endregion
    }
}
