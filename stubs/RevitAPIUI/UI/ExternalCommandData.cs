namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
    }
}
