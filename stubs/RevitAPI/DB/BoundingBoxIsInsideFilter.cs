namespace Autodesk.Revit.DB
{
    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
    }
}
