/*
 * Exports a drawing object split into unit elements: the units, the head element, its shape
 * entities, per-unit shape clones and the relations that link them. exportDrawObject fixes the
 * order. It writes the units first, then the head, then a nest from head to units, and then, for
 * each shape entity from createEdos, one clone per unit nested under it. Units are deduplicated
 * per floor in ExportCacheManager's FloorToGfcEntityCache, which exportUnitEdo later searches by
 * id to find the entity to clone.
 */
using GLDRevitAPI;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCControls;
using System;
using System.Collections.Generic;
using System.Linq;
namespace RevitExport.FENSALIX.ExportFoundation
{
    /// <summary>
    /// 支持细分的Export逻辑
    /// </summary>
    public abstract class GfcUnitObjectExporter<TGfcElement, TGfcShape> : GfcObjectExporter<TGfcElement, TGfcShape>
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape
    {
        /// <summary>
        /// Unit height keyed by the unit entity's file id, filled in exportUnitElements so derived
        /// exporters can read it from the id that createUnitShape receives.
        /// </summary>
        protected Dictionary<int, double> _unitHeights = new Dictionary<int, double>();

        public GfcUnitObjectExporter(GfcExporter exporter)
            : base(exporter)
        {
            
        }

        protected override void exportDrawObject()
        {
            initialize();
            try
            {
                int headId = -1;
                createElement();
                // Units are exported before the head element so their ids are ready for the
                // nesting relation and can be handed to _gfcElement through addUnits.
                List<int> unitEleIds = exportUnitElements(); 
                headId = exportElement();
                NGfc2RelNests unitTypeNest = new NGfc2RelNests();
                foreach (int eleId in unitEleIds)
                {
                    unitTypeNest.addRelatedObjects(eleId);
                }
                unitTypeNest.setRelatingObject(headId);
                _exporter.GfcFileWriter.WriteEntity(unitTypeNest);
                {


                    List<TGfcElement> edos = createEdos();
                    // A null list ends the export here, before finalize runs, while the finally
                    // block still counts the element type.
                    if (edos == null)
                    {
                        return;
                    }

                    foreach (TGfcElement edo in edos)
                    {
                        int edoId = -1;
                        edoId = exportEdo(edo);
                        // With 2 shape entities and 3 units, six unit clones and six nesting
                        // relations are written.
                        foreach (int eleId in unitEleIds)
                        {
                            int edoUintId = exportUnitEdo(eleId);
                            NGfc2RelNests unitShapeTypeNest = new NGfc2RelNests();
                            unitShapeTypeNest.addRelatedObjects(edoUintId);
                            unitShapeTypeNest.setRelatingObject(edoId);
                            _exporter.GfcFileWriter.WriteEntity(unitShapeTypeNest);
                        }
                        NGfc2RelDefinesByElement rel = new NGfc2RelDefinesByElement();
                        rel.setRelatingElement(headId);
                        rel.addRelatedObjects(edoId);
                        _exporter.GfcFileWriter.WriteEntity(rel);
                    }
                    finalize();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even after a throw or an early return, so the type's report count rises
                // once per attempt.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(_curGldType))
                {
                    ExportReportUtil.GLDElementStatistics[_curGldType] += 1;
                }
                else
                {
                    ExportReportUtil.AddGLDType(_curGldType, 1);
                }
            }
        }

        /// <summary>
        /// 导出每一个Unit Element
        /// </summary>
        protected List<int> exportUnitElements()
        {
            List<int> unitEleIds = new List<int>();
            List<double> heights = new List<double>();
            List<NGfc2Entity> gfcUnitElements = createUnitElement(ref heights);
            foreach (NGfc2Entity ele in gfcUnitElements)
            {
                int gid = -1;
                // An entity equal, by GfcEntityEqualsComparer, to one already written on this
                // floor reuses that id instead of being written again. Otherwise it is written and
                // cached, and the floor's dictionary is created on first use.
                if (ExportCacheManager.GetInstance().FloorToGfcEntityCache.ContainsKey(_belongFloor.Id) && ExportCacheManager.GetInstance().FloorToGfcEntityCache[_belongFloor.Id].ContainsKey(ele))
                {
                    gid = ExportCacheManager.GetInstance().FloorToGfcEntityCache[_belongFloor.Id][ele];
                }
                else
                {
                    gid = _exporter.GfcFileWriter.WriteEntity(ele);
                    if (!ExportCacheManager.GetInstance().FloorToGfcEntityCache.ContainsKey(_belongFloor.Id))
                    {
                        ExportCacheManager.GetInstance().FloorToGfcEntityCache[_belongFloor.Id] = new Dictionary<NGfc2Entity, int>(GfcEntityEqualsComparer.Comparer);
                    }
                    ExportCacheManager.GetInstance().FloorToGfcEntityCache[_belongFloor.Id][ele] = gid;
                }
                unitEleIds.Add(gid);
                if (GfcObjectExporter<TGfcElement, TGfcShape>.ContainMethod(_gfcElement, "addUnits"))
                {
                    GfcObjectExporter<TGfcElement, TGfcShape>.InvokeMethod(_gfcElement, "addUnits", gid);
                }
                NGfc2RelAggregates ra = new NGfc2RelAggregates();
                ra.setRelatingObject(_belongFloor.Id);
                ra.addRelatedObjects(gid);
                _exporter.GfcFileWriter.WriteEntity(ra);
            }
            // Heights pair with ids by position: ids [101, 102] and heights [3.0, 2.5] give {101:
            // 3.0, 102: 2.5}. When units share a cached id, the later height wins.
            for (int i = 0; i < heights.Count; i++)
            {
                _unitHeights[unitEleIds[i]] = heights[i];
            }
            return unitEleIds;
        }

        /// <summary>
        /// 返回unit对应的edo的id
        /// </summary>
        protected int exportUnitEdo(int unitElement)
        {
            // Finds the entity cached under this id for the current floor. First throws
            // InvalidOperationException when the floor or the id is absent, so the id must come
            // from exportUnitElements for the same floor.
            NGfc2Entity element = ExportCacheManager.GetInstance().FloorToGfcEntityCache.First(d => d.Key == _belongFloor.Id).Value.First(d => d.Value == unitElement).Key;
            NGfc2Entity edoElement = (NGfc2Entity)CloneUtils.Clone(element);
            NGfc2Shape gfcShape = createUnitShape(unitElement);
            edoElement.setShape(_exporter.GfcFileWriter.WriteEntity(gfcShape));
            int edoId = _exporter.GfcFileWriter.WriteEntity(edoElement);
            NGfc2RelAggregates ra = new NGfc2RelAggregates();
            ra.setRelatingObject(_belongFloor.Id);
            ra.addRelatedObjects(edoId);
            _exporter.GfcFileWriter.WriteEntity(ra);
            NGfc2RelDefinesByElement rel = new NGfc2RelDefinesByElement();
            rel.setRelatingElement(unitElement);
            rel.addRelatedObjects(edoId);
            _exporter.GfcFileWriter.WriteEntity(rel);
            return edoId;
        }

        /// <summary>
        /// 根据unitelement不同生成不同的Shape
        /// </summary>
        protected abstract NGfc2Shape createUnitShape(int unitElement);

        /// <summary>
        /// Must return the unit entities and add one height per unit to heights in the same order,
        /// since exportUnitElements pairs them by index and heights must not outnumber units.
        /// </summary>
        protected abstract List<NGfc2Entity> createUnitElement(ref List<double> heights);
    }
}
