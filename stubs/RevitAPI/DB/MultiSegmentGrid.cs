namespace Autodesk.Revit.DB
{
    public class MultiSegmentGrid : Element
    {
    }
}
