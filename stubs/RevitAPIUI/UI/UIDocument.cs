// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public Selection.Selection Selection => new Selection.Selection();

        /// <summary>Setting it opens the view, makes it active and raises ViewActivated; not while a transaction is open.</summary>
        public View ActiveView
        {
            get { return Document.ActiveView; }
            set
            {
                if (Document.openTransaction != null)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("The active view cannot be changed while a transaction is open.");
                }
                UISession.Activate(value);
            }
        }

        public View ActiveGraphicalView => Document.ActiveView;

        public IList<UIView> GetOpenUIViews()
        {
            UISession.OpenViews.TryGetValue(Document, out List<ElementId> open);
            return (open ?? new List<ElementId>()).Where(id => Document.GetElement(id) != null).Select(id => new UIView(Document, id)).ToList();
        }

        public void RefreshActiveView()
        {
        }

        public void ShowElements(ICollection<ElementId> elementIds)
        {
        }
    }
}
