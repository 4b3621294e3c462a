// Stand-in for Autodesk.AutoCAD.Geometry.LineSegment3d (AutoCAD geometry library): a bounded
// line between two points.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public class LineSegment3d : LinearEntity3d
    {
        public LineSegment3d(Point3d startPoint, Point3d endPoint)
            : base(startPoint, endPoint - startPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public LineSegment3d(Point3d startPoint, Vector3d vector)
            : this(startPoint, startPoint.Add(vector))
        {
        }

        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }

        public bool IsOn(Point3d point)
        {
            return IsOn(point, Tolerance.Global);
        }

        /// <summary>
        /// The point lies within the point tolerance of the segment, ends included.
        /// </summary>
        public bool IsOn(Point3d point, Tolerance tol)
        {
            Vector3d seg = EndPoint - StartPoint;
            double len = seg.Length;
            if (len <= tol.EqualPoint)
                return point.IsEqualTo(StartPoint, tol);
            double t = (point - StartPoint).Dot(seg) / len;
            if (t < -tol.EqualPoint || t > len + tol.EqualPoint)
                return false;
            return DistanceToLine(point) <= tol.EqualPoint;
        }
    }
}
