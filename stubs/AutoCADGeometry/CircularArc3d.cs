// Stand-in for Autodesk.AutoCAD.Geometry.CircularArc3d (AutoCAD geometry library): a circle or a
// circular arc, running counterclockwise about its normal from StartAngle to EndAngle. Angles are
// measured from a reference axis that depends on the normal alone (the arbitrary-axis rule).
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public class CircularArc3d : Curve3d
    {
        private const double TwoPI = 2 * Math.PI;
        private readonly Vector3d m_refVec;

        /// <summary>
        /// The full circle.
        /// </summary>
        public CircularArc3d(Point3d center, Vector3d normal, double radius)
        {
            Center = center;
            Normal = normal.Unit();
            Radius = radius;
            m_refVec = ReferenceAxis(Normal);
            StartAngle = 0;
            EndAngle = TwoPI;
        }

        /// <summary>
        /// The arc that starts at startPoint, passes through pnt and ends at endPoint.
        /// </summary>
        public CircularArc3d(Point3d startPoint, Point3d pnt, Point3d endPoint)
        {
            Vector3d a = startPoint - endPoint;
            Vector3d b = pnt - endPoint;
            Vector3d axb = a.CrossProduct(b);
            double axbSq = axb.Dot(axb);
            Vector3d toCenter = b.MultiplyBy(a.Dot(a)).Subtract(a.MultiplyBy(b.Dot(b))).CrossProduct(axb).MultiplyBy(1 / (2 * axbSq));
            Center = endPoint.Add(toCenter);
            Radius = toCenter.Length;
            // Going start -> pnt -> end counterclockwise about the normal.
            Normal = (pnt - startPoint).CrossProduct(endPoint - startPoint).Unit();
            m_refVec = ReferenceAxis(Normal);
            StartAngle = AngleOf(startPoint);
            double sweep = AngleOf(endPoint) - StartAngle;
            if (sweep <= 0)
                sweep += TwoPI;
            EndAngle = StartAngle + sweep;
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }

        public Point3d StartPoint
        {
            get { return PointAt(StartAngle); }
        }

        public Point3d EndPoint
        {
            get { return PointAt(EndAngle); }
        }

        /// <summary>
        /// The point lies in the arc's plane and on or inside its full circle.
        /// </summary>
        public bool IsInside(Point3d point, Tolerance tol)
        {
            Vector3d v = point - Center;
            return Math.Abs(v.Dot(Normal)) <= tol.EqualPoint && v.Length <= Radius + tol.EqualPoint;
        }

        /// <summary>
        /// The point lies in the arc's plane, on its circle and within its angle range.
        /// </summary>
        public bool IsOn(Point3d point, Tolerance tol)
        {
            Vector3d v = point - Center;
            if (Math.Abs(v.Dot(Normal)) > tol.EqualPoint || Math.Abs(v.Length - Radius) > tol.EqualPoint)
                return false;
            double angleTol = Radius > 0 ? tol.EqualPoint / Radius : 0;
            double fromStart = AngleOf(point) - StartAngle;
            fromStart -= TwoPI * Math.Floor(fromStart / TwoPI);
            return fromStart <= EndAngle - StartAngle + angleTol || fromStart >= TwoPI - angleTol;
        }

        private Point3d PointAt(double angle)
        {
            Vector3d yVec = Normal.CrossProduct(m_refVec);
            return Center.Add(m_refVec.MultiplyBy(Radius * Math.Cos(angle)).Add(yVec.MultiplyBy(Radius * Math.Sin(angle))));
        }

        // Angle of the point about the normal from the reference axis, in [0, 2pi).
        private double AngleOf(Point3d point)
        {
            Vector3d v = point - Center;
            double angle = Math.Atan2(v.Dot(Normal.CrossProduct(m_refVec)), v.Dot(m_refVec));
            return angle < 0 ? angle + TwoPI : angle;
        }

        private static Vector3d ReferenceAxis(Vector3d normal)
        {
            Vector3d axis = (Math.Abs(normal.X) < 1.0 / 64 && Math.Abs(normal.Y) < 1.0 / 64)
                ? Vector3d.YAxis.CrossProduct(normal)
                : Vector3d.ZAxis.CrossProduct(normal);
            return axis.Unit();
        }
    }
}
