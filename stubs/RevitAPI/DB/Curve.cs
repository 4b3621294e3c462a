namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
    }
}
