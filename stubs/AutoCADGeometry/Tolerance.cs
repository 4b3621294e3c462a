// Stand-in for Autodesk.AutoCAD.Geometry.Tolerance (AutoCAD geometry library): the vector and
// point tolerances that the geometry tests take.
namespace Autodesk.AutoCAD.Geometry
{
    public struct Tolerance
    {
        internal readonly double EqualVector;
        internal readonly double EqualPoint;

        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        // The tolerance that the calls without one use.
        internal static Tolerance Global
        {
            get { return new Tolerance(1e-12, 1e-10); }
        }
    }
}
