namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementQuickFilter
    {
    }
}
