/*
 * Finds elements of related types in the same document that physically touch a drawn object, and
 * reports each one for manual repair. The element types to look for come from the checker rule's
 * overlap relation for the object's type. The candidates are narrowed to the same document with
 * the object itself removed, then run through two Revit collector passes that share one
 * element-intersection filter. The first pass keeps candidates whose bounding boxes lie inside the
 * object's box and reports them as inside; the second keeps those whose boxes intersect and
 * reports them as intersecting. Each hit is mapped back to its drawn object through the database
 * to fill in the result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;

namespace ModelCheck.GChecker
{
    class GDefaultChecker : GObjectChecker
    {
        protected override List<CheckResult> checkOverlap(GDrawObject obj, GDatabase database)
        {
            List<CheckResult> results = new List<CheckResult>();
            // Slab children and objects whose exact runtime type is GDrawObject are never checked
            // here and yield an empty list; subclasses of GDrawObject go on.
            if (obj is GSlabChild)
            {
                return results;
            }
            if (obj.GetType() == typeof(GDrawObject))
            {
                return results;
            }

            var objects = database.Query(GCheckerRule.GetInstance().QueryOverlapRelation(obj.ElementType).ToArray());
            // Only candidates from the same document count, and the object itself is dropped by
            // its Revit integer id, so an element is never reported against itself.
            objects = objects.Where(e => e.Origin.DocId == obj.Origin.DocId
                && e.Origin.RvtEle.Id.IntegerValue != obj.Origin.RvtEle.Id.IntegerValue).ToList();
            // With no candidates left, no collectors are built and the empty list is returned.
            if (objects.Count < 1)
            {
                return results;
            }

            var ele = obj.Origin.RvtEle;

            var collectorIds = objects.Select(e => e.Origin.RvtEle.Id).ToList();
            var doc = obj.Origin.RvtEle.Document;
            // Passing a null view gives the element's model-space box, and the outline built from
            // it is shared by both passes below.
            var bbox = obj.Origin.RvtEle.get_BoundingBox(null);
            using (var outline = new Outline(bbox.Min, bbox.Max))
            {          
                // The collector starts from the candidate ids only, so only elements of the
                // related types are tested.
                FilteredElementCollector collector = new FilteredElementCollector(doc, collectorIds);
                BoundingBoxIsInsideFilter bbInFilter = new BoundingBoxIsInsideFilter(outline);
                // This filter tests actual geometry against the object, while the bounding-box
                // filters only prefilter; the same filter instance is reused in the second pass.
                ElementIntersectsElementFilter ieFilter = new ElementIntersectsElementFilter(obj.Origin.RvtEle);
                var converter = GElementTypeConvertor.Current();
                IList<Element> insideEles = collector.WherePasses(bbInFilter).WherePasses(ieFilter).ToElements();
                foreach (var iele in insideEles)
                {
                    // The Revit element is mapped back to drawn objects in the checked object's
                    // document; an element with no match is skipped, and only the first match is
                    // used.
                    var related = database.Query(iele, obj.Origin.DocId);
                    if (related.Count < 1)
                        continue;

                    var relatedObj = related.FirstOrDefault();
                    // A related object whose exact type is GDrawObject is skipped, which matches
                    // the rule applied to the checked object at the top.
                    if (relatedObj.GetType() == typeof(GDrawObject))
                        continue;

                    CheckResult result = new CheckResult();
                    result.CheckKind = CheckKind.SameKindInside;
                    result.CurElement = new CheckObject(obj.Origin.RvtEle.Id.IntegerValue, obj.Origin.DocId, converter.ToString(obj.ElementType));
                    result.Relations.Add(new CheckObject(iele.Id.IntegerValue, relatedObj.Origin.DocId, converter.ToString(relatedObj.ElementType)));
                    result.State = RepairState.Manual;
                    result.Descript = result.ToString();
                    result.Content = CheckKindUtil.ToString(result.CheckKind);
                    result.Descript = ToDescript(obj, result.Content, relatedObj);
                    result.Perfect = false;
                    result.GLDType = converter.ToString(obj.ElementType);
                    results.Add(result);
                }

                // A new collector is needed because WherePasses narrows the collector it is called
                // on, so the first one no longer holds the full candidate set.
                collector = new FilteredElementCollector(doc, collectorIds);
                // Boxes lying wholly inside the outline also intersect it, so an element found in
                // the first pass can be reported again here under the intersects kind.
                BoundingBoxIntersectsFilter bbIntFilter = new BoundingBoxIntersectsFilter(outline);
                IList<Element> interEles = collector.WherePasses(bbIntFilter).WherePasses(ieFilter).ToElements();
                foreach (var iele in interEles)
                {
                    var related = database.Query(iele, obj.Origin.DocId);
                    if (related.Count < 1)
                        continue;

                    //梁与墙交互并不算错误
                    if (related.First() is GWall) 
                        continue;

                    var relatedObj = related.FirstOrDefault();

                    CheckResult result = new CheckResult();
                    result.CheckKind = CheckKind.SameKindIntersects;
                    result.GLDType = converter.ToString(obj.ElementType);
                    result.CurElement = new CheckObject(obj.Origin.RvtEle.Id.IntegerValue, obj.Origin.DocId, result.GLDType);
                    result.Relations.Add(new CheckObject(iele.Id.IntegerValue, relatedObj.Origin.DocId, converter.ToString(relatedObj.ElementType)));
                    result.State = RepairState.Manual;
                    result.Descript = result.ToString();
                    result.Content = CheckKindUtil.ToString(result.CheckKind);
                    result.Descript = ToDescript(obj, result.Content, relatedObj);
                    result.Perfect = false;
                    results.Add(result);
                }
            }

            return results;
        }
    }
}
