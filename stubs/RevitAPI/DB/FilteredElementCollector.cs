namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector
    {
    }
}
