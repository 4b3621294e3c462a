// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Events
{
    public class DocumentOpenedEventArgs : System.EventArgs
    {
        internal DocumentOpenedEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
