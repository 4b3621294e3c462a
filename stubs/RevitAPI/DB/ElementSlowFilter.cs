namespace Autodesk.Revit.DB
{
    public class ElementSlowFilter : ElementFilter
    {
    }
}
