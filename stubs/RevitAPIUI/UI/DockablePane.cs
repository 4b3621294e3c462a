// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>A registered dockable pane, shown or hidden.</summary>
    public class DockablePane
    {
        private bool shown = true;

        internal DockablePane()
        {
        }

        public bool IsShown()
        {
            return shown;
        }

        public void Show()
        {
            shown = true;
        }

        public void Hide()
        {
            shown = false;
        }

        internal static DockablePane Find(DockablePaneId id)
        {
            if (!UISession.Panes.TryGetValue(id.Guid, out DockablePane pane))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("No dockable pane is registered with this id.");
            }
            return pane;
        }
    }
}
