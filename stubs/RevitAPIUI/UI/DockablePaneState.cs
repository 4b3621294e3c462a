namespace Autodesk.Revit.UI
{
    public class DockablePaneState
    {
    }
}
