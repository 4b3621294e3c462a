// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document document;
        private readonly ICollection<ElementId> added;
        private readonly ICollection<ElementId> deleted;
        private readonly ICollection<ElementId> modified;

        internal DocumentChangedEventArgs(Document document, ICollection<ElementId> added, ICollection<ElementId> deleted, ICollection<ElementId> modified)
        {
            this.document = document;
            this.added = added;
            this.deleted = deleted;
            this.modified = modified;
        }

        public Document GetDocument()
        {
            return document;
        }

        public ICollection<ElementId> GetAddedElementIds()
        {
            return new List<ElementId>(added);
        }

        /// <summary>
        /// A null filter fails here with a NullReferenceException inside the query, while the host
        /// throws ArgumentNullException for it.
        /// </summary>
        public ICollection<ElementId> GetAddedElementIds(ElementFilter filter)
        {
            return added.Where(id => filter.Passes(document.GetElement(id))).ToList();
        }

        public ICollection<ElementId> GetDeletedElementIds()
        {
            return new List<ElementId>(deleted);
        }

        public ICollection<ElementId> GetModifiedElementIds(ElementFilter filter)
        {
            return modified.Where(id => filter.Passes(document.GetElement(id))).ToList();
        }
    }
}
