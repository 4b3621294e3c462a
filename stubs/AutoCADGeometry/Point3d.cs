// Stand-in for Autodesk.AutoCAD.Geometry.Point3d (AutoCAD geometry library): points, their
// difference, equality within a tolerance and projection onto a plane.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point3d Origin
        {
            get { return new Point3d(0, 0, 0); }
        }

        public static Vector3d operator -(Point3d a, Point3d b)
        {
            return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public bool IsEqualTo(Point3d p, Tolerance tol)
        {
            return (this - p).Length <= tol.EqualPoint;
        }

        /// <summary>
        /// The point where the line through this point along dir meets the plane. A direction
        /// lying in the plane has no such point.
        /// </summary>
        public Point3d Project(Plane plane, Vector3d dir)
        {
            double along = plane.Normal.Dot(dir);
            if (Math.Abs(along) <= Tolerance.Global.EqualVector * dir.Length)
                throw new ArgumentException("The projection direction is parallel to the plane.");
            double t = plane.Normal.Dot(plane.PointOnPlane - this) / along;
            return Add(dir.MultiplyBy(t));
        }

        internal Point3d Add(Vector3d v)
        {
            return new Point3d(X + v.X, Y + v.Y, Z + v.Z);
        }
    }
}
