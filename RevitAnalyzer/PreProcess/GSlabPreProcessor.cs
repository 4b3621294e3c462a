/*
 * Collects roofs, floors, ceilings and other ceiling-and-floor elements from the given set and
 * detaches them from their neighbours. Every geometry join is undone, and every solid-solid cut
 * made on them by other elements is removed. The collected elements are returned so they join the
 * executor's result, even when some detachments fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 楼板处理类
    /// </summary>
    class GSlabPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            Document document = data.Document;

            List<ElementFilter> filters = new List<ElementFilter>();
            {
                List<Type> types = new List<Type>();
                types.Add(typeof(RoofBase));
                types.Add(typeof(Floor));
                types.Add(typeof(Ceiling));
                types.Add(typeof(CeilingAndFloor));
                // The multiclass filter is the only member of the OR filter built below, so the OR
                // adds no condition of its own.
                filters.Add(new Autodesk.Revit.DB.ElementMulticlassFilter(types));
            }

            HashSet<Element> elements = new HashSet<Element>(Revit2GFCModel.ElementComparer.Comparer);
            // Limited to the caller's ids, so slabs outside the input are neither unjoined nor
            // returned.
            FilteredElementCollector collector = new FilteredElementCollector(data.Document, ranges.Select(e => e.Id).ToList());

            elements.UnionWith(collector.WherePasses(new Autodesk.Revit.DB.LogicalOrFilter(filters)).ToElements());

            foreach (Element element in elements)
            {
                try
                {
                    // Each join is undone from this element's side; the joined partner need not be
                    // in the input.
                    foreach (ElementId id in JoinGeometryUtils.GetJoinedElements(document, element))
                    {
                        // A try per partner means one failed unjoin does not stop the others for
                        // the same element.
                        try
                        {
                            Autodesk.Revit.DB.Element ele = document.GetElement(id);
                            JoinGeometryUtils.UnjoinGeometry(document, element, ele);
                        }
                        catch
                        {
                        }
                    }

                    // GetCuttingSolids lists elements that cut this one. The cut is removed with
                    // the cutting element passed first.
                    foreach (ElementId id in SolidSolidCutUtils.GetCuttingSolids(element))
                    {
                        try
                        {
                            Autodesk.Revit.DB.Element ele = document.GetElement(id);
                            SolidSolidCutUtils.RemoveCutBetweenSolids(document, ele, element);
                        }
                        catch { }
                    }

                }
                catch (Exception exp)
                {
                }
            }


            // Returns every collected element, including those whose unjoin or cut removal failed.
            return elements.ToList();
        }
    }
}
