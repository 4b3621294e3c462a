// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; }
    }
}
