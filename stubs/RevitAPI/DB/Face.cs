namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
    }
}
