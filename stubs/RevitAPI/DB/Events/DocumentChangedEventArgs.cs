namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : System.EventArgs
    {
    }
}
