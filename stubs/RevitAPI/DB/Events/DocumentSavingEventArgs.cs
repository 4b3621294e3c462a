namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavingEventArgs : System.EventArgs
    {
    }
}
