namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
    }
}
