namespace Autodesk.Revit.UI
{
    public class ExternalEvent
    {
    }
}
