// Stand-in for Autodesk.AutoCAD.Geometry.Line3d (AutoCAD geometry library): an unbounded line,
// and its projection onto a plane.
namespace Autodesk.AutoCAD.Geometry
{
    public class Line3d : LinearEntity3d
    {
        public Line3d(Point3d point, Vector3d direction)
            : base(point, direction)
        {
        }

        /// <summary>
        /// Moves the line onto the plane along projectDirection. Null when no line results: the
        /// direction lies in the plane, or the line runs along the direction and projects to a
        /// single point.
        /// </summary>
        public Entity3d GetProjectedEntity(Plane projectionPlane, Vector3d projectDirection, Tolerance tol)
        {
            if (projectDirection.IsPerpendicularTo(projectionPlane.Normal) || projectDirection.IsZero(tol))
                return null;
            double along = projectionPlane.Normal.Dot(projectDirection);
            Vector3d dir = Direction.Subtract(projectDirection.MultiplyBy(projectionPlane.Normal.Dot(Direction) / along));
            if (dir.Length <= tol.EqualVector)
                return null;
            return new Line3d(BasePoint.Project(projectionPlane, projectDirection), dir);
        }
    }
}
