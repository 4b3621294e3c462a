namespace Autodesk.Revit.UI
{
    public class PulldownButtonData : ButtonData
    {
    }
}
