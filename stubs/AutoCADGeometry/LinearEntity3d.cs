// Stand-in for Autodesk.AutoCAD.Geometry.LinearEntity3d (AutoCAD geometry library): the base of
// lines and line segments, a point and a unit direction.
namespace Autodesk.AutoCAD.Geometry
{
    public abstract class LinearEntity3d : Curve3d
    {
        internal readonly Point3d BasePoint;

        internal LinearEntity3d(Point3d point, Vector3d direction)
        {
            BasePoint = point;
            Direction = direction.Unit();
        }

        public Vector3d Direction { get; }

        public bool IsParallelTo(LinearEntity3d line)
        {
            return Direction.IsParallelTo(line.Direction);
        }

        // Distance from the point to the unbounded line.
        internal double DistanceToLine(Point3d point)
        {
            return (point - BasePoint).CrossProduct(Direction).Length;
        }
    }
}
