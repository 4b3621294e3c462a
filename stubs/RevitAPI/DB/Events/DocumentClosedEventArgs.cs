namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : System.EventArgs
    {
    }
}
