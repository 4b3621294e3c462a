namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementQuickFilter
    {
    }
}
