namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
    }
}
