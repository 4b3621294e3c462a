namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
    }
}
