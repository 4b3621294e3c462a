namespace Autodesk.Revit.UI
{
    public class DockablePaneId
    {
    }
}
