// Part of the stand-in for the host's API (Autodesk Revit): a point as a geometry object.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
    }
}
