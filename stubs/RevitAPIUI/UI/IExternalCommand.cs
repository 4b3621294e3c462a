namespace Autodesk.Revit.UI
{
    public interface IExternalCommand
    {
    }
}
