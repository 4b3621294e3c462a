namespace Autodesk.Revit.UI
{
    public class RibbonItemData
    {
    }
}
