// Stand-in for Autodesk.AutoCAD.Geometry.Plane (AutoCAD geometry library): a plane through a
// point with a unit normal.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public class Plane : Entity3d
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.Unit();
        }

        public Vector3d Normal { get; }
        public Point3d PointOnPlane { get; }

        public bool IsOn(Point3d point, Tolerance tol)
        {
            return Math.Abs(Normal.Dot(point - PointOnPlane)) <= tol.EqualPoint;
        }
    }
}
