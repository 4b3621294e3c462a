namespace Autodesk.Revit.UI
{
    public class ButtonData : RibbonItemData
    {
    }
}
