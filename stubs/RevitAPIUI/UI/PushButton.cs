namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonButton
    {
    }
}
