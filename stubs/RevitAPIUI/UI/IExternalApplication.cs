namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
    }
}
