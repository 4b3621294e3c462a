namespace Autodesk.Revit.UI
{
    public enum DockPosition
    {
        Right
    }
}
