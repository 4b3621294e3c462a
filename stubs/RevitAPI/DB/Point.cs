namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
    }
}
