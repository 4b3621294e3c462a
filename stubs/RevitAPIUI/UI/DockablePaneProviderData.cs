namespace Autodesk.Revit.UI
{
    public class DockablePaneProviderData
    {
    }
}
