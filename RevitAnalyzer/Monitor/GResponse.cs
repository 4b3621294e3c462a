/*
 * Carries out the reaction to a set of changed element ids, and gives helpers that keep the
 * floor-membership table and linked ceilings up to date. Response runs three virtual hooks in a
 * fixed order: model, then database, then UI. All three hooks are empty in this class.
 * setFloorBelong rebuilds each element's floor entries in the first RevitData. processRelation
 * marks the ceilings that a changed slab's box touches, so that they are converted again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using RevitAnalyzer.RevitMonitor;

namespace RevitAnalyzer.Monitor
{
    /// <summary>
    /// 响应类
    /// </summary>
    public class GResponse
    {
        /// <summary>
        /// 负责响应
        /// </summary>
        public void Response(IList<ElementId> ids)
        {
            // The hooks run in this order, so a subclass's database or UI step can rely on the
            // model step having already run for the same ids.
            revitModelResponse(ids);
            databaseResponse(ids);
            uiResponse(ids);
        }

        /// <summary>
        /// These are empty hooks, so calling Response on a plain GResponse does nothing.
        /// </summary>
        protected virtual void revitModelResponse(IList<ElementId> ids)
        {
        }

        protected virtual void databaseResponse(IList<ElementId> ids)
        {
        }

        protected virtual void uiResponse(IList<ElementId> ids)
        {

        }

        /// <summary>
        /// 更新楼层归属标记
        /// </summary>
        protected void setFloorBelong(IList<ElementId> ids)
        {
            // Only the first RevitData in the collection is updated, and First throws if the
            // collection is empty.
            RevitData data = RevitModel.Current().RevitDataCollection.First();
            var doc = RevitModel.Current().CurDocument;
            foreach (var id in ids)
            {
                // Ids that no longer resolve are skipped, and so are levels and link instances;
                // they keep whatever entries they had in the floor table.
                var ele = doc.GetElement(id);
                if (ele == null ||
                    ele is Level ||
                    ele is RevitLinkInstance)
                    continue;

                // The id is first removed from every floor's set, so an element that moved leaves
                // no entry on a floor it no longer belongs to before its current floors are added
                // back.
                for (int i = 0; i < data.FloorBelongTable.Count; i++)
                {
                    var pairs = data.FloorBelongTable.ElementAt(i);
                    if (pairs.Value.Contains(ele.Id.IntegerValue))
                    {
                        pairs.Value.Remove(ele.Id.IntegerValue);
                    }
                }

                var floors = GfcFloorRangeManager.GetRanges(ele, data, RevitModel.Current().FloorBelongValue);

                foreach (var floor in floors)
                {
                    // Floors that are missing from the table get a new set, so after this loop
                    // every floor returned for the element contains its id.
                    if (data.FloorBelongTable.ContainsKey(floor))
                    {
                        data.FloorBelongTable[floor].Add(ele.Id.IntegerValue);
                    }
                    else
                    {
                        var values = new HashSet<int>();
                        values.Add(ele.Id.IntegerValue);
                        data.FloorBelongTable[floor] = values;
                    }
                }
            }
        }

        /// <summary>
        /// 处理层楼板上的天棚
        /// </summary>
        protected void processRelation(ElementId eleId)
        {
            var doc = RevitModel.Current().CurDocument;
            //楼板，天棚门窗
            var database = GMonitorDatabase.Instance();
            // A document id of -1 selects the host document's record, which matches IsValid, where
            // any other DocId is looked up as a link instance.
            var obj = database.Query(eleId.IntegerValue, - 1);
            if (obj == null)
            {
                return;
            }

            // Only these six slab types trigger the ceiling scan; for any other type the method
            // does nothing.
            if (obj.ElementType == GElementType.BeamSlab ||
                obj.ElementType == GElementType.NoBeamSlab ||
                obj.ElementType == GElementType.FlatSlab ||
                obj.ElementType == GElementType.ArchSlab ||
                obj.ElementType == GElementType.CantileverSlab ||
                obj.ElementType == GElementType.AirSlab)
            {
                Outline outLine;
                if (obj.RvtEle.IsValidObject)
                {
                    // The element's own box is mapped through obj.Transform so that it is in the
                    // same host coordinates as the collector below.
                    var box = obj.RvtEle.get_BoundingBox(null);
                    outLine = new Outline(obj.Transform.OfPoint(box.Min), obj.Transform.OfPoint(box.Max));
                }
                else
                {
                    // A deleted slab can no longer be read; the outline of the geometry kept with
                    // its record since the analysis, already in host coordinates, stands for it.
                    outLine = obj.GetOutline();
                }
                // The tolerance of 0.01 is in Revit internal units (feet), so boxes that come
                // within that distance also count as touching.
                var filter = new BoundingBoxIntersectsFilter(outLine, 0.01);
                var eleCol = new FilteredElementCollector(doc);
                var ids = eleCol.WherePasses(filter).ToElementIds();

                foreach (var id in ids)
                {
                    // Only elements that have a host-document record of type Ceiling are tagged;
                    // the tag is a plain string that other code reads to convert the ceiling
                    // again.
                    var ceil = database.Query(id.IntegerValue, - 1);
                    if(ceil != null && ceil.ElementType == GElementType.Ceiling)
                    {
                        ceil.Tag = "NeedConverter";
                    }
                }
            }
        }
    }
}
