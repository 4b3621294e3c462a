namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
    }
}
