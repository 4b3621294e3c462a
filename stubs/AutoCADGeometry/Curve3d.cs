// Stand-in for Autodesk.AutoCAD.Geometry.Curve3d (AutoCAD geometry library): the base of the
// curves.
namespace Autodesk.AutoCAD.Geometry
{
    public abstract class Curve3d : Entity3d
    {
    }
}
