/*
 * Finds the foundation that hosts a sump. It gathers raft-foundation and pile-cap elements and
 * keeps those whose bounding boxes intersect the sump's box. It returns the first hit, or null
 * when there are no candidates or no overlap.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;

namespace Revit2GFCOperation
{
    public class DORLETOROtherOperation
    {
        public static Element GetSumpHost(Element element, RevitData data)
        {
            var elements = data.FilterElementByGLDType("筏板基础", "桩承台");
            IList<ElementId> ids = new List<ElementId>();
            foreach (Element ele in elements)
            {
                ids.Add(ele.Id);
            }
            // A collector built from an empty id list throws, so return early.
            if (ids.Count == 0)
            {
                return null;
            }
            var collecter = new FilteredElementCollector(data.Document, ids);
            var box = element.get_BoundingBox(null);
            var outline = new Outline(box.Min, box.Max);
            var fiter = new BoundingBoxIntersectsFilter(outline);
            collecter.WherePasses(fiter);
            var hosts = collecter.ToElements();
            // When several foundations overlap, the one the collector lists first wins.
            if (hosts.Count > 0)
            {
                return hosts[0];
            }

            return null;
        }
    }
}
