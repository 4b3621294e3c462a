namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
    }
}
