namespace Autodesk.Revit.UI
{
    public class DockablePane
    {
    }
}
