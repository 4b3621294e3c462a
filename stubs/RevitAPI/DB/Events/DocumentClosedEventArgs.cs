// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosedEventArgs : System.EventArgs
    {
        internal DocumentClosedEventArgs()
        {
        }
    }
}
