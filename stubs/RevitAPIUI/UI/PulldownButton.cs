namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
    }
}
