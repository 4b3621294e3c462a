namespace Autodesk.Revit.UI
{
    public class RibbonButton : RibbonItem
    {
    }
}
