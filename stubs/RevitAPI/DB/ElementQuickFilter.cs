namespace Autodesk.Revit.DB
{
    public class ElementQuickFilter : ElementFilter
    {
    }
}
