// Part of the stand-in for the host's API (Autodesk Revit).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>An open view window.</summary>
    public class UIView
    {
        private readonly Document document;

        internal UIView(Document document, ElementId viewId)
        {
            this.document = document;
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        /// <summary>Closes the view window; the active view cannot be closed.</summary>
        public void Close()
        {
            if (document.activeViewId == ViewId)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The active view cannot be closed.");
            }
            UISession.OpenViews[document].Remove(ViewId);
        }

        public void Zoom(double zoomFactor)
        {
        }

        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
        {
        }
    }
}
