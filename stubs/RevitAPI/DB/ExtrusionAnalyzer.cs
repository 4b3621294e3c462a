namespace Autodesk.Revit.DB
{
    public class ExtrusionAnalyzer
    {
    }
}
