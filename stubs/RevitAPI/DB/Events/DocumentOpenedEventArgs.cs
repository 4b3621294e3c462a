namespace Autodesk.Revit.DB.Events
{
    public class DocumentOpenedEventArgs : System.EventArgs
    {
    }
}
