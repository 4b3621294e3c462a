namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
    }
}
