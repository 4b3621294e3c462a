/*
 * Finds the sump's host: candidates are the elements the data labels with either of the two type
 * names, filtered to those whose bounding boxes intersect the sump's. The first match is returned,
 * otherwise null.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System.Collections.Generic;

namespace Revit2GFCOperation
{
    public class DORLETOROtherOperation
    {
        /// <summary>
        /// 获取集水坑所在的筏板或承台
        /// </summary>
        public static Element GetSumpHost(Element element, RevitData data)
        {
            List<Element> es = data.FilterElementByNORMERIXType("筏板基础", "桩承台");
            IList<ElementId> ids = new List<ElementId>();
            foreach (Element e in es)
            {
                ids.Add(e.Id);
            }
            // Returning here skips building a collector from an empty id list.
            if (ids.Count == 0)
            {
                return null;
            }
            FilteredElementCollector collector = new FilteredElementCollector(data.Document, ids);
            var box = element.get_BoundingBox(null);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
            collector.WherePasses(filter);
            IList<Element> ees = collector.ToElements();
            if (ees.Count > 0)
            {
                // When several hosts overlap, the first in collector order wins.
                return ees[0];
            }
            return null;
        }
    }
}
