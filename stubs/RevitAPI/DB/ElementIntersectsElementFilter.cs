namespace Autodesk.Revit.DB
{
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
    }
}
