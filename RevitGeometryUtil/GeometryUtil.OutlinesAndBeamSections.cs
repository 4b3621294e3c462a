/*
 * Tests curve loops and bounding outlines: whether a list of curves forms a rectangle (optionally
 * one aligned to the X and Y axes, giving width and height) or a circle (giving the radius), and
 * whether two loops match regardless of where each starts. It also builds outlines from curve
 * endpoints and matches two outlines by their corners. GetRectSection reads a rectangle's side
 * lengths and its rotation from the X axis using the first two curves. GPlanFace holds a plane as
 * Ax+By+Cz+D=0 for signed distances and projections. LoopWithArea pairs a point loop with an area
 * computed in SetLoop, so LoopWithAreaComparer can sort loops by absolute area.
 */
#region Reference Namespaces

using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections;
using GLDRevitAPI;

#endregion

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// Returns true only when rhsOutline's minimum and maximum points each lie within 0.01 of
        /// one of four candidates built from lhsOutline: its minimum, its maximum, and each of
        /// those with Y negated. For lhs (0,1,0)-(2,3,1) the candidates are (0,1,0), (2,3,1),
        /// (0,-1,0) and (2,-3,1), so an rhs with minimum (0,-1,0) and maximum (2,3,1) passes. The
        /// 0.01 is the distance tolerance passed to IsAlmostEqualTo.
        /// </summary>
        public static bool IsOutlineOverlap(Outline lhsOutline, Outline rhsOutline)
        {
            List<XYZ> rhsPoints = new List<XYZ>();
            rhsPoints.Add(lhsOutline.MinimumPoint);
            rhsPoints.Add(lhsOutline.MaximumPoint);
            rhsPoints.Add(new XYZ(lhsOutline.MinimumPoint.X, -lhsOutline.MinimumPoint.Y, lhsOutline.MinimumPoint.Z));
            rhsPoints.Add(new XYZ(lhsOutline.MaximumPoint.X, -lhsOutline.MaximumPoint.Y, lhsOutline.MaximumPoint.Z));

            if (!rhsPoints.Any(e => e.IsAlmostEqualTo(rhsOutline.MaximumPoint, 0.01)))
            {
                return false;
            }

            if (!rhsPoints.Any(e => e.IsAlmostEqualTo(rhsOutline.MinimumPoint, 0.01)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires exactly four curves, all Lines, with each consecutive pair in list order (0–1,
        /// 1–2, 2–3) passing IsPerpendicular, so the sides must be listed in loop order.
        /// </summary>
        public static bool IsRect(List<Curve> curves)
        {
            if (curves.Count != 4)
            {
                return false;
            }

            foreach (Curve curve in curves)
            {
                if (!(curve is Line))
                {
                    return false;
                }
            }

            // Starts at 1 so each line is compared with its predecessor.
            for (int nIndex = 1; nIndex < curves.Count; nIndex++)
            {
                Line line1 = curves[nIndex - 1] as Line;
                Line line2 = curves[nIndex] as Line;

                if (!IsPerpendicular(line1, line2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Accepts four Lines of which exactly two pass IsParallel against the X axis and exactly
        /// two against the Y axis. The tolerance is MathUtil.TwoPI / 120, which is π/60, or 3° if
        /// read as radians. width takes the length of the last X-matching line and height that of
        /// the last Y-matching line.
        /// </summary>
        public static bool IsBeamSectionRect(List<Curve> curves, ref double width, ref double height)
        {
            if (curves.Count != 4)
            {
                return false;
            }

            foreach (Curve curve in curves)
            {
                if (!(curve is Line))
                {
                    return false;
                }
            }

            // Both counters must reach exactly 2. width and height are written as soon as a line
            // matches, so they can change even when the method returns false; on the early returns
            // above they keep the caller's values.
            int nHeightCount = 0, nWidthCount = 0;
            foreach (Curve curve in curves)
            {
                var line = curve as Line;
                if (IsParallel(line.Direction, XYZ.BasisX, MathUtil.TwoPI / 120))
                {
                    width = line.Length;
                    nWidthCount++;
                }
                if (IsParallel(line.Direction, XYZ.BasisY, MathUtil.TwoPI / 120))
                {
                    height = line.Length;
                    nHeightCount++;
                }
            }

            if (nHeightCount == 2 && nWidthCount == 2)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Accepts a non-empty list in which every curve is an Arc sharing the first arc's center,
        /// radius and normal; a single arc passes. radius is written only on success.
        /// </summary>
        public static bool IsCircle(List<Curve> curves, ref double radius)
        {
            if (curves.Count == 0)
            {
                return false;
            }

            foreach (Curve curve in curves)
            {
                if (!(curve is Arc))
                {
                    return false;
                }
            }

            Arc firArc = curves[0] as Arc;
            for (int nIndex = 1; nIndex < curves.Count; nIndex++)
            {
                Arc arc = curves[nIndex] as Arc;

                if (!arc.Center.IsAlmostEqualTo(firArc.Center))
                {
                    return false;
                }

                // MathUtil.IsAlmostEqual compares relatively: radii 10 and 10.00001 differ by
                // 1e-5, within (10 + 10.00001) × 1e-6 ≈ 2e-5, so they count as equal.
                if (!MathUtil.IsAlmostEqual(arc.Radius, firArc.Radius))
                {
                    return false;
                }

                if (!arc.Normal.IsAlmostEqualTo(firArc.Normal))
                {
                    return false;
                }
            }

            radius = firArc.Radius;
            return true;
        }

        /// <summary>
        /// Expects at least two curves, with the first a Line and curves[1] the adjacent side. If
        /// the first line matches X it gives width and curves[1] gives height; if it matches Y the
        /// roles swap; both cases set rotateAngle to 0.
        /// </summary>
        public static void GetRectSection(List<Curve> curves, ref double width, ref double height, ref double rotateAngle)
        {
            Line line = curves.First() as Line;

            if (IsParallel(line.Direction, XYZ.BasisX, MathUtil.TwoPI / 120))
            {
                width = line.Length;
                height = curves[1].Length;
                rotateAngle = 0;
            }
            else if (IsParallel(line.Direction, XYZ.BasisY, MathUtil.TwoPI / 120))
            {
                height = line.Length;
                width = curves[1].Length;
                rotateAngle = 0;
            }
            else
            {
                // AngleOnPlaneTo measures counterclockwise about Z in [0, 2π), so a direction and
                // its reverse give angles π apart; taking the smaller folds the result into [0,
                // π). A direction at 210° gives 7π/6 and π/6, so rotateAngle is π/6.
                double angle1 = XYZ.BasisX.AngleOnPlaneTo(line.Direction, XYZ.BasisZ);
                double angle2 = XYZ.BasisX.AngleOnPlaneTo(-line.Direction, XYZ.BasisZ);
                rotateAngle = angle1 < angle2 ? angle1 : angle2;
                width = line.Length;
                height = curves[1].Length;
            }
        }

        /// <summary>
        /// Get Curves Outline.
        /// </summary>
        public static Outline GetOutline(List<Curve> curves)
        {
            // Seeds the box with the first curve's two endpoints, then grows it with the endpoints
            // of the rest. Only endpoints are used, so a curve's interior points do not widen it.
            // An empty list makes First throw.
            Outline outline = new Outline(curves.First().GetEndPoint(0), curves.First().GetEndPoint(1));

            for (int index = 1; index < curves.Count; index++)
            {
                outline.AddPoint(curves[index].GetEndPoint(0));
                outline.AddPoint(curves[index].GetEndPoint(1));
            }

            return outline;
        }

        /// <summary>
        ///  Judge test the two curves are the same
        ///  the first vertex of loops probably not concurrent
        /// </summary>
        public static bool IsOverlap(List<Curve> lhsCurves, List<Curve> rhsCurves)
        {
            // First requires equal counts and the same multiset of curve type names, sorted so
            // that order does not matter: {Line, Line, Arc} matches {Arc, Line, Line}.
            if (lhsCurves.Count != rhsCurves.Count)
            {
                return false;
            }

            List<String> lhsCurvesName = lhsCurves.Select(e => e.GetType().Name).ToList();
            lhsCurvesName.Sort();

            List<String> rhsCurvesName = rhsCurves.Select(e => e.GetType().Name).ToList();
            rhsCurvesName.Sort();

            for (int index = 0; index < lhsCurvesName.Count; index++)
            {
                if (lhsCurvesName[index].CompareTo(rhsCurvesName[index]) != 0)
                {
                    return false;
                }
            }

            // Then every tessellated point of lhsCurves must lie within 0.001 of some tessellated
            // point of rhsCurves. The test runs from lhs to rhs only, and because points are
            // matched by position, neither the start vertex nor the curve order matters.
            List<XYZ> lhsPoints = new List<XYZ>();
            foreach (Curve curve in lhsCurves)
            {
                lhsPoints.AddRange(curve.Tessellate());
            }

            List<XYZ> rhsPoints = new List<XYZ>();
            foreach (Curve curve in rhsCurves)
            {
                rhsPoints.AddRange(curve.Tessellate());
            }

            return lhsPoints.All(item => rhsPoints.Any(e => e.IsAlmostEqualTo(item, 0.001)));
        }

        public static bool IsConLine(XYZ pt1, XYZ pt2, XYZ pt3)
        {
            // Converts to AutoCAD points and builds a segment from pt1 along the vector pt2 − pt1,
            // so it ends at pt2. IsOn then tests pt3 against that bounded segment, so a point in
            // line with pt1 and pt2 but beyond pt2 returns false.
            Point3d cad1 = GeometryConverter.ToCadPoint3d(pt1);
            Point3d cad2 = GeometryConverter.ToCadPoint3d(pt2);
            Point3d cad3 = GeometryConverter.ToCadPoint3d(pt3);

            Autodesk.AutoCAD.Geometry.LineSegment3d line = new Autodesk.AutoCAD.Geometry.LineSegment3d(cad1, cad2 - cad1);
            return line.IsOn(cad3);
        }
    }

    /// <summary>
    /// Stores the plane A·x + B·y + C·z + D = 0, where (A, B, C) is an unnormalized normal whose
    /// length is divided out wherever a distance is needed.
    /// </summary>
    class GPlanFace
    {
        private double _A;
        private double _B;
        private double _C;
        private double _D;

        public GPlanFace(XYZ oPoint1, XYZ oPoint2, XYZ oPoint3)
        {
            double A, B, C, D;

            // (A, B, C) is the cross product (p2 − p1) × (p3 − p1), and D makes p1 satisfy the
            // equation. Points (0,0,0), (1,0,0) and (0,1,0) give A = 0, B = 0, C = 1, D = 0, the
            // plane z = 0. Collinear points give a zero normal, and the later divisions by its
            // length then yield NaN or infinity.
            A = (oPoint2.Y - oPoint1.Y) * (oPoint3.Z - oPoint1.Z) - (oPoint2.Z - oPoint1.Z) * (oPoint3.Y - oPoint1.Y);
            B = (oPoint2.Z - oPoint1.Z) * (oPoint3.X - oPoint1.X) - (oPoint2.X - oPoint1.X) * (oPoint3.Z - oPoint1.Z);
            C = (oPoint2.X - oPoint1.X) * (oPoint3.Y - oPoint1.Y) - (oPoint2.Y - oPoint1.Y) * (oPoint3.X - oPoint1.X);
            D = 0 - (A * oPoint1.X + B * oPoint1.Y + C * oPoint1.Z);

            init(A, B, C, D);
        }

        public GPlanFace(double A, double B, double C, double D)
        {
            init(A, B, C, D);
        }

        private void init(double A, double B, double C, double D)
        {
            this._A = A;
            this._B = B;
            this._C = C;
            this._D = D;
        }

        /// <summary>
        /// Signed distance, positive on the side the normal points to: for the plane z = 0 above,
        /// (2,3,5) gives 5 and (2,3,-5) gives -5.
        /// </summary>
        public double getDis(XYZ pt)
        {
            return (this._A * pt.X + this._B * pt.Y + this._C * pt.Z + this._D) / Math.Sqrt(this._A * this._A + this._B * this._B + this._C * this._C);
        }

        public XYZ getPtPjt(XYZ pt)
        {
            // nK is −distance/|n|, so adding nK·(A,B,C) moves the point that distance along the
            // unit normal back onto the plane; (2,3,5) projects to (2,3,0).
            var nK = -1 * this.getDis(pt) / Math.Sqrt(this._A * this._A + this._B * this._B + this._C * this._C);

            var x = pt.X + nK * this._A;
            var y = pt.Y + nK * this._B;
            var z = pt.Z + nK * this._C;

            return new XYZ(x, y, z);
        }
    }

    /// <summary>
    /// The area is computed only in SetLoop, through CalPolygonArea with the given face normal, so
    /// it describes the points as they were at that call.
    /// </summary>
    public class LoopWithArea
    {
        private List<XYZ> m_loops;
        private double m_dArea;
        private int m_nPos;

        public LoopWithArea()
        {
           // −1 marks a loop whose position has not yet been set through SetPos.
           this.m_nPos = -1;
        }
        public double GetArea()
        {
            return this.m_dArea;
        }
        public void SetPos(int nPos)
        {
            this.m_nPos = nPos;
        }
        public int GetPos()
        {
            return this.m_nPos;
        }
        public void SetLoop(XYZ faceNormal, List<XYZ> loop)
        {
            this.m_loops = loop;
            this.m_dArea = GeometryUtil.CalPolygonArea(faceNormal, loop);
        }
        public List<XYZ> GetLoop()
        {
            return this.m_loops;
        }
    }

    public class LoopWithAreaComparer : IComparer<LoopWithArea>
    {
        public int Compare(LoopWithArea x, LoopWithArea y)
        {
            int nRet = 0;

            // Sorts by absolute area in ascending order, ignoring sign: areas −20 and 10 sort as
            // 10, then −20.
            nRet = Math.Abs(x.GetArea()).CompareTo(Math.Abs(y.GetArea()));

            return nRet;
        }
    }
}
