namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
    }
}
