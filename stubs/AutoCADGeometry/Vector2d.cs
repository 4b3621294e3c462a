// Stand-in for Autodesk.AutoCAD.Geometry.Vector2d (AutoCAD geometry library).
namespace Autodesk.AutoCAD.Geometry
{
    public struct Vector2d
    {
        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
