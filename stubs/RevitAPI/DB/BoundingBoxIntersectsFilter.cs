namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
    }
}
