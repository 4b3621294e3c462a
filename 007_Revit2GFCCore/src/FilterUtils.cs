/*
 * Collects Revit elements, not element types, whose category is in a given set. The set is either
 * passed in or taken from every model, analytical-model and annotation category of the document,
 * and a set of elements can optionally be excluded.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore
{
    public static class FilterUtils
    {
        /// <summary>
        /// 按指定类别过滤出非类型图元
        /// </summary>
        /// <returns></returns>
        public static IList<Element> FilterElementsByCategory(Document doc, params Category[] categories)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            IList<ElementFilter> filterList = new List<ElementFilter>();
            foreach (Category item in categories)
            {
                // Each category id is cast to BuiltInCategory, and the filters are combined with
                // OR, so an element passes if it belongs to any of the categories.
                filterList.Add(new ElementCategoryFilter((BuiltInCategory)item.Id.IntegerValue));
            }
            LogicalOrFilter multiFilter = new LogicalOrFilter(filterList);

            IList<Element> elements = fec.WherePasses(multiFilter).WhereElementIsNotElementType().ToElements();
            return elements;
        }

        /// <summary>
        /// 得到所有VISIBLE的图元
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IList<Element> FilterVisibleElements(Document doc)
        {
            List<Category> categories = new List<Category>();
            foreach (Category cat in doc.Settings.Categories)
            {
                // Categories are chosen by category type alone; no view is involved, so elements
                // hidden in views are included as well.
                if (cat.CategoryType == CategoryType.Model
                    || cat.CategoryType == CategoryType.AnalyticalModel
                    || cat.CategoryType == CategoryType.Annotation)
                {
                    categories.Add(cat);
                }
            }
            return FilterElementsByCategory(doc, categories.ToArray());
        }

        public static List<Element> FilterVisibleElementsExcept(Document doc, ICollection<Element> exceptEles)
        {
            IList<Element> visibleEles = FilterVisibleElements(doc);
            // The set uses ElementComparer, so exclusion and duplicate removal follow its
            // equality. The order of the returned list is not guaranteed to match the collector's
            // order.
            HashSet<Element> eles = new HashSet<Element>(ElementComparer.Comparer);
            eles.UnionWith(visibleEles);
            eles.ExceptWith(exceptEles);
            return eles.ToList();
        }
    }
}
