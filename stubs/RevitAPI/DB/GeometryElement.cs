namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject
    {
    }
}
