namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
    }
}
