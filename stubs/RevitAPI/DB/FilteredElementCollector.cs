// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Collects the document's elements (or those of a set of ids, or those shown in a view) in id
    /// order; each Of/Where call narrows the set and returns the collector itself.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>, System.IDisposable
    {
        private List<Element> items;

        public FilteredElementCollector(Document document)
        {
            items = document.elements.Values.ToList();
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            items = elementIds.Select(document.GetElement).Where(e => e != null).Distinct().OrderBy(e => e.id).ToList();
        }

        /// <summary>The elements shown in the view: model elements with a category, neither they nor their category hidden in it.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            View view = (View)document.GetElement(viewId);
            items = document.elements.Values.Where(e => e.categoryId != -1 && !(e is ElementType) && !view.hidden.Contains(e.Id)
                && !view.hiddenCategories.Contains(new ElementId(e.categoryId))).ToList();
        }

        public FilteredElementCollector OfClass(Type type)
        {
            return WherePasses(new ElementClassFilter(type));
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            return WherePasses(new ElementCategoryFilter(category));
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            items = items.Where(filter.Passes).ToList();
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            items = items.Where(e => !(e is ElementType)).ToList();
            return this;
        }

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            items = items.Union(other.items).OrderBy(e => e.id).ToList();
            return this;
        }

        public IList<Element> ToElements()
        {
            return new List<Element>(items);
        }

        public ICollection<ElementId> ToElementIds()
        {
            return items.Select(e => e.Id).ToList();
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
