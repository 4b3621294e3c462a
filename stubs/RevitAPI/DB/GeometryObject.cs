// Part of the stand-in for the host's API (Autodesk Revit): the base of every geometry object.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject : APIObject
    {
    }
}
