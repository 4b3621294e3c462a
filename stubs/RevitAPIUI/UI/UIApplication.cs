namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
    }
}
