namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavingAsEventArgs : System.EventArgs
    {
    }
}
