namespace Autodesk.Revit.UI
{
    public interface IDockablePaneProvider
    {
    }
}
