/*
 * Geometric helpers over MEPCurveExtend segments for joining pipe runs: measuring the acute angle
 * between two segments, merging nearly collinear ones, extending a segment to reach a point, and
 * finding where two segments meet. GetLineCrossPoint picks one of three results by the
 * intersection outcome and the angle: the true intersection, the point on the second line nearest
 * the first for skew lines, or a midpoint between the closest ends for near-parallel ones. Every
 * helper reads Start and End, so both must be set.
 */
using System;

namespace RevitExport.GALMEDEX
{
    class MEPCurveExtendFun
    {
        /// <summary>
        /// 计算夹角 范围0-90°
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static double CalLineAngle(MEPCurveExtend left, MEPCurveExtend right)
        {
            // Each segment's direction runs from Start to End.
            Autodesk.Revit.DB.Line line1 = Autodesk.Revit.DB.Line.CreateBound(left.Start, left.End);
            Autodesk.Revit.DB.Line line2 = Autodesk.Revit.DB.Line.CreateBound(right.Start, right.End);

            double dAngle = line1.Direction.AngleTo(line2.Direction);
            // Folding angles above 90° makes opposite directions count as parallel, so 170°
            // becomes 10°.
            if (dAngle > Math.PI * 0.5)
            {
                dAngle = Math.PI - dAngle;
            }
            return dAngle;
        }
        /// <summary>
        /// 判断mep是否共轴
        /// </summary>
        /// <param name="fir"></param>
        /// <param name="sec"></param>
        /// <returns></returns>
        public static MEPCurveExtend CombainMepCurve(MEPCurveExtend fir, MEPCurveExtend sec, double tolerance = -1)
        {
            //夹角判断
            if (CalLineAngle(fir, sec) > 2 * Math.PI / 180.0)
            {
                // Segments whose directions differ by more than 2° are not merged.
                return null;
            }

            Autodesk.Revit.DB.XYZ pt1_1 = fir.Start;
            Autodesk.Revit.DB.XYZ pt1_2 = fir.End;
            Autodesk.Revit.DB.XYZ pt2_1 = sec.Start;
            Autodesk.Revit.DB.XYZ pt2_2 = sec.End;
            // The four endpoint distances show which ends face each other, and the merged segment
            // spans the other two ends.
            double d1 = pt1_1.DistanceTo(pt2_1);
            double d2 = pt1_1.DistanceTo(pt2_2);
            double d3 = pt1_2.DistanceTo(pt2_1);
            double d4 = pt1_2.DistanceTo(pt2_2);

            // The merged segment takes the first segment's host.
            MEPCurveExtend combain = new MEPCurveExtend(fir.Host);
            //非相邻
            double dMin = Math.Min(Math.Min(d1, d2), Math.Min(d3, d4));
            // A tolerance of -1 disables the gap check; otherwise a closest-end gap above the
            // tolerance rejects the merge.
            if (tolerance != -1 && dMin > tolerance)
            {
                return null;
            }

            // For example, fir (0,0,0)-(5,0,0) and sec (6,0,0)-(10,0,0) give d3 = 1 as the
            // minimum, so the result is (0,0,0)-(10,0,0).
            if (RevitPublicFun.IsAlmostEqual(dMin, d1))
            {
                combain.Start = pt1_2;
                combain.End = pt2_2;
            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d2))
            {
                combain.Start = pt1_2;
                combain.End = pt2_1;
            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d3))
            {
                combain.Start = pt1_1;
                combain.End = pt2_2;

            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d4))
            {
                combain.Start = pt1_1;
                combain.End = pt2_1;
            }
            // A merged segment whose ends coincide cannot form a line and yields null.
            try
            {
                Autodesk.Revit.DB.Line.CreateBound(combain.Start, combain.End);
            }
            catch (Exception)
            {
                return null;
            }
            return combain;
        }
        /// <summary>
        /// 求线段交点
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.XYZ GetLineCrossPoint(MEPCurveExtend left, MEPCurveExtend right)
        {
            if (left == null || right == null)
            {
                return null;
            }

            Autodesk.Revit.DB.Line lineLeft = Autodesk.Revit.DB.Line.CreateBound(left.Start, left.End);
            Autodesk.Revit.DB.Line lineRight = Autodesk.Revit.DB.Line.CreateBound(right.Start, right.End);
            // Unbounding both lines lets the intersection lie beyond either segment's ends.
            lineLeft.MakeUnbound();
            lineRight.MakeUnbound();
            Autodesk.Revit.DB.IntersectionResultArray res = new Autodesk.Revit.DB.IntersectionResultArray();
            var iue = lineLeft.Intersect(lineRight, out res);
            // The angle decides whether an intersection is used; at 5° or less, the lines are
            // handled as parallel.
            double dAngle = CalLineAngle(left, right);
            switch (iue)
            {
                // Equal or Overlap with a result and more than 5° returns the computed
                // intersection; coincident or shallow cases fall back to the midpoint of the
                // closest ends.
                case Autodesk.Revit.DB.SetComparisonResult.Equal:
                case Autodesk.Revit.DB.SetComparisonResult.Overlap:
                    if (res != null && res.Size > 0 && dAngle > 5 * Math.PI / 180.0)
                    {
                        return res[0].XYZPoint;
                    }
                    else
                    {
                        return GetParallelCrossPoint(left, right);
                    }
                // Lines that do not meet are handled as skew when more than 5° apart, and
                // otherwise as parallel.
                default:
                    {
                        if (dAngle > 5 * Math.PI / 180.0)
                        {
                            return GetNoncoplanarCrossPoint(left, right);
                        }
                        else
                        {
                            return GetParallelCrossPoint(left, right);
                        }
                    }

            }

        }
        /// <summary>
        /// 延长mep，使其与指定点相交
        /// </summary>
        /// <param name="ptExtend"></param>
        /// <param name="extend"></param>
        public static void ExtendCurve(Autodesk.Revit.DB.XYZ ptExtend, ref MEPCurveExtend extend)
        {
            Autodesk.Revit.DB.XYZ ptStart = extend.Start;
            Autodesk.Revit.DB.XYZ ptEnd = extend.End;
            Autodesk.Revit.DB.Line lineOrign = Autodesk.Revit.DB.Line.CreateBound(ptStart, ptEnd);
            Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(ptStart, ptEnd);
            line.MakeUnbound();
            // Projecting onto the unbounded line lets a point beyond the segment still get a foot.
            var ret = line.Project(ptExtend);
            // Only a projection outside the original segment changes anything; a foot inside the
            // segment leaves it as is.
            if (ret != null && !lineOrign.IsInside(ret.Parameter))
            {
                var ptPjt = ret.XYZPoint;

                // The nearer endpoint is replaced by the foot, so segment (0,0,0)-(10,0,0) and
                // point (12,2,0) give End (12,0,0).
                if (ptPjt.DistanceTo(ptStart) < ptPjt.DistanceTo(ptEnd))
                {
                    extend.Start = ptPjt;
                    extend.End = ptEnd;
                }
                else
                {
                    extend.Start = ptStart;
                    extend.End = ptPjt;
                }
            }

            // If the new segment is degenerate, the original endpoints are restored.
            try
            {
                Autodesk.Revit.DB.Line.CreateBound(extend.Start, extend.End);
            }
            catch
            {
                extend.Start = ptStart;
                extend.End = ptEnd;
            }
        }
        /// <summary>
        /// 求非共面线段交点
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.XYZ GetNoncoplanarCrossPoint(MEPCurveExtend left, MEPCurveExtend right)
        {
            Autodesk.Revit.DB.XYZ ptRes = null;
            Autodesk.Revit.DB.Line linePjt = Autodesk.Revit.DB.Line.CreateBound(right.Start, right.End);
            linePjt.MakeUnbound();
            Autodesk.Revit.DB.XYZ left_pt1 = left.Start;
            Autodesk.Revit.DB.XYZ left_pt2 = left.End;
            Autodesk.Revit.DB.XYZ right_pt1 = right.Start;
            Autodesk.Revit.DB.XYZ right_pt2 = right.End;
            Autodesk.Revit.DB.XYZ V1 = (left_pt2 - left_pt1).Normalize();
            Autodesk.Revit.DB.XYZ V2 = (right_pt2 - right_pt1).Normalize();
            // n is perpendicular to both directions; GetLineCrossPoint calls this method only
            // above 5°, which keeps n nonzero.
            Autodesk.Revit.DB.XYZ n = V1.CrossProduct(V2);
            //法相量构造辅助面
            double A1 = n.X;
            double B1 = n.Y;
            double C1 = n.Z;
            // D1 puts right.Start on the plane, and since n is perpendicular to right's direction,
            // the whole right line lies in that plane.
            double D1 = -(n.X * right_pt1.X + n.Y * right_pt1.Y + n.Z * right_pt1.Z);
            AuxiliaryPlane pPlane = new AuxiliaryPlane(A1, B1, C1, D1);
            //计算垂点并求出投影线
            Autodesk.Revit.DB.XYZ pt1 = pPlane.getPtPjt(left.Start);
            Autodesk.Revit.DB.XYZ pt2 = pPlane.getPtPjt(left.End);

            Autodesk.Revit.DB.Line lineStartPjt = Autodesk.Revit.DB.Line.CreateBound(pt1, pt2);
            lineStartPjt.MakeUnbound();
            Autodesk.Revit.DB.IntersectionResultArray res = null;
            linePjt.Intersect(lineStartPjt, out res);
            // When there is no intersection result, the return value stays null.
            if (res != null)
            {
                ptRes = res[0].XYZPoint;
            }
            return ptRes;
        }
        /// <summary>
        /// 求平行线交点
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.XYZ GetParallelCrossPoint(MEPCurveExtend left, MEPCurveExtend right)
        {
            Autodesk.Revit.DB.XYZ ptRes = null;
            Autodesk.Revit.DB.XYZ pt1 = left.Start;
            Autodesk.Revit.DB.XYZ pt2 = left.End;
            Autodesk.Revit.DB.XYZ pt3 = right.Start;
            Autodesk.Revit.DB.XYZ pt4 = right.End;
            // Left's endpoints are projected onto right's unbounded line so that all four points
            // are compared along one line.
            Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(pt3, pt4);
            line.MakeUnbound();
            pt1 = line.Project(pt1).XYZPoint;
            pt2 = line.Project(pt2).XYZPoint;
            double d1 = pt1.DistanceTo(pt3);
            double d2 = pt1.DistanceTo(pt4);
            double d3 = pt2.DistanceTo(pt3);
            double d4 = pt2.DistanceTo(pt4);
            // The closest projected-left/right pair decides the answer, which is their midpoint.
            // For example, left (0,1,0)-(5,1,0) and right (7,0,0)-(12,0,0) project left to
            // (0,0,0)-(5,0,0); d3 = 2 is smallest, so the result is (6,0,0).
            double dMin = Math.Min(Math.Min(d1, d2), Math.Min(d3, d4));
            if (RevitPublicFun.IsAlmostEqual(dMin, d1))
            {
                ptRes = new Autodesk.Revit.DB.XYZ((pt1.X + pt3.X) * 0.5, (pt1.Y + pt3.Y) * 0.5, (pt1.Z + pt3.Z) * 0.5);
            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d2))
            {
                ptRes = new Autodesk.Revit.DB.XYZ((pt1.X + pt4.X) * 0.5, (pt1.Y + pt4.Y) * 0.5, (pt1.Z + pt4.Z) * 0.5);
            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d3))
            {
                ptRes = new Autodesk.Revit.DB.XYZ((pt2.X + pt3.X) * 0.5, (pt2.Y + pt3.Y) * 0.5, (pt2.Z + pt3.Z) * 0.5);
            }
            else if (RevitPublicFun.IsAlmostEqual(dMin, d4))
            {
                ptRes = new Autodesk.Revit.DB.XYZ((pt2.X + pt4.X) * 0.5, (pt2.Y + pt4.Y) * 0.5, (pt2.Z + pt4.Z) * 0.5);
            }
            return ptRes;
        }
    }
}
