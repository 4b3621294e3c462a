// Stand-in for Autodesk.AutoCAD.Geometry.Entity3d (AutoCAD geometry library): the base of the
// geometry entities.
namespace Autodesk.AutoCAD.Geometry
{
    public abstract class Entity3d
    {
    }
}
