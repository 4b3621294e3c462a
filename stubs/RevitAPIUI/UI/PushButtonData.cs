namespace Autodesk.Revit.UI
{
    public class PushButtonData : ButtonData
    {
    }
}
