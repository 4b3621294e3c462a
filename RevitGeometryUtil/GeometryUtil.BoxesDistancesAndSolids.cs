/*
 * Static helpers for Revit geometry. They build model-space bounding boxes from elements or
 * solids, and measure point, line and face distances. They flatten curve loops into 2D point lists
 * with counterclockwise winding, pick outer or inner edge loops, and gather solids and meshes from
 * nested geometry trees. They also classify axis-aligned boxes and test solids for planar or
 * vertical-extrusion shape. OrderCurves feeds ConvertCurves2D, and both use GetNormal's Z sign to
 * decide whether to reverse a traversal. CollectSolidMeshGeometry feeds GetElemSolids, which feeds
 * GetElementBox, which grows a Box3D through JudgeBox3D. No state is shared between calls; results
 * go into caller-supplied lists, boxes or ref values.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using GLDRevitAPI;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 几何尺寸工具类
    /// </summary>
    public partial class GeometryUtil
    {
        /// <summary>
        /// 获取构件列表的边界框
        /// </summary>
        /// <param name="elements">构件列表</param>
        /// <param name="tolerance">包围盒的增量</param>
        /// <returns>返回的box是模型坐标</returns>
        public static BoundingBoxXYZ GetBoundingBox(IEnumerable<Element> elements, double tolerance = 0.0)
        {
            // A null sequence yields null rather than an empty box; an empty sequence gets past
            // this check but fails later when the sorted lists are indexed.
            if (elements == null)
            {
                return null;
            }
            var box = new BoundingBoxXYZ();

            // Each element adds one value to each of these six lists, so all six always have the
            // same length.
            var minXs = new List<Double>();
            var minYs = new List<Double>();
            var minZs = new List<Double>();

            var maxXs = new List<Double>();
            var maxYs = new List<Double>();
            var maxZs = new List<Double>();
            foreach (var item in elements)
            {
                // Passing a null view asks Revit for the element's model-space box, so the result
                // is in model coordinates and no view crop applies.
                BoundingBoxXYZ bXyz = item.get_BoundingBox(null);
                minXs.Add(bXyz.Min.X);
                minYs.Add(bXyz.Min.Y);
                minZs.Add(bXyz.Min.Z);

                maxXs.Add(bXyz.Max.X);
                maxYs.Add(bXyz.Max.Y);
                maxZs.Add(bXyz.Max.Z);
            }
            //从小到大排序
            minXs.Sort();
            minYs.Sort();
            minZs.Sort();

            maxXs.Sort();
            maxYs.Sort();
            maxZs.Sort();

            // After the ascending sorts, index 0 holds the smallest minimum on each axis and the
            // last index holds the largest maximum. Example: minimum X values 2 and -1, maximum X
            // values 5 and 3, tolerance 0.5 give Min.X = -1.5 and Max.X = 5.5. With no elements,
            // index 0 does not exist and ArgumentOutOfRangeException is thrown.
            var ptMinXyz = new XYZ(minXs[0] - tolerance, minYs[0] - tolerance, minZs[0] - tolerance);
            // maxXs.Count serves as the last index for the Y and Z lists too, which holds because
            // all six lists grow together.
            var ptMaxXyz = new XYZ(maxXs[maxXs.Count - 1] + tolerance, maxYs[maxXs.Count - 1] + tolerance, maxZs[maxXs.Count - 1] + tolerance);

            box.Min = ptMinXyz;
            box.Max = ptMaxXyz;

            return box;
        }

        /// <summary>
        /// 构件实体列表的BoundingBox
        /// </summary>
        /// <param name="solids">构件实体列表</param>
        /// <param name="tolerance">包围盒的增量</param>
        /// <returns>返回的box是模型坐标</returns>
        public static BoundingBoxXYZ GetBoundingBox(IList<Solid> solids, double tolerance = 0.0)
        {
            // Same min/max reduction as the element overload, but each solid's box is first mapped
            // into model coordinates. The tolerance pads every side equally.
            var minXs = new List<Double>();
            var minYs = new List<Double>();
            var minZs = new List<Double>();

            var maxXs = new List<Double>();
            var maxYs = new List<Double>();
            var maxZs = new List<Double>();
            foreach (var item in solids)
            {
                BoundingBoxXYZ bXyz = item.GetBoundingBox();
                // Solid.GetBoundingBox reports Min and Max in the box's own frame, so both corners
                // go through its Transform before their coordinates are compared.
                XYZ minPt = bXyz.Transform.OfPoint(bXyz.Min);
                XYZ maxPt = bXyz.Transform.OfPoint(bXyz.Max);

                minXs.Add(minPt.X);
                minYs.Add(minPt.Y);
                minZs.Add(minPt.Z);

                maxXs.Add(maxPt.X);
                maxYs.Add(maxPt.Y);
                maxZs.Add(maxPt.Z);
            }
            //从小到大排序
            minXs.Sort();
            minYs.Sort();
            minZs.Sort();

            maxXs.Sort();
            maxYs.Sort();
            maxZs.Sort();
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            // With an empty solids list, index 0 does not exist and this line throws.
            XYZ ptMinXyz = new XYZ(minXs[0] - tolerance, minYs[0] - tolerance, minZs[0] - tolerance);
            XYZ ptMaxXyz = new XYZ(maxXs[maxXs.Count - 1] + tolerance, maxYs[maxXs.Count - 1] + tolerance, maxZs[maxXs.Count - 1] + tolerance);

            box.Min = ptMinXyz;
            box.Max = ptMaxXyz;

            return box;
        }

        /// <summary>
        /// 求两点之间的距离--3维的空间中
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double Distance(XYZ pt1, XYZ pt2)
        {
            // -1 is returned as an out-of-band value, since any real distance is zero or more.
            if (null == pt1 || null == pt2)
            {
                return -1.0;
            }

            return pt1.DistanceTo(pt2);
        }

        /// <summary>
        /// 二维平面上两点之间的距离
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double Distance(double X1, double Y1, double X2, double Y2)
        {
            // Plain Euclidean distance in the XY plane. Example: (0,0) to (3,4) gives 5.
            return Math.Sqrt((X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2));
        }

        /// <summary>
        /// 三维空间坐标中求点与点之间的距离
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="Z1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <param name="Z2"></param>
        /// <returns></returns>
        public static double Distance(double X1, double Y1, double Z1, double X2, double Y2, double Z2)
        {
            // Euclidean distance in 3D. Example: (0,0,0) to (1,2,2) gives 3.
            return Math.Sqrt((X1 - X2) * (X1 - X2) + (Y1 - Y2) * (Y1 - Y2) + (Z1 - Z2) * (Z1 - Z2));
        }


        /// <summary>
        /// 点到直线的距离--2维平面上的一条垂线的长度
        /// </summary>
        /// <param name="pt">点[英尺单位]</param>
        /// <param name="line">直线[英尺单位]</param>
        /// <returns>点到直线的垂线距离[毫米]</returns>
        public static double DistanceToLine2D(XYZ pt, Line line)
        {
            // Z is dropped from both the line direction and the offset vector, so the distance is
            // measured in the XY projection. The offset runs from the line's endpoint at index 0
            // to the point.
            Pt2D dir = XYZ3DTo2D(line.Direction);
            Pt2D vecX = XYZ3DTo2D(pt.Subtract(GetEndPoint(line, 0)));

            // The 2D cross product equals |dir|·|vec|·sinθ; dividing by |dir| leaves the
            // perpendicular length. Example: direction (1,0) and point (3,4) relative to the start
            // give cross 4, length 1, distance 4 before scaling. The result is then multiplied by
            // MathUtil.LinearScale.
            return Math.Abs(CrossProduct2D(dir, vecX) / dir.Length()) * MathUtil.LinearScale;
        }

        /// <summary>
        /// 两个面之间的距离--取最大值
        /// </summary>
        /// <param name="pPlanarFace"></param>
        /// <param name="xyzNormal"></param>
        /// <returns>[英尺单位]</returns>
        public static double Distance(PlanarFace pPlanarFace, XYZ xyzNormal)
        {
            // Returns the longest straight edge of the face that is perpendicular to xyzNormal,
            // searched over every edge loop. A null face, or a face with no qualifying straight
            // edge, gives 0.
            if (null == pPlanarFace)
            {
                return 0.0;
            }
            bool bFirst = true;
            double dMaxLen = 0.0;

            EdgeArrayArray edgeArrayArray = pPlanarFace.EdgeLoops;
            for (int i = 0; i < edgeArrayArray.Size; i++)
            {
                foreach (Edge edge in edgeArrayArray[i])
                {
                    Curve curve = edge.AsCurve();
                    if (null == curve || !(curve is Line))
                    {
                        continue;
                    }

                    // Only Line edges are considered, so arcs and splines never contribute. The
                    // chord from endpoint 0 to endpoint 1 is both the direction tested and the
                    // length kept.
                    XYZ dirSubVec = GetEndPoint(curve, 1).Subtract(GetEndPoint(curve, 0));
                    if (!IsPerpendicular(dirSubVec, xyzNormal))
                    {
                        continue;
                    }

                    double dlen = dirSubVec.GetLength();
                    // Lengths are never negative, so seeding with the first match and then keeping
                    // larger ones gives the maximum; ties keep the earlier edge's value.
                    if (bFirst)
                    {
                        dMaxLen = dlen;
                        bFirst = false;
                    }
                    else
                    {
                        if (dlen > dMaxLen)
                        {
                            dMaxLen = dlen;
                        }
                    }
                }
            }
            return dMaxLen;
        }

        /// <summary>
        /// 点到平面的距离
        /// </summary>
        /// <param name="pt"></param>[英尺单位]
        /// <param name="pPlanFace"></param>
        /// <returns>[英尺单位]</returns>
        public static double Distance(XYZ pt, PlanarFace pPlanFace)
        {
            // -1 marks null input, which no real distance can equal.
            if (null == pt || null == pPlanFace)
            {
                return -1;
            }

            // The result is the length of vec's component along the face normal.
            XYZ vec = pPlanFace.Origin.Subtract(pt);
            // The normal is normalized before the dot product, so the result is a true length
            // whichever side of the plane the point is on. Example: origin at Z=0, normal (0,0,2),
            // point (5,5,3) gives 3.
            return Math.Abs(vec.DotProduct(MultiVersionFunctions.GetPlanceFaceNormal(pPlanFace).Normalize()));
        }
        /// <summary>
        /// 计算转角的法向量--通过右手坐标系(已经使用到)
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <returns></returns>
        public static XYZ GetNormal(XYZ pt1, XYZ pt2, XYZ pt3)
        {
            // Builds unit vectors from the corner pt2 toward pt1 and toward pt3, and returns vec2
            // × vec1, whose length is the sine of the corner angle and is not normalized. Null in
            // any point gives null.
            if (null == pt1 || null == pt2 || null == pt3)
            {
                return null;
            }

            XYZ vec1 = pt1.Subtract(pt2).Normalize();
            XYZ vec2 = pt3.Subtract(pt2).Normalize();
            // Example: pt1=(1,0,0), pt2=origin, pt3=(0,1,0) gives (0,0,-1). So a clockwise turn
            // pt1→pt2→pt3 in the XY plane yields negative Z, which the 2D converters use to decide
            // on reversal. Collinear points give a zero vector, whose Z is not negative.
            return vec2.CrossProduct(vec1);

        }
        /// <summary>
        /// 获取一个平面上，方向向量等于指定向量(草图模式创建墙的时候需要调用)
        /// </summary>
        /// <param name="pPlanarFace"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static XYZ GetMid(PlanarFace pPlanarFace, XYZ pt)
        {
            // pt is used as a direction, not a position. The method looks for exactly two straight
            // edges perpendicular to it and returns the vector between their midpoints, oriented
            // to match pt. Any other count of such edges gives null.
            if (null == pPlanarFace)
            {
                return null;
            }

            IList<XYZ> lstEnds = new List<XYZ>();
            EdgeArrayArray edgeArrayArray = pPlanarFace.EdgeLoops;

            for (int i = 0; i < edgeArrayArray.Size; i++)
            {
                foreach (Edge edge in edgeArrayArray[i])
                {
                    Curve curve = edge.AsCurve();
                    if (null == curve || !(curve is Line))
                    {
                        continue;
                    }

                    XYZ dirSubVec = GetEndPoint(curve, 1).Subtract(GetEndPoint(curve, 0));
                    if (!IsPerpendicular(dirSubVec, pt))
                    {
                        continue;
                    }

                    // The two endpoints are summed now and halved later, so each stored value is
                    // twice the edge's midpoint.
                    lstEnds.Add(GetEndPoint(curve, 1).Add(GetEndPoint(curve, 0)));
                }
            }

            // Example: a 4×2 rectangle in the XY plane with pt=(1,0,0) has two edges along Y at
            // x=0 and x=4, whose midpoints are (0,1,0) and (4,1,0).
            if (2 != lstEnds.Count)
            {
                return null;
            }

            XYZ p1 = new XYZ(lstEnds[0].X * 0.5, lstEnds[0].Y * 0.5, lstEnds[0].Z * 0.5);
            XYZ p2 = new XYZ(lstEnds[1].X * 0.5, lstEnds[1].Y * 0.5, lstEnds[1].Z * 0.5);

            // Whichever difference points the same way as pt is returned; in the example that is
            // (4,0,0). If the midpoint difference is not parallel to pt, for instance because the
            // edges are offset sideways, neither test matches and null is returned.
            if (pt.Normalize().IsAlmostEqualTo((p1.Subtract(p2)).Normalize()))
            {
                return p1.Subtract(p2);
            }
            else if (pt.Normalize().IsAlmostEqualTo((p2.Subtract(p1)).Normalize()))
            {
                return p2.Subtract(p1);
            }
            return null;
        }
        /// <summary>
        /// 2D向量的叉乘
        /// </summary>
        public static double CrossProduct2D(Pt2D vec1, Pt2D vec2)
        {
            // Z component of the 3D cross product of the two vectors. It is positive when vec2
            // lies counterclockwise from vec1; for example (1,0) and (0,1) give 1.
            return vec1.X * vec2.Y - vec2.X * vec1.Y;
        }
        /// <summary>
        /// 三维到二维坐标系
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static Pt2D XYZ3DTo2D(XYZ pt)
        {
            // Keeps X and Y unchanged and drops Z; no unit scaling is applied here.
            return new Pt2D(pt.X, pt.Y);
        }

        /// <summary>
        /// 将CurveArray类型专为二维数组--此处要先将坐标转换为构件坐标系，然后叠加转换矩阵的逆矩阵
        /// 有次序要求Curve的方向需要满足平面上右手法则
        /// </summary>
        /// <param name="curveAry"></param>转换前的曲线数组
        /// <param name="boundary2D"></param>
        /// <param name="trans"></param>转换坐标的传递
        public static void ConvertCurves2D(CurveArray curveAry, ref Boundary2D boundary2D, Transform trans)
        {

            // A single curve, typically a closed circle or ellipse, is treated as the whole loop.
            // Its tessellated points are written as one list, wound counterclockwise in the
            // transformed XY plane.
            if (curveAry.Size == 1)
            {
                Curve curve = curveAry[0].CreateTransformed(trans);
                List<Pt2D> lstPts = new List<Pt2D>();
                IList<XYZ> lst = curve.Tessellate();

                // Fewer than three points cannot define a turn direction, so nothing is added to
                // boundary2D in that case.
                if (lst.Count < 3)
                {
                    return;
                }

                XYZ v = GetNormal(lst[0], lst[1], lst[2]);
                // The turn at the first three points decides the winding. A negative Z means
                // clockwise, so the points are written in reverse order. Every point is scaled by
                // MathUtil.LinearScale and its Z is dropped.
                if (v.Z < 0)
                {
                    int c = lst.Count;
                    for (int i = c - 1; i >= 0; i--)
                    {
                        XYZ pt = lst[i];
                        lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                    }
                }
                else
                {
                    for (int i = 0, c = lst.Count; i < c; i++)
                    {
                        XYZ pt = lst[i];
                        lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                    }
                }
                boundary2D.Add(lstPts);
            }
            else
            {
                // Several curves are first chained by OrderCurves into signed 1-based indices.
                // Each curve is then tessellated separately and added to boundary2D as its own
                // point list, in chain order. If the chain is incomplete, only the ordered prefix
                // is written; an empty order list writes nothing.
                List<int> Orders = new List<int>();
                OrderCurves(curveAry, Orders, trans);
                for (int i = 0; i < Orders.Count; i++)
                {
                    // The absolute value gives the 1-based curve index, and a negative entry means
                    // the curve is walked from end to start, so its points are reversed.
                    Curve curve = curveAry[Math.Abs(Orders[i]) - 1].CreateTransformed(trans);
                    List<Pt2D> lstPts = new List<Pt2D>();
                    IList<XYZ> lst = curve.Tessellate();
                    if (Orders[i] < 0)
                    {
                        int c = lst.Count;
                        for (int j = c - 1; j >= 0; j--)
                        {
                            XYZ pt = lst[j];
                            lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                        }
                    }
                    else
                    {

                        for (int j = 0, c = lst.Count; j < c; j++)
                        {
                            XYZ pt = lst[j];
                            lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                        }
                    }
                    boundary2D.Add(lstPts);
                }
            }
        }


        /// <summary>
        /// 对曲线数组进行排序(终点连起始点，以终点点为依据，将收尾相连的曲线连起来)
        /// </summary>
        /// <param name="curveAry"></param>
        /// <param name="orders"></param>
        /// <param name="trans"></param>
        public static void OrderCurves(CurveArray curveAry, List<int> orders, Transform trans)
        {
            // Fills orders with signed 1-based indices. Entry k is the curve at position |k|-1,
            // walked start→end if k>0 and end→start if k<0. Arrays with fewer than two curves
            // leave orders untouched.
            if (curveAry.Size < 2)
            {
                return;
            }

            for (int i = 0; i < curveAry.Size; i++)
            {
                if (0 == i)
                {
                    // The first curve anchors the chain and is always walked forward at this
                    // stage.
                    orders.Add(1);
                }
                else
                {
                    // If the previous search found no neighbour, orders is shorter than i. The
                    // method stops and leaves a partial chain, which callers then process as it
                    // is.
                    if (orders.Count != i) //出错--认为曲线已经按照不方向排序好了
                    {
                        return;
                    }

                    Curve curveTemp = curveAry[Math.Abs(orders[i - 1]) - 1];

                    XYZ pt = null;
                    // The point to continue from is where the previous curve is left: its end when
                    // walked forward, its start when reversed.
                    if (orders[i - 1] < 0)
                    {
                        pt = GetEndPoint(curveTemp, 0);
                    }
                    else
                    {
                        pt = GetEndPoint(curveTemp, 1);
                    }

                    // Searches the unused curves in index order and takes the first one whose
                    // start or end matches, within IsAlmostEqualTo tolerance. If several curves
                    // meet at the same point, the lowest index wins. Matching uses the
                    // untransformed curves.
                    for (int j = 1; j < curveAry.Size; j++)
                    {
                        if (orders.Contains(j + 1) || orders.Contains(-1 * (j + 1)))
                        {
                            continue;
                        }
                        Curve crvLater = curveAry[j];
                        XYZ ptLater_Pt0 = GetEndPoint(crvLater, 0);
                        XYZ ptLater_Pt1 = GetEndPoint(crvLater, 1);
                        // A start match means the curve continues forward (+index); an end match
                        // means it must be walked backwards (-index).
                        if (ptLater_Pt0.IsAlmostEqualTo(pt))
                        {
                            orders.Add(j + 1);
                            break;
                        }
                        else if (ptLater_Pt1.IsAlmostEqualTo(pt))
                        {
                            orders.Add(-1 * (j + 1));
                            break;
                        }
                    }
                }
            }

            // If the last curve found no neighbour, the chain is incomplete. It is returned
            // without the winding correction below.
            if (orders.Count != curveAry.Size)
            {
                return;
            }

            // Winding is judged on the transformed curves, using the first corner only. pt1 is
            // where the first curve starts, pt2 is where the second curve starts (equal to the
            // first curve's exit), and pt3 is where the second curve ends.
            Curve crv = curveAry[0].CreateTransformed(trans);
            Curve crv1 = curveAry[Math.Abs(orders[1]) - 1].CreateTransformed(trans);
            //判断的方向
            var pt1 = new XYZ();
            var pt2 = new XYZ();
            var pt3 = new XYZ();
            if (orders[0] < 0)
            {
                pt1 = GetEndPoint(crv, 1);
            }
            else
            {
                pt1 = GetEndPoint(crv, 0);
            }

            if (orders[1] < 0)
            {
                pt2 = GetEndPoint(crv1, 1);
                pt3 = GetEndPoint(crv1, 0);
            }
            else
            {
                pt2 = GetEndPoint(crv1, 0);
                pt3 = GetEndPoint(crv1, 1);
            }

            XYZ v = GetNormal(pt1, pt2, pt3);

            // A clockwise first turn flips the whole loop: the order is reversed and every sign
            // negated, so each curve is walked the opposite way. Example: [1, -3, 2] becomes [2,
            // -3, 1] and then [-2, 3, -1].
            if (v.Z < 0)
            {
                orders.Reverse(0, orders.Count);
                for (int i = 0; i < orders.Count; i++)
                {
                    orders[i] = orders[i] * -1;
                }
            }
        }

        /// <summary>
        /// 将XYZ数组转换为Pt2D数组
        /// </summary>
        /// <param name="curveAry"></param>
        /// <param name="boundary2D"></param>
        public static void ConvertCurves2D(IList<XYZ> curveAry, Boundary2D boundary2D)
        {
            // Same winding rule as the single-curve branch of the CurveArray overload, applied to
            // points already given. No transform is applied, coordinates are scaled by
            // MathUtil.LinearScale, and fewer than three points add nothing.
            List<Pt2D> lstPts = new List<Pt2D>();
            if (curveAry.Count < 3)
            {
                return;
            }

            XYZ v = GetNormal(curveAry[0], curveAry[1], curveAry[2]);
            if (v.Z < 0)
            {
                int c = curveAry.Count;
                for (int i = c - 1; i >= 0; i--)
                {
                    XYZ pt = curveAry[i];
                    lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                }
            }
            else
            {
                for (int i = 0, c = curveAry.Count; i < c; i++)
                {
                    XYZ pt = curveAry[i];
                    lstPts.Add(new Pt2D(pt.X * MathUtil.LinearScale, pt.Y * MathUtil.LinearScale));
                }
            }
            boundary2D.Add(lstPts);
        }


        /// <summary>
        /// 获取外部轮廓
        /// </summary>
        /// <param name="face"></param>
        /// <param name="dLen">轮廓的长度</param>
        /// <returns></returns>
        public static EdgeArray GetOutLoop(PlanarFace face, ref double dLen)
        {
            // Treats the loop with the largest summed approximate edge length as the outer
            // boundary and writes that perimeter to dLen. Loop 0 is the starting candidate.
            EdgeArrayArray loops = face.EdgeLoops;

            EdgeArray tmpArr = loops[0];
            
            //从长度上进行比较最长的为外轮廓

            dLen = 0.0;
            //计算最长轮廓线
            foreach (Edge edge in tmpArr)
            {
                dLen += edge.ApproximateLength;
            }
            for (int i = 1; i < loops.Size; i++)
            {
                double tmpLen = 0.0;
                EdgeArray tmpId = loops[i];
                foreach (Edge edge in tmpId)
                {
                    tmpLen += edge.ApproximateLength;
                }

                // A strict comparison, so on equal perimeters the earlier loop is kept.
                if (tmpLen > dLen)
                {
                    tmpArr = tmpId;
                    dLen = tmpLen;
                }
            }
            return tmpArr;
        }
        /// <summary>
        /// 获取内部轮廓
        /// </summary>
        /// <param name="face"></param>
        /// <param name="dLen"></param>
        /// <returns></returns>
        public static EdgeArray GetInLoop(PlanarFace face, ref double dLen)
        {
            // Mirror of GetOutLoop: picks the loop with the smallest summed approximate edge
            // length and writes it to dLen. A face with a single loop returns that loop, even
            // though it is the outer one.
            EdgeArrayArray loops = face.EdgeLoops;

            EdgeArray tmpArr = loops[0];

            dLen = 0.0;
            foreach (Edge edge in tmpArr)
            {
                dLen += edge.ApproximateLength;
            }
            for (int i = 1; i < loops.Size; i++)
            {
                double tmpLen = 0.0;
                EdgeArray tmpId = loops[i];
                foreach (Edge edge in tmpId)
                {
                    tmpLen += edge.ApproximateLength;
                }

                // A strict comparison, so on equal perimeters the earlier loop is kept.
                if (tmpLen < dLen)
                {
                    tmpArr = tmpId;
                    dLen = tmpLen;
                }
            }

            return tmpArr;
        }

        /// <summary>
        /// 获取切分的Polygon数据
        /// </summary>

        /// <param name="range"></param>切割的坐标点
        /// <param name="ptAll"></param>从一个空间带某一个方向的剖截面得到的数据
        /// <param name="res"></param>存储切割结果的三维坐标数据源[转换完之后的值]
        /// <returns></returns>
        public static bool CutPolyWidthRange(FloorRange range, IList<Pt3D> ptAll, ref IList<Pt3D> res)
        {

            return false;
        }

        /// <summary>
        /// 矩形判断
        /// </summary>
        /// <param name="face"></param>
        /// <param name="dWidth"></param>
        /// <param name="dHeight"></param>
        /// <returns></returns>
        public static bool TryGetRectSection(PlanarFace face, ref double dWidth, ref double dHeight)
        {
            return true;
        }

        /// <summary>
        /// 收集Family主体构件的库Instance的几何信息
        /// </summary>
        /// <param name="geomElem"></param>
        /// <param name="gIns"></param>
        public static void CollectGeometryInstance(GeometryElement geomElem, IList<GeometryInstance> gIns)
        {
            // Appends, without clearing gIns, every GeometryInstance found directly in geomElem.
            // Instances nested inside another instance's geometry are not searched.
            if (null == geomElem)
            {
                return;
            }

            IEnumerator<GeometryObject> it = geomElem.GetEnumerator();
            while (it.MoveNext())
            {
                GeometryInstance geomInc = it.Current as GeometryInstance;
                if (null != geomInc)
                {
                    gIns.Add(geomInc);
                }
            }
        }

        /// <summary>
        /// 收集的(转换后的几何对象.相对当前Document下为同一坐标系)
        /// </summary>
        /// <param name="geomElem"></param>
        /// <param name="solids"></param>
        public static void CollectSolidMeshGeometry(GeometryElement geomElem, IList<Solid> solids, IList<Mesh> meshs, IList<GeometryElement> inss, bool bOnlyGetFromInc = false, bool bCheck = true)
        {
            // Recursively walks a geometry tree and appends solids and meshes to the caller's
            // lists. Every GeometryElement visited, the root included, is appended to inss.
            if (null == geomElem)
            {
                return;
            }

            inss.Add(geomElem);

            GeometryElement geomElemOrigin = geomElem;

            IEnumerator<GeometryObject> gitorOrg = geomElemOrigin.GetEnumerator();
            while (gitorOrg.MoveNext())
            {
                GeometryObject geomObj = gitorOrg.Current;
                if (geomObj == null)
                {
                    continue;
                }

                if (geomObj is Solid)
                {
                    Solid solid = geomObj as Solid;
                    // With bCheck set, solids lacking faces or volume are skipped; clearing bCheck
                    // keeps every solid. bOnlyGetFromInc suppresses solids found directly at this
                    // level.
                    if (((solid.Faces.Size > 0 && solid.Volume > 0) || !bCheck) && !bOnlyGetFromInc)
                    {
                        solids.Add(solid);
                    }
                }
                else if (geomObj is Mesh)
                {
                    Mesh g = geomObj as Mesh;
                    if (!bOnlyGetFromInc)
                    {
                        meshs.Add(g);
                    }
                }
                else if (geomObj is GeometryInstance)
                {
                    GeometryInstance geomInc = geomObj as GeometryInstance;
                    GeometryElement geometryElementTrans = null;

                    // Normally instance geometry is taken with the instance's own Transform
                    // applied. When only instance content is wanted, the untransformed symbol
                    // geometry is taken instead.
                    if (!bOnlyGetFromInc)
                    {
                        geometryElementTrans = geomInc.GetSymbolGeometry(geomInc.Transform);
                    }
                    else
                    {
                        geometryElementTrans = geomInc.GetSymbolGeometry();
                    }
                    if (null != geometryElementTrans)
                    {
                        // The recursive call passes bOnlyGetFromInc=false, so nested levels always
                        // contribute their solids and meshes. It omits bCheck, so nested solids
                        // are filtered by the default rule (bCheck=true).
                        CollectSolidMeshGeometry(geometryElementTrans, solids, meshs, inss, false);
                    }
                }
            }
        }

        /// <summary>
        /// 获取构件的实体列表
        /// </summary>
        /// <param name="op"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static IList<Solid> GetElemSolids(Options op, Element elem)
        {
            // Collects with default flags: instance geometry is transformed and empty solids are
            // skipped. A null geometry from get_Geometry simply yields an empty list.
            IList<Solid> lstSolids = new List<Solid>();
            IList<Mesh> lstMesh = new List<Mesh>();
            IList<GeometryElement> lstGeoElem = new List<GeometryElement>();
            CollectSolidMeshGeometry(elem.get_Geometry(op), lstSolids, lstMesh, lstGeoElem);
            // Mesh geometry is refused outright. Callers receive either a solid-only list or an
            // exception, never a partial result that ignores meshes.
            if (0 != lstMesh.Count)
            {
                throw new Exception("网格解析失败!");
            }
            return lstSolids;
        }

        /// <summary>
        /// 获取以为构件的boundingBox(没有进行旋转和平移)[记得使用的时候进行转化] 相对坐标[米制单位]
        /// </summary>
        /// <param name="op"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Box3D GetElementBox(Options op, Element elem)
        {
            // Builds a Box3D from the endpoints of every straight edge on every face of the
            // element's solids. Curved edges add no points, so arcs can bulge past the box.
            IList<Solid> lstSolids = GetElemSolids(op, elem);

            Box3D minMaxXyz = new Box3D();

            // The box starts inverted, Min at double.MaxValue and Max at double.MinValue, so the
            // first point sets both corners. If no straight edge is found, the inverted box is
            // returned.
            minMaxXyz.Min = new Pt3D(double.MaxValue, double.MaxValue, double.MaxValue);
            minMaxXyz.Max = new Pt3D(double.MinValue, double.MinValue, double.MinValue);
            foreach (var item in lstSolids)
            {
                FaceArray faceArray = item.Faces;
                if (null == faceArray)
                {
                    continue; //判空
                }

                foreach (Face face in faceArray)
                {
                    EdgeArrayArray edgeArr = face.EdgeLoops;
                    foreach (EdgeArray edgeArray in edgeArr)
                    {
                        foreach (Edge edge in edgeArray)
                        {
                            Curve curve = edge.AsCurve();
                            if (null != curve as Line)
                            {
                                XYZ start = null;
                                XYZ end = null;
                                GetLineEndPoints(curve as Line, ref start, ref end);
                                JudgeBox3D(ref minMaxXyz, start);
                                // The inside/outside result is ignored here; the call is used only
                                // for its side effect of widening minMaxXyz to include the point.
                                JudgeBox3D(ref minMaxXyz, end); //未进行微调
                            }
                        }
                    }
                }
            }

            return minMaxXyz;
        }

        /// <summary>
        /// 判断moveBox和baseBox的关系 相对坐标[米制单位]
        /// </summary>
        /// <param name="tagBox"></param>
        /// <param name="baseBox"></param>
        /// <returns></returns>
        public static IntersectionType JudgeBox3D(Box3D tagBox, Box3D baseBox)
        {
            // Both corners of tagBox are tested against baseBox. Both inside gives Inside, exactly
            // one inside gives Intersect, and neither inside gives Contains or Outside.
            bool bMinJudge = JudgeBox3D(baseBox, tagBox.Min);
            bool bMaxJudge = JudgeBox3D(baseBox, tagBox.Max);

            if (bMinJudge)
            {
                
                if (bMaxJudge)
                {
                    return IntersectionType.Inside;
                }
            }
            

            // With both corners outside, Contains is chosen only when tagBox's Max exceeds and its
            // Min falls below baseBox's, according to Pt3D's comparison operators. Otherwise the
            // result is Outside.
            if ((!bMinJudge) && (!bMaxJudge))
            {
                if ((tagBox.Max > baseBox.Max) && (tagBox.Min < baseBox.Min))
                {
                    return IntersectionType.Contains;
                }
                return IntersectionType.Outside;
            }
            return IntersectionType.Intersect;
        }

        /// <summary>
        /// 判断点是否在当前的长方体包围盒中 相对坐标[米制单位]
        /// </summary>
        /// <param name="box"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool JudgeBox3D(ref Box3D box, XYZ point)
        {
            // Tests each axis through MathUtil.CompareValue. A result of 1 for (Min, point) means
            // the point lies below Min, and a result of -1 for (Max, point) means it lies above
            // Max. Each failing bound is moved to the point and the result turns false, so the box
            // grows to include it. Example: box X range [0,2] and point X 3 set Max.X to 3 and
            // return false.
            bool bRes = true; //假设在范围内
            if (1 == MathUtil.CompareValue(box.Min.X, point.X))
            {
                box.Min.X = point.X;
                bRes = false;
            }
            if (1 == MathUtil.CompareValue(box.Min.Y, point.Y))
            {
                box.Min.Y = point.Y;
                bRes = false;
            }
            if (1 == MathUtil.CompareValue(box.Min.Z, point.Z))
            {
                box.Min.Z = point.Z;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.X, point.X))
            {
                box.Max.X = point.X;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.Y, point.Y))
            {
                box.Max.Y = point.Y;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.Z, point.Z))
            {
                box.Max.Z = point.Z;
                bRes = false;
            }

            return bRes;
        }
        /// <summary>
        ///  判断点是否在当前的长方体包围盒中 相对坐标[米制单位]
        /// </summary>
        /// <param name="box"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool JudgeBox3D(Box3D box, Pt3D point)
        {
            // Same per-axis test and widening as the ref XYZ overload, but for a Pt3D and a box
            // passed by value. It returns true only when the point is within all six bounds.
            bool bRes = true; //假设在范围内
            if (1 == MathUtil.CompareValue(box.Min.X, point.X))
            {
                box.Min.X = point.X;
                bRes = false;
            }
            if (1 == MathUtil.CompareValue(box.Min.Y, point.Y))
            {
                box.Min.Y = point.Y;
                bRes = false;
            }
            if (1 == MathUtil.CompareValue(box.Min.Z, point.Z))
            {
                box.Min.Z = point.Z;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.X, point.X))
            {
                box.Max.X = point.X;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.Y, point.Y))
            {
                box.Max.Y = point.Y;
                bRes = false;
            }
            if (-1 == MathUtil.CompareValue(box.Max.Z, point.Z))
            {
                box.Max.Z = point.Z;
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// 从Family的Incance获得的转化矩阵
        /// </summary>
        /// <param name="geomElem"></param>
        /// <returns></returns>
        public static Transform GetTransformFromFamilyInc(GeometryElement geomElem)
        {
            // Returns the Transform of the first GeometryInstance at the top level of geomElem, or
            // null when there is none. Nested levels are not searched.
            IEnumerator<GeometryObject> gitorOrg = geomElem.GetEnumerator();
            while (gitorOrg.MoveNext())
            {
                GeometryObject geomObj = gitorOrg.Current;

                GeometryInstance geomInc = geomObj as GeometryInstance;
                if (null != geomInc)
                {
                    return geomInc.Transform;
                }
            }
            return null;
        }

        /// <summary>
        /// 依次搜索几何数据
        /// </summary>
        /// <param name="edgeAry"></param>
        /// <param name="face"></param>
        /// <param name="pts"></param>
        /// <returns></returns>
        public static bool SearchLoopByOrder(EdgeArray edgeAry, Face face, IList<XYZ> pts)
        {
            // Loops with fewer than two edges are rejected before pts is touched.
            if (edgeAry.Size < 2)
            {
                return false;
            }

            foreach (var item in edgeAry)
            {
                // AsCurveFollowingFace orients each edge along the face's loop direction, so
                // consecutive tessellations join end to start. A null curve throws, and any points
                // already added remain in pts.
                Curve curve = (item as Edge).AsCurveFollowingFace(face);
                if (null == curve)
                {
                    throw new Exception("面的轮廓数据有问题!");
                }
                IList<XYZ> lst = curve.Tessellate(); //把curve离散成点的队列
                // The last point of each edge is skipped because it repeats the first point of the
                // next edge in a closed loop. Example: a square of four line edges gives four
                // corner points.
                for (int i = 0; i < lst.Count - 1; i++)
                {
                    pts.Add(lst[i]);
                }
            }

            return true;
        }

        /// <summary>
        /// 以平面棱台形状的Solid为构件的实体--判断是
        /// </summary>
        /// <param name="solid"></param>
        /// <returns></returns>
        public static bool IsPlanarFaceSolid(Solid solid)
        {
            // Returns false at the first face that is not a PlanarFace. A solid with no faces
            // passes as true.
            bool bRes = true; 
            FaceArray fs = solid.Faces;
            foreach (var item in fs)
            {
                PlanarFace pPlanarFace = item as PlanarFace;
                if (null == pPlanarFace)
                {    
                    bRes = false;
                    break;
                }
            }
            return bRes;
        }

        /// <summary>
        /// 以平面和曲面围成的面，其中一面向量和一面向量相反(判断依据)
        /// </summary>
        /// <param name="solid"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static bool IsDirectionZExtrusion(Solid solid, Element elem)
        {
            // Returns true only when the solid has exactly two horizontal planar faces of almost
            // equal area. When the element has a bounding box, the vertical gap between those
            // faces must also almost equal the box height; without a box, that height check is
            // skipped.
            if (null == solid)
            {
                return false;
            }

            FaceArray faces = solid.Faces;
            if (null == faces)
            {
                return false;
            }

            IList<PlanarFace> lstPlanarPFace = new List<PlanarFace>();
            foreach (Face face in faces)
            {
                PlanarFace pPlanarFace = face as PlanarFace;
                if (null == pPlanarFace)
                {
                    continue;
                }

                // A face counts as horizontal when its normal, or the negated normal, normalizes
                // to +Z. Top and bottom faces therefore both qualify.
                if (MultiVersionFunctions.GetPlanceFaceNormal(pPlanarFace).Normalize().IsAlmostEqualTo(XYZ.BasisZ) ||
                    MultiVersionFunctions.GetPlanceFaceNormal(pPlanarFace).Negate().Normalize().IsAlmostEqualTo(XYZ.BasisZ))//归一化
                {
                    lstPlanarPFace.Add(pPlanarFace);
                }
            }

            // A third horizontal face, such as a step on top, or unequal caps, such as a taper,
            // makes the shape fail the test.
            if (2 != lstPlanarPFace.Count || !MathUtil.IsAlmostEqual(lstPlanarPFace[0].Area, lstPlanarPFace[1].Area))
            {
                return false;
            }

            // For a horizontal plane, the Z of the face origin is the plane's height. Example:
            // caps at Z 0 and 0.5 on an element whose box spans 0.5 pass.
            double dZ = Math.Abs(lstPlanarPFace[0].Origin.Z - lstPlanarPFace[1].Origin.Z);
            BoundingBoxXYZ box = elem.get_BoundingBox(null);
            if (null != box)
            {
                double dHeight = box.Max.Z - box.Min.Z;
                if (!MathUtil.IsAlmostEqual(dHeight, dZ))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
