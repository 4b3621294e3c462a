/*
 * Collects the non-type elements of a document by category. FilterVisibleElements chooses the
 * categories by category type and feeds them to FilterElementsByCategory, and
 * FilterVisibleElementsExcept then subtracts a given collection.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore
{
    public static class FilterUtils
    {
        public static IList<Element> FilterElementsByCategory(Document doc, params Category[] categories)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<ElementFilter> filters=new List<ElementFilter>();
            foreach (Category category in categories)
            {
                // Each category becomes its own filter and the filters are OR-ed, so an element
                // passes if it is in any listed category.
                filters.Add(new ElementCategoryFilter((BuiltInCategory)category.Id.IntegerValue));
            }
            LogicalOrFilter logicalFilter = new LogicalOrFilter(filters);
            return collector.WherePasses(logicalFilter).WhereElementIsNotElementType().ToElements();
        }

        public static IList<Element> FilterVisibleElements(Document doc)
        {
            var categories = new List<Category>();
            // Model, analytical and annotation categories are chosen by category type alone; no
            // view or visibility setting is consulted.
            foreach (Category category in doc.Settings.Categories)
            {
                if (category.CategoryType == CategoryType.Model
                    || category.CategoryType == CategoryType.AnalyticalModel
                    || category.CategoryType == CategoryType.Annotation)
                {
                    categories.Add(category);
                }
            }

            var elements= FilterElementsByCategory(doc, categories.ToArray());
            return elements;
        }

        public static List<Element> FilterVisibleElementsExcept(Document doc, ICollection<Element> exceptEles)
        {
            IList<Element> visibleElements = FilterVisibleElements(doc);
            // ElementComparer decides which elements count as equal, both for merging and for
            // subtraction. The result comes from a HashSet, so it has no guaranteed order.
            HashSet<Element> visibleEleSet = new HashSet<Element>(Revit2GFCModel.ElementComparer.Comparer);
            visibleEleSet.UnionWith(visibleElements);
            visibleEleSet.ExceptWith(exceptEles);
            return visibleEleSet.ToList();
        }
    }
}
