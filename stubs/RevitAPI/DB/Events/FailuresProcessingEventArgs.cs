namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : System.EventArgs
    {
    }
}
