/*
 * Static helpers for Revit curves. They transform loops, project points and curves onto one
 * another, and trim one curve to the span another covers. They also measure overlap and distance
 * between parallel curves in plan, chain loose curves end to start, and build bounding boxes from
 * tessellated points. Plan-view checks flatten curves to Z = 0 through GetXYPlaneCurve before
 * comparing them, and the curve-collection bounding-box overloads tessellate each curve and hand
 * the points to the point overload. The methods keep no state.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    public static class CurveUtils
    {
        /// <summary>
        /// 转换初始线条
        /// </summary>
        public static IList<CurveLoop> TransformLoops(IList<CurveLoop> originLoops, Transform mat)
        {
            // Each loop is rebuilt from its curves in their original order, with the same
            // transform applied to every curve.
            IList<CurveLoop> loops = new List<CurveLoop>();
            foreach (CurveLoop loop in originLoops)
            {
                List<Curve> loopCurves = new List<Curve>();
                foreach (Curve curve in loop)
                {
                    Curve transCurve = curve.CreateTransformed(mat);
                    loopCurves.Add(transCurve);
                }
                CurveLoop transLoop = CurveLoop.Create(loopCurves);
                loops.Add(transLoop);
            }
            return loops;
        }
        /// <summary>
        /// 左边的线是高度很低时候的，考虑到弧的问题
        /// 先当左边的线是非圆弧
        /// </summary>
        public static XYZ GetProjectIntersectPt(XYZ pt, Curve right, bool unbound = false)
        {
            if (pt == null || right == null)
            {
                return null;
            }

            XYZ rightPt = right.GetEndPoint(0);
            // Shifts right vertically so its start point sits at pt's height, then makes it
            // unbound so a point beyond its ends still projects onto its extension.
            Transform transVer = Transform.CreateTranslation(new XYZ(0, 0, pt.Z - rightPt.Z));
            Curve newRight = right.CreateTransformed(transVer);
            newRight.MakeUnbound();
            // Every point of a circle is equally near its center, so projecting the center has no
            // single answer; in that case right's start point is returned at its own height.
            if (newRight is Arc && (newRight as Arc).Center.IsAlmostEqualTo(pt))
            {
                return rightPt;
            }
            else
            {
                // Projects pt onto the shifted copy, then projects that foot back onto an unbound
                // copy of the original right, bringing the result to right's own height; e.g.
                // right from (0,0,0) to (10,0,0) and pt (3,5,7) give (3,0,7) and then (3,0,0).
                IntersectionResult ret = newRight.Project(pt);
                //--- 因为转一次坐标控制不了精度的问题，所以多投影一次
                XYZ verPt = ret.XYZPoint;
                Curve curCurve = right.Clone();
                curCurve.MakeUnbound();
                ret = curCurve.Project(verPt);
                return ret.XYZPoint;
            }
        }

        /// <summary>
        /// 判断一条曲线是否首尾相连另一根曲线
        /// </summary>
        public static bool IsConnect(Curve left, Curve right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            XYZ leftStart = left.GetEndPoint(0);
            XYZ leftEnd = left.GetEndPoint(1);
            XYZ rightStart = right.GetEndPoint(0);
            XYZ rightEnd = right.GetEndPoint(1);

            // Any of the four start/end pairings counts, so curves touching end to end in either
            // direction connect, at the default tolerance of IsAlmostEqualTo.
            if (leftStart.IsAlmostEqualTo(rightStart) || leftEnd.IsAlmostEqualTo(rightStart)
                || leftStart.IsAlmostEqualTo(rightEnd) || leftEnd.IsAlmostEqualTo(rightEnd))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算所有直线的包围盒
        /// </summary>
        public static BoundingBoxXYZ CalCurvesBoundingBox(CurveArray array)
        {
            // Returns null for an empty array; otherwise each curve is tessellated, so arcs
            // contribute points along their bulge and not just their ends.
            if (array.Size < 1)
            {
                return null;
            }

            //默认是直线
            List<XYZ> totalXyzs = new List<XYZ>();
            foreach (Curve curve in array)
            {
                totalXyzs.AddRange(curve.Tessellate());
            }

            return CalCurvesBoundingBox(totalXyzs);
        }

        /// <summary>
        /// 计算所有直线的包围盒
        /// </summary>
        public static BoundingBoxXYZ CalCurvesBoundingBox(IList<Curve> array)
        {
            // Same as the CurveArray overload, for a list of curves.
            if (array.Count < 1)
            {
                return null;
            }

            //默认是直线
            List<XYZ> totalXyzs = new List<XYZ>();
            foreach (Curve curve in array)
            {
                totalXyzs.AddRange(curve.Tessellate());
            }

            return CalCurvesBoundingBox(totalXyzs);
        }

        /// <summary>
        /// 计算所有直线的包围盒
        /// </summary>
        public static BoundingBoxXYZ CalCurvesBoundingBox(IEnumerable<XYZ> xyzs)
        {
            if (xyzs.Count() < 1)
            {
                return null;
            }

            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            List<double> zs = new List<double>();
            foreach (XYZ pt in xyzs)
            {
                xs.Add(pt.X);
                ys.Add(pt.Y);
                zs.Add(pt.Z);
            }
            // After sorting each axis, the first and last values are that axis's minimum and
            // maximum; e.g. points (1,5,0) and (3,2,4) give Min (1,2,0) and Max (3,5,4).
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
        /// 左侧的线在水平投影上是比较高的，不能清掉左侧的线，要用左边的线。用右边的线投影左边相应的点，获取左边裁剪后的线
        /// 用了投影坐标（还没用剪裁后的线）
        /// 可以求出共线的公用部分
        /// 如果两个线不是一个类型不好相剪
        /// 因为Pro跟Revit的Bug，会造成直线只有一个点
        /// </summary>
        /// <param name="left">相剪线中的左边的线,返回这条线</param>
        /// <param name="right">删除这条线中用于剪裁右侧直线的部分，尽可能的减少右边的线</param>
        /// <returns>相剪后的线</returns>
        public static Curve InterceptCurve(Curve left, Curve right)
        {
            // A null on either side returns the other curve unchanged.
            if(left == null)
            {
                return right;
            }
            if (right == null)
            {
                return left;
            }

            //因为投影是瞬间投影，投影出来的结果并不是一个可并的Loop,所以要做处理
            if (left.GetType() != right.GetType())
            {
                // Curves of different kinds are not trimmed; left comes back as is.
                return left;
            }

            if (left is Line) //直线
            {
                XYZ a = XYZ.Zero;
                XYZ b = XYZ.Zero;
                XYZ left_start_pt = left.GetEndPoint(0);
                XYZ left_end_pt = left.GetEndPoint(1);

                // The clone of right stays bound, so Project clamps each foot to right's ends and
                // the result is the part of right that left's endpoints cover; e.g. right
                // (0,0,0)-(10,0,0) and left (2,1,0)-(15,1,0) give a line from (2,0,0) to (10,0,0).
                Line line = right.Clone() as Line;

                IntersectionResult ret = line.Project(left_start_pt);
                a = ret.XYZPoint;

                ret = line.Project(left_end_pt);
                b = ret.XYZPoint;

                //因为投影是瞬间投影，投影出来的结果并不是一个可并的Loop
                Curve curve;
                try
                {
                    // When both feet land on the same point the line is too short to create, and
                    // the caught exception returns right instead.
                    curve = Line.CreateBound(a, b);
                }
                catch
                {
                    return right;
                }

                return curve;
            }
            else if (left is Arc) //曲线
            {
                XYZ startPt = left.GetEndPoint(0);
                XYZ endPt = left.GetEndPoint(1);
                // Left's endpoints are projected onto right; if they meet at one point there is no
                // span to build, and right is returned.
                IntersectionResult ret = right.Project(startPt);
                startPt = ret.XYZPoint;
                ret = right.Project(endPt);
                endPt = ret.XYZPoint;

                if (startPt.IsAlmostEqualTo(endPt))
                {
                    return right;
                }

                // Arc.Create needs a third point on the arc between the ends, so the chord
                // midpoint is projected onto right. When the ends lie opposite each other the
                // midpoint is the center, which has no single projection, so a point a third of
                // the way along the chord is used instead.
                XYZ thirdPt = (startPt + endPt) / 2;
                if (thirdPt.IsAlmostEqualTo((right as Arc).Center))
                {
                    thirdPt = startPt + (endPt - startPt) / 3;
                }
                ret = right.Project(thirdPt);
                thirdPt = ret.XYZPoint;

                Curve curve;
                try
                {
                    curve = Arc.Create(startPt, endPt, thirdPt);
                }
                catch
                {
                    return right;
                }
                return curve;
            }
            else
            {
                return left;
            }
        }

        /// <summary>
        /// 获取线条的方向
        /// </summary>
        public static XYZ GetCurveDirection(Curve curve)
        {
            if (curve == null)
            {
                throw new InvalidOperationException();
            }
            else
            {
                // Lines give their own direction; any other curve gives the unit vector from its
                // start to its end, which ignores how it bends.
                if (curve is Line)
                {
                    return (curve as Line).Direction;
                }
                else
                {
                    return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
                }
            }
        }

        /// <summary>
        /// 左侧的线在水平投影上是比较高的，不能清掉左侧的线，要用左边的线。用右边的线投影左边相应的点，获取左边裁剪后的线
        /// 用了投影坐标（还没用剪裁后的线）
        /// 可以求出共线的公用部分
        /// </summary>
        public static double CalCurveOverlayLength(Curve left, Curve right)
        {
            XYZ left_start_pt = left.GetEndPoint(0);
            XYZ left_end_pt = left.GetEndPoint(1);

            // The length is the straight distance between the feet of left's endpoints on right,
            // clamped to right's ends. For an arc this is the chord, not the length along the arc,
            // and feet that coincide give 0.
            XYZ a = right.Project(left_start_pt).XYZPoint;
            XYZ b = right.Project(left_end_pt).XYZPoint;
            if (a.IsAlmostEqualTo(b))
            {
                return 0;
            }
            return a.DistanceTo(b);
        }

        /// <summary>
        /// 投影到XY平面是否平行
        /// </summary>
        public static bool IsParallerCurveInXYPlane(Curve left, Curve right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            //因为投影是瞬间投影，投影出来的结果并不是一个可并的Loop,所以要做处理
            if (left.GetType() != right.GetType())
            {
                return false;
            }

            if (left is Line) //直线
            {
                // Lines are flattened to Z = 0 and their plan directions compared with the fixed
                // angle tolerance passed to GeometryUtil.IsParallel; Line.CreateBound throws
                // inside GetXYPlaneCurve for a vertical line, whose flattened ends coincide.
                Line curLine = GetXYPlaneCurve(left) as Line;
                Line secLine = GetXYPlaneCurve(right) as Line;

                return GeometryUtil.IsParallel(curLine.Direction,secLine.Direction,0.05235987755982988);
            }
            else if (left is Arc) //曲线
            {
                Arc curArc = GetXYPlaneCurve(left) as Arc;
                Arc secArc = GetXYPlaneCurve(right) as Arc;
                // Arcs count as parallel only when their plan centers lie within 1e-4 of each
                // other, whatever their radii.
                if(curArc.Center.DistanceTo(secArc.Center) < Math.Pow(10,-4))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 连接线条
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static IList<Curve> ConnectLoop(IList<Curve> loop)
        {
            IList<Curve> result = new List<Curve>();
            List<Curve> loops = new List<Curve>();
            //copy
            loops.AddRange(loop);
            //Use first edge as starting basis
            Curve connect = loops[0];
            result.Add(connect);

            //Stop one loop Circulation,once loop
            int loop_execute = loops.Count;

            while (loops.Count > 0)
            {
                //排除掉原始填入,因为原始填入会等于count
                loop_execute--;
                // Each pass adds at most one curve, so Count - 1 passes can place every curve
                // after the first. A pass that finds no match still uses one up, so the loop
                // always ends.
                if (loop_execute < 1)
                {
                    break;
                }

                //--- 需要先检查小环上的每一段，因为是大环要检查小环
                for (int i = 0; i < loops.Count; i++)
                {
                    //遍历比较到大环起始那段也覆盖了,这种情况极少
                    if (connect == loops[i])
                    {
                        // The first curve is still in the working list and is dropped the first
                        // time it is scanned; i is stepped back so the curve that shifts into slot
                        // i is not skipped.
                        loops.RemoveAt(i);
                        i--;
                        continue;
                    }

                    //--- 小环上检查每一段连接情况
                    XYZ endPt = connect.GetEndPoint(1);
                    if (endPt.IsAlmostEqualTo(loops[i].GetEndPoint(0), 0.001))
                    {
                        connect = loops[i];
                        result.Add(connect);
                        loops.RemoveAt(i);
                        break;
                    }
                    else if (endPt.IsAlmostEqualTo(loops[i].GetEndPoint(1), 0.001))
                    {
                        // This match ends where the chain ends, so it is reversed to run onward
                        // from there; the result then holds a new curve, not the input one.
                        connect = loops[i].CreateReversed();
                        result.Add(connect);
                        loops.RemoveAt(i);
                        break;
                    }
                }
            }
            // All or nothing: if any curve could not be chained, the input list is returned as
            // given. E.g. A (0 to 1), B (2 to 1), C (2 to 0) yields A, B reversed, C.
            if (result.Count != loop.Count)
            {
                return loop;
            }

            return result;
        }

        /// <summary>
        /// 连接线条
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static CurveArray ConnectLoop(CurveArray loop)
        {
            // Same greedy chaining as the list overload, on a CurveArray; when chaining fails, the
            // original array object is returned.
            CurveArray result = new CurveArray();
            List<Curve> loops = new List<Curve>();
            //copy
            foreach (var curveItem in loop)
            {
                loops.Add(curveItem as Curve);
            }
            
            //Use first edge as starting basis
            Curve connect = loops[0];
            result.Append(connect);

            //Stop one loop Circulation,once loop
            int loop_execute = loops.Count;

            while (loops.Count > 0)
            {
                //排除掉原始填入,因为原始填入会等于count
                loop_execute--;
                if (loop_execute < 1)
                {
                    break;
                }

                //--- 需要先检查小环上的每一段，因为是大环要检查小环
                for (int i = 0; i < loops.Count; i++)
                {
                    //遍历比较到大环起始那段也覆盖了，这种情况极少
                    if (connect == loops[i])
                    {
                        loops.RemoveAt(i);
                        i--;
                        continue;
                    }

                    //--- 小环上检查每一段连接情况
                    XYZ endPt = connect.GetEndPoint(1);
                    if (endPt.IsAlmostEqualTo(loops[i].GetEndPoint(0), 0.001))
                    {
                        connect = loops[i];
                        result.Append(connect);
                        loops.RemoveAt(i);
                        break;
                    }
                    else if (endPt.IsAlmostEqualTo(loops[i].GetEndPoint(1), 0.001))
                    {
                        connect = loops[i].CreateReversed();
                        result.Append(connect);
                        loops.RemoveAt(i);
                        break;
                    }
                }
            }
            if (result.Size != loop.Size)
            {
                return loop;
            }

            return result;
        }

        /// <summary>
        /// 把直线变为多段线
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IList<XYZ> Tessellate(Line line ,int count = 100 )
        {
            XYZ unit = line.Direction;
            XYZ start = line.Origin;
            List<XYZ> pts = new List<XYZ>();
            // The points from line.Tessellate() come first, then count samples from line.Origin
            // along Direction at steps of Length / count, with i from 0 to count - 1; e.g. length
            // 10 and count 4 add points at 0, 2.5, 5 and 7.5.
            pts.AddRange(line.Tessellate());
            for (int i = 0; i < count; i++)
            {
                var pt = start + line.Length / (count * 1.0) * i * unit;
                pts.Add(pt);
            }
            return pts;
        }

        /// <summary>
        /// 投影到XY平面之后的曲线
        /// </summary>
        public static Curve GetXYPlaneCurve(Curve curve)
        {
            if (curve == null)
            {
                return null;
            }

            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);

            if (curve is Line)
            {
                // Only Z is dropped from both ends; Line.CreateBound throws when the flattened
                // ends coincide.
                return Line.CreateBound(new XYZ(start.X, start.Y, 0), new XYZ(end.X, end.Y, 0));
            }
            else if (curve is Arc)//--- 参数需满足start,end,pt三个点不共线，否则无法创建弧
            {
                // The normalized parameter 0.5 gives the arc's midpoint; Arc.Create throws when
                // the flattened start, end and midpoint are collinear, as for an arc in a vertical
                // plane. Curves other than lines and arcs give null.
                XYZ pt = curve.Evaluate(0.5, true);
                return Arc.Create(new XYZ(start.X, start.Y, 0), new XYZ(end.X, end.Y, 0), new XYZ(pt.X, pt.Y, 0));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 求解两条平行线的距离
        /// 一般容差判定在10-6；建议测值偏小，不会出问题
        /// 弧判定是不太准
        /// </summary>
        public static double CalParallerCurveXYDistance(Curve left, Curve right)
        {
            // Returns -1 when the curves differ in kind or are neither lines nor arcs; otherwise
            // only right's flattened start point is measured, so the curves are taken as parallel.
            if (left.GetType() != right.GetType())
            {
                return -1;
            }

            if (left is Line)
            {
                var curLeft = GetXYPlaneCurve(left) as Line;
                // Unbounding the flattened left makes Project give the perpendicular distance to
                // its infinite line, not to its nearest end.
                curLeft.MakeUnbound();
                var rightStart = right.GetEndPoint(0);
                return curLeft.Project(new XYZ(rightStart.X, rightStart.Y, 0)).Distance;
            }

            if (left is Arc)
            {
                Arc curArc = GetXYPlaneCurve(left) as Arc;

                XYZ start = curArc.GetEndPoint(0);
                XYZ end = curArc.GetEndPoint(1);

                XYZ mid = curArc.Evaluate(0.5, true);
                // Reflecting the midpoint through the center gives a point on the far side, so
                // curBackArc runs from end back to start the other way round and the two arcs
                // cover the whole circle. The smaller projection distance is then the distance to
                // the circle; e.g. radius 5 about the origin and right starting at (8,0) give 3.
                XYZ newMid = mid + (curArc.Center - mid) * 2;

                Arc curBackArc = Arc.Create(end, start, newMid);

                XYZ rightStart = right.GetEndPoint(0);
                return Math.Min(curArc.Project(new XYZ(rightStart.X, rightStart.Y, 0)).Distance,
                    curBackArc.Project(new XYZ(rightStart.X, rightStart.Y, 0)).Distance);
            }

            return -1;
        }

        /// <summary>
        /// 获取线条的中点
        /// </summary>
        public static XYZ GetCurveCenter(Curve curve)
        {
            // The middle tessellation point is picked by integer division: 7 points give index 3,
            // and for an even count the upper of the two middle points is taken.
            double dValue = Math.Floor(Convert.ToDouble(curve.Tessellate().Count / 2));
            int nValue = Convert.ToInt32(dValue);
            return curve.Tessellate()[nValue];
        }

        ///-----------------------edgeArray-----------------

        /// <summary>
        /// edgeArray转线条
        /// </summary>
        public static IList<Curve> ToCurves(EdgeArray edgeArray)
        {
            List<Curve> curves = new List<Curve>();
            foreach (Edge edge in edgeArray)
            {
                // Each edge's curve from AsCurve is collected in the array's order.
                curves.Add(edge.AsCurve());
            }
            return curves;
        }

        ///-----------------------curveArray-----------------
        /// <summary>
        /// curveArray转线条
        /// </summary>
        public static IList<Curve> ToCurves(CurveArray array)
        {
            List<Curve> edges = new List<Curve>();
            foreach (Curve edge in array)
            {
                // Copies references to the array's curves into a list, in order.
                edges.Add(edge);
            }
            return edges;
        }
    }
}
