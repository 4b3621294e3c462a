namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
    }
}
