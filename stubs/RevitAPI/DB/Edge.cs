namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
    }
}
