// Part of the stand-in for the host's API (Autodesk Revit).
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>The running session: its application, active document and dockable panes.</summary>
    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public UIDocument ActiveUIDocument => UISession.ActiveDocument == null ? null : new UIDocument(UISession.ActiveDocument);

        /// <summary>Opens the model file and makes its active view the active view of the session.</summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            Document doc = Application.OpenDocumentFile(fileName);
            UISession.Activate(doc.ActiveView);
            return new UIDocument(doc);
        }

        public DockablePane GetDockablePane(DockablePaneId id)
        {
            return DockablePane.Find(id);
        }
    }
}
