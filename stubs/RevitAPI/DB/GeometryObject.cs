namespace Autodesk.Revit.DB
{
    public class GeometryObject
    {
    }
}
