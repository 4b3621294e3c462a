// Part of the stand-in for the host's API (Autodesk Revit).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// This derives straight from EventArgs and lacks the Status that Revit's post-event arguments
    /// carry.
    /// </summary>
    public class ViewActivatedEventArgs : System.EventArgs
    {
        internal ViewActivatedEventArgs(Document document, View previousActiveView, View currentActiveView)
        {
            Document = document;
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
        }

        public Document Document { get; }

        public View PreviousActiveView { get; }

        public View CurrentActiveView { get; }
    }
}
