namespace Autodesk.Revit.UI
{
    public class RibbonItem
    {
    }
}
