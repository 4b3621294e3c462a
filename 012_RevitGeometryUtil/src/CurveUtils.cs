/*
 * Static helpers for Revit curves, mostly lines and arcs. They flatten curves to the XY plane,
 * project points and endpoints onto other curves, and build bounding boxes from tessellated sample
 * points. They also test connection and parallelism, and reorder a closed loop so each curve
 * starts where the previous one ends. Several methods handle only Line and Arc; some throw for
 * other curve types and others return null, -1 or an input unchanged. Endpoint checks use
 * XYZ.IsAlmostEqualTo, with its default tolerance unless 0.001 is passed as in ConnectLoop.
 * GetXYPlaneCurve is shared by the parallel test and the XY distance, so both see curves flattened
 * to Z = 0.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 
    /// 2019/08/08 V4.0.2 添加求取曲线投影交点方法GetProjectIntersectPt
    /// //2019/08/19 V4.1.1 修复GetProjectIntersectPt-弧线曲线机制
    /// //2019/09/03 V4.2.5 修复InterceptCurve 对闭合曲线的相交操作
    /// //2019/09/03 V4.2.5 修复CalCurveOverlayLength 当曲线重合投影为点时的处理
    /// //2019/09/03 V4.2.6 优化ConnectLoop的逻辑速度
    /// </summary>
    public static class CurveUtils
    {
        /// <summary>
        /// 求取点与曲线的投影
        /// 此投影方法是基于不带高度到曲线投影获取对应点，在投影无交点的时候默认使用点所在的高度。2019/08/08 V4.0.2
        /// </summary>
        /// <param name="pt">指定点</param>
        /// <param name="right">右曲线</param>
        /// <returns>交点</returns>
        public static XYZ GetProjectIntersectPt(XYZ pt, Curve right)
        {
            // Null input gives null rather than an exception; curve types other than Line and Arc
            // throw below.
            if (pt == null || right == null)
                return null;
            //2019/01/16 排除垂直二维投射之时，长度为0的二维线产生交点
            Curve horizonalL = null;
            if (right is Line)
            {
                XYZ endL = right.GetEndPoint(0);
                XYZ endR = right.GetEndPoint(1);
                endL = new XYZ(endL.X, endL.Y, pt.Z);
                endR = new XYZ(endR.X, endR.Y, pt.Z);
                // The curve is copied to the point's own height so the projection below happens in
                // the horizontal plane through pt.
                horizonalL = Line.CreateBound(endL, endR);
            }
            else if (right is Arc)
            {
                XYZ endL = right.GetEndPoint(0);
                XYZ endR = right.GetEndPoint(1);
                // The normalized mid-parameter point is used as the arc's third point so the
                // flattened arc follows the original rather than a guessed bulge.
                XYZ end = right.Evaluate(0.5, true); //2019/08/19 V3.9.9 基于曲线插值方法规避投影线不在弧线上的问题
                endL = new XYZ(endL.X, endL.Y, pt.Z);
                endR = new XYZ(endR.X, endR.Y, pt.Z);
                end = new XYZ(end.X, end.Y, pt.Z);
                horizonalL = Arc.Create(endL, endR, end);
            }
            else
                throw new InvalidOperationException("求取投影交点，只支持直线与弧线");
            // A vertical unbound line through pt's horizontal projection is intersected with the
            // original, unflattened curve, which recovers the curve's real height at that XY
            // location.
            Line vericalLine = Line.CreateUnbound(horizonalL.Project(pt).XYZPoint, XYZ.BasisZ);
            IntersectionResultArray output;
            vericalLine.Intersect(right, out output);
            //2019/06/14 技能 V3.9.6 修改neoX计算只拿第一个交点
            if (output != null && output.Size > 0)
            {
                foreach (IntersectionResult ir in output)
                {
                    // Only the first intersection is returned, whatever the array's order.
                    return ir.XYZPoint;
                }
            }
            // No intersection, for example when pt lies beyond the ends of the curve in plan,
            // gives null.
            return null;
        }

        /// <summary>
        /// 判断两条线是否首尾相连 注：连接需要保证两线相连的点都是曲线的端点
        /// </summary>
        /// <param name="left">指定曲线</param>
        /// <param name="right">指定曲线</param>
        /// <returns>两曲线是否共线</returns>
        public static bool IsConnect(Curve left, Curve right)
        {
            if (left == null || right == null)
                return false;
            XYZ endPt1_left = left.GetEndPoint(0);
            XYZ endPt2_left = left.GetEndPoint(1);
            XYZ endPt1_right = right.GetEndPoint(0);
            XYZ endPt2_right = right.GetEndPoint(1);
            // Any of the four endpoint pairings counts, so curves meeting end-to-end,
            // start-to-start or end-to-start are all connected; touching at an interior point is
            // not.
            if (endPt1_left.IsAlmostEqualTo(endPt1_right) || endPt1_left.IsAlmostEqualTo(endPt2_right) || endPt2_left.IsAlmostEqualTo(endPt1_right) || endPt2_left.IsAlmostEqualTo(endPt2_right))
                return true;
            return false;
        }

        /// <summary>
        /// 计算曲线包围盒 点必须均匀从曲线中取出
        /// </summary>
        /// <param name="array">曲线数组</param>
        /// <returns>曲线包围盒</returns>
        public static BoundingBoxXYZ CalCurvesBoundingBox(CurveArray array)
        {
            if (array.Size < 1)
                return null;
            //2019/01/14 V3.8.5 用以计算曲线中的采样点，用来求包围盒
            List<XYZ> tessellation = new List<XYZ>();
            foreach (Curve c in array)
                tessellation.AddRange(c.Tessellate());
            return CalCurvesBoundingBox(tessellation);
        }

        /// <summary>
        /// 计算曲线包围盒 点必须均匀从曲线中取出
        /// </summary>
        /// <param name="array">曲线集合</param>
        /// <returns>曲线包围盒</returns>
        public static BoundingBoxXYZ CalCurvesBoundingBox(IList<Curve> array)
        {
            if (array.Count < 1)
                return null;
            //2019/01/14 V3.8.5 用以计算曲线中的采样点，用来求包围盒
            List<XYZ> tessellation = new List<XYZ>();
            foreach (Curve c in array)
                tessellation.AddRange(c.Tessellate());
            return CalCurvesBoundingBox(tessellation);
        }

        /// <summary>
        /// 计算拆分为XYZ的点集
        /// </summary>
        /// <param name="xyzs">点集</param>
        /// <returns>XYZ包围盒</returns>
        public static BoundingBoxXYZ CalCurvesBoundingBox(IEnumerable<XYZ> xyzs)
        {
            // An empty set gives null rather than a degenerate box.
            if (xyzs.Count() < 1)
                return null;
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            List<double> zs = new List<double>();
            foreach (XYZ xyz in xyzs)
            {
                xs.Add(xyz.X);
                ys.Add(xyz.Y);
                zs.Add(xyz.Z);
            }
            // Each axis is sorted on its own, so Min and Max combine per-axis extremes. Example:
            // points (0,5,1) and (3,2,0) give Min (0,2,0) and Max (3,5,1).
            xs.Sort();
            ys.Sort();
            zs.Sort();
            return new BoundingBoxXYZ()
            {
                Min = new XYZ(xs.First(), ys.First(), zs.First()),
                Max = new XYZ(xs.Last(), ys.Last(), zs.Last())
            };
        }

        /// <summary>
        /// 获取相交曲线
        /// </summary>
        /// <param name="left">左侧曲线</param>
        /// <param name="right">右侧曲线</param>
        /// <returns>相交的曲线</returns>
        public static Curve InterceptCurve(Curve left, Curve right)
        {
            // A null side yields the other curve; curves of different types, or of a type other
            // than Line and Arc, yield left unchanged.
            if (left == null)
                return right;
            if (right == null)
                return left;
            if (left.GetType() != right.GetType())
                return left;
            if (left is Line)
            {
                XYZ start_Loc = XYZ.Zero;
                XYZ end_Loc = XYZ.Zero;
                XYZ start = left.GetEndPoint(0);
                XYZ end = left.GetEndPoint(1);
                Line curve2 = right.Clone() as Line;
                // Left's endpoints are projected onto the bound right line, so the result is the
                // stretch of right that lies alongside left.
                start_Loc = curve2.Project(start).XYZPoint;
                end_Loc = curve2.Project(end).XYZPoint;
                Curve curve;
                try
                {
                    curve = Line.CreateBound(start_Loc, end_Loc);
                }
                catch // 2019/09/03 V4.2.5 垂直投影之时出现投影过长导致创建曲线失败
                {
                    // If a line cannot be built between the two projected points, the whole right
                    // curve is returned instead.
                    curve = right;
                }
                return curve;
            }
            else if (left is Arc)
            {
                XYZ start = left.GetEndPoint(0);
                XYZ end = left.GetEndPoint(1);
                start = right.Project(start).XYZPoint;
                end = right.Project(end).XYZPoint;
                // If both endpoints project to the same point on the arc, there is no span to
                // rebuild, so right is returned.
                if (start.IsAlmostEqualTo(end))
                    return right;
                //2019/09/03 V4.2.5 修复InterceptCurve 对闭合曲线的相交操作
                XYZ tessellate = (start + end) / 2;
                // When the chord midpoint lands on the centre, every point of the arc is equally
                // near it, so projecting from there picks no definite point. The third point is
                // moved to one third of the chord instead.
                if(tessellate.IsAlmostEqualTo((right as Arc).Center))
                    tessellate = start + (end-start)/3; 
                tessellate = right.Project(tessellate).XYZPoint;
                Curve curve;
                try
                {
                    // Three points on right (two projected ends and one projected interior point)
                    // define the arc; if Arc.Create fails, right is returned.
                    curve = Arc.Create(start, end, tessellate);
                }
                catch // 2019/09/03 V4.2.5 垂直投影之时出现投影过长导致创建曲线失败
                {
                    curve = right;
                }
                return curve;
            }
            else
                return left;
        }

        /// <summary>
        /// 获取曲线方向
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <returns>曲线的方向向量</returns>
        public static XYZ GetCurveDirection(Curve curve)
        {
            if (curve == null)
                throw new InvalidOperationException();
            if (curve is Line)
                return (curve as Line).Direction;
            else
                return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        /// <summary>
        /// 计算曲线重叠部分的长度
        /// </summary>
        /// <param name="left">左侧曲线</param>
        /// <param name="right">右侧曲线</param>
        /// <returns>重叠部分的长度</returns>
        public static double CalCurveOverlayLength(Curve left, Curve right)
        {
            XYZ endL = left.GetEndPoint(0);
            XYZ endR = left.GetEndPoint(1);
            // Overlap is the straight distance between left's endpoints projected onto right, so
            // for arcs it is a chord length. Example: left from (0,0,0) to (10,0,0) and right from
            // (5,1,0) to (20,1,0) project to (5,1,0) and (10,1,0), giving 5.
            XYZ startP = right.Project(endL).XYZPoint;
            XYZ endP = right.Project(endR).XYZPoint;
            // Coinciding projections, as when left is perpendicular to right, give exactly 0.
            if (startP.IsAlmostEqualTo(endP))
                return 0;
            return startP.DistanceTo(endP);
        }

        /// <summary>
        /// 询问目标曲线是否在XY平面内与基准曲线平行
        /// </summary>
        /// <param name="left">基准</param>
        /// <param name="right">目标</param>
        /// <returns>目标曲线在XY平面内是否与另一条曲线平行</returns>
        public static bool IsParallerCurveInXYPlane(Curve left, Curve right)
        {
            if (left == null || right == null)
                return false;
            if (left.GetType() != right.GetType())
                return false;
            if (left is Line)
            {
                Line l = GetXYPlaneCurve(left) as Line;
                Line r = GetXYPlaneCurve(right) as Line;
                // Lines are compared only by their flattened directions, within the tolerance
                // passed to GeometryUtil.IsParallel.
                return GeometryUtil.IsParallel(l.Direction, r.Direction, 0.05235987755982988);
            }
            else if (left is Arc)
            {
                Arc l = GetXYPlaneCurve(left) as Arc;
                Arc r = GetXYPlaneCurve(right) as Arc;
                // Arcs count as parallel when their flattened centres lie within 1E-4 of each
                // other, that is when they are concentric in plan.
                if (l.Center.DistanceTo(r.Center) < Math.Pow(10, -4))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 计算闭合的线首尾相连
        /// </summary>
        /// <param name="loop">闭合线</param>
        /// <returns>需要首先相连的闭合线</returns>
        public static CurveArray ConnectLoop(CurveArray loop)
        {
            CurveArray newLoop = new CurveArray();
            List<Curve> curves = new List<Curve>();
            foreach (Curve curve in loop)
            {
                curves.Add(curve);
            }
            // The first curve seeds the chain and keeps its own direction; an empty CurveArray
            // makes this index throw.
            Curve current = curves[0];
            newLoop.Append(current);
            //删除计数 //2019/09/03 V4.2.6 优化ConnectLoop的逻辑速度
            int indexDelete = curves.Count;
            while (curves.Count > 0)
            {
                indexDelete--;
                if (indexDelete < 1)
                    break;
                for (int i = 0; i < curves.Count; i++)
                {
                    // Reference check that removes the seed curve from the pool on the first pass;
                    // later curves are removed when they are appended.
                    if (current == curves[i])
                    {
                        curves.RemoveAt(i);
                        i--;
                        continue;
                    }
                    XYZ currentEndPt = current.GetEndPoint(1);
                    if (currentEndPt.IsAlmostEqualTo(curves[i].GetEndPoint(0), 0.001))
                    {
                        current = (curves[i]);
                        newLoop.Append(current);
                        curves.RemoveAt(i);
                        break;
                    }
                    else if (currentEndPt.IsAlmostEqualTo(curves[i].GetEndPoint(1), 0.001))
                    {
                        // A curve that touches by its end is reversed so the chain keeps running
                        // start to end.
                        current = (curves[i].CreateReversed());
                        newLoop.Append(current);
                        curves.RemoveAt(i);
                        break;
                    }
                }
            }
            // If not every curve could be chained, the input loop is returned unchanged rather
            // than a partial loop.
            if (newLoop.Size != loop.Size)
                return loop;
            return newLoop;
        }

        /// <summary>
        /// 细分一个线段
        /// </summary>
        /// <param name="line">线段</param>
        /// <param name="count">细分段数</param>
        /// <returns>细分点</returns>
        public static IList<XYZ> Tessellate(Line line, int count = 100)
        {
            XYZ dirY = line.Direction;
            XYZ origin = line.Origin;
            List<XYZ> ps = new List<XYZ>();
            // The result begins with Revit's own tessellation points, followed by count evenly
            // spaced points, so it can hold duplicate positions.
            ps.AddRange(line.Tessellate());
            for (int i = 0; i < count; i++)
            {
                // Step i is i * Length / count from Origin along Direction. Example: length 8 and
                // count 4 give offsets 0, 2, 4 and 6; the far end is not among these steps.
                XYZ p = origin + line.Length / (count * 1.0) * i * dirY;
                ps.Add(p);
            }
            return ps;
        }

        /// <summary>
        /// 获取指定曲线向XY平面投影的曲线
        /// </summary>
        /// <param name="curve">指定曲线</param>
        /// <returns>向XY平面投影的曲线</returns>
        public static Curve GetXYPlaneCurve(Curve curve)
        {
            if (curve == null)
                return null;
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            if (curve is Line)
            {
                XYZ xyStart = new XYZ(start.X, start.Y, 0);
                XYZ xyEnd = new XYZ(end.X, end.Y, 0);
                // Lines are flattened by setting both endpoint Z values to 0.
                return Line.CreateBound(xyStart, xyEnd);
            }
            else if (curve is Arc)
            {
                XYZ tessellate = curve.Evaluate(0.5, true);
                XYZ xyStart = new XYZ(start.X, start.Y, 0);
                XYZ xyEnd = new XYZ(end.X, end.Y, 0);
                XYZ xyTessellate = new XYZ(tessellate.X, tessellate.Y, 0);
                // Arcs are rebuilt through the flattened endpoints and the flattened mid-parameter
                // point; other curve types give null.
                return Arc.Create(xyStart, xyEnd, xyTessellate);
            }
            return null;
        }

        /// <summary>
        /// 获取相平行曲线间的XY距离
        /// </summary>
        /// <param name="left">左侧曲线</param>
        /// <param name="right">右侧曲线</param>
        /// <returns>曲线间的最小XY距离</returns>
        public static double CalParallerCurveXYDistance(Curve left, Curve right)
        {
            if (left.GetType() != right.GetType())
                return -1;
            if (left is Line)
            {
                Line xyPlaneLine = GetXYPlaneCurve(left) as Line;
                // Unbounding the flattened line measures a perpendicular distance even when right
                // lies beyond left's ends.
                xyPlaneLine.MakeUnbound();
                XYZ rEnds = right.GetEndPoint(0);
                // Only right's start point is measured, after being flattened to Z = 0, which
                // assumes the curves are parallel.
                return xyPlaneLine.Project(new XYZ(rEnds.X, rEnds.Y, 0)).Distance;
            }
            else if (left is Arc)
            {
                Arc xyPlaneArc = GetXYPlaneCurve(left) as Arc;
                XYZ a = xyPlaneArc.GetEndPoint(0);
                XYZ b = xyPlaneArc.GetEndPoint(1);
                XYZ c = xyPlaneArc.Evaluate(0.5, true);
                // d is the point of the circle opposite the arc midpoint c, so the arc from b to a
                // through d covers the rest of the circle.
                XYZ d = c + (xyPlaneArc.Center - c) * 2;
                Arc otherSide = Arc.Create(b, a, d);
                XYZ rEnds = right.GetEndPoint(0);
                // Taking the smaller projection distance onto the two arcs gives the distance to
                // the full circle.
                return Math.Min(xyPlaneArc.Project(new XYZ(rEnds.X, rEnds.Y, 0)).Distance, otherSide.Project(new XYZ(rEnds.X, rEnds.Y, 0)).Distance);
            }
            return -1;
        }

        /// <summary>
        /// 获取曲线的中部的一点
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <returns>中部的一点</returns>
        public static XYZ GetCurveCenter(Curve curve)
        {
            // The integer division happens before the conversion, so Floor changes nothing. Five
            // samples give index 2, and four samples also give index 2.
            int index = Convert.ToInt32(Math.Floor(Convert.ToDouble(curve.Tessellate().Count / 2)));
            // The point is the middle sample in tessellation order, not necessarily at half the
            // curve's length.
            return curve.Tessellate()[index];
        }

        /// <summary>
        /// Curve集合转Curves
        /// </summary>
        /// <param name="edgeArray">Curve集合</param>
        /// <returns>Curves</returns>
        public static IList<Curve> ToCurves(EdgeArray edgeArray)
        {
            List<Curve> curves = new List<Curve>();
            foreach (Edge e in edgeArray)
                curves.Add(e.AsCurve());
            return curves;
        }

        /// <summary>
        /// CurveArray转Curves
        /// </summary>
        /// <param name="array">CurveArray</param>
        /// <returns>Curves</returns>
        public static IList<Curve> ToCurves(CurveArray array)
        {
            List<Curve> curves = new List<Curve>();
            foreach (Curve c in array)
                curves.Add(c);
            return curves;
        }
    }
}
