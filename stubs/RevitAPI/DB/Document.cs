// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A model opened from a model file (ModelFile.cs gives the format). Elements are kept by id;
    /// transactions, sub-transactions and groups record the state they started from and put it back
    /// on roll-back.
    /// </summary>
    public class Document
    {
        internal SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        internal int nextId = 1;
        internal readonly List<ChangeScope> scopes = new List<ChangeScope>();
        internal Transaction openTransaction;
        internal bool readOnly;
        internal Dictionary<string, object> fileRoot;
        internal string path;
        internal string title;
        internal bool isFamily;
        internal bool isLinked;
        internal bool closed;
        internal ElementId activeViewId = ElementId.InvalidElementId;
        internal FamilyManager familyManager;
        internal Guid versionGuid = Guid.NewGuid();

        internal Document()
        {
        }

        public Application Application => Application.Current;

        public string Title => title;

        public string PathName => path;

        public bool IsLinked => isLinked;

        public bool IsFamilyDocument => isFamily;

        public bool IsValidObject => !closed;

        public Settings Settings { get; internal set; }

        public ProjectInfo ProjectInformation => elements.Values.OfType<ProjectInfo>().FirstOrDefault();

        public View ActiveView => GetElement(activeViewId) as View;

        public FamilyManager FamilyManager => familyManager;

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            return elements.TryGetValue(id.IntegerValue, out Element e) ? e : null;
        }

        public Element GetElement(string uniqueId)
        {
            return elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        }

        /// <summary>Deletes the element, with the elements hosted by it and those of its type; returns all deleted ids.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            return Delete(new List<ElementId> { elementId });
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            CheckModifiable();
            List<ElementId> deleted = new List<ElementId>();
            Queue<ElementId> queue = new Queue<ElementId>(elementIds);
            while (queue.Count > 0)
            {
                ElementId id = queue.Dequeue();
                if (!elements.Remove(id.IntegerValue)) continue;
                deleted.Add(id);
                foreach (Element e in elements.Values.Where(e => e.hostId == id || e.typeId == id)) queue.Enqueue(e.Id);
            }
            return deleted;
        }

        public void Regenerate()
        {
        }

        /// <summary>Opens the family document the model file gives for this family (an empty one if none).</summary>
        public Document EditFamily(Family loadedFamily)
        {
            if (openTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("EditFamily cannot be called while a transaction is open.");
            }
            return ModelFile.LoadFamily(loadedFamily);
        }

        public bool Close(bool saveModified)
        {
            if (saveModified && !isFamily) Save();
            closed = true;
            HostEvents.RaiseDocumentClosed(new DocumentClosedEventArgs());
            return true;
        }

        /// <summary>Writes the model back to its file, with the stored ExtensibleStorage data.</summary>
        public void Save()
        {
            HostEvents.RaiseDocumentSaving(new DocumentSavingEventArgs(this));
            ModelFile.Save(this, path);
            versionGuid = Guid.NewGuid();
        }

        public static DocumentVersion GetDocumentVersion(Document doc)
        {
            return new DocumentVersion(doc.versionGuid);
        }

        /// <summary>Adds an element made during a transaction, under a new id.</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            CheckModifiable();
            element.doc = this;
            element.id = nextId++;
            element.uniqueId = ModelFile.UniqueIdOf(element.id);
            elements.Add(element.id, element);
            return element;
        }

        internal void CheckModifiable()
        {
            if (openTransaction == null)
            {
                throw new Autodesk.Revit.Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
            }
        }

        /// <summary>Called before an element changes: each open scope keeps the element's state from before.</summary>
        internal void Changing(Element element)
        {
            CheckModifiable();
            Element snapshot = null;
            foreach (ChangeScope scope in scopes)
            {
                if (!scope.Before.ContainsKey(element.id))
                {
                    snapshot = snapshot ?? element.Snapshot();
                    scope.Before[element.id] = snapshot;
                }
            }
        }

        internal ChangeScope OpenScope()
        {
            ChangeScope scope = new ChangeScope { Elements = new SortedDictionary<int, Element>(elements), NextId = nextId };
            scopes.Add(scope);
            return scope;
        }

        /// <summary>Closes a scope; on roll-back the elements and their state return to what they were at its start.</summary>
        internal void CloseScope(ChangeScope scope, bool rollBack)
        {
            scopes.Remove(scope);
            if (!rollBack) return;
            elements = scope.Elements;
            nextId = scope.NextId;
            foreach (KeyValuePair<int, Element> before in scope.Before)
            {
                if (elements.TryGetValue(before.Key, out Element e)) e.Restore(before.Value.Snapshot());
            }
        }
    }

    /// <summary>What a transaction, sub-transaction or group started from.</summary>
    internal class ChangeScope
    {
        public SortedDictionary<int, Element> Elements;
        public int NextId;
        public Dictionary<int, Element> Before = new Dictionary<int, Element>();
    }
}
