namespace Autodesk.Revit.UI
{
    public class UIView
    {
    }
}
