namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
    }
}
