/*
 * Finds the curtain walls, and the roofs whose type has no compound structure, among the given
 * elements. It then moves them onto newly made single-layer types. A basic wall type and a layered
 * roof type are each duplicated under a random GUID name and given one structural layer made from
 * the first material the document returns. The walls and roofs are retyped one by one, and the
 * collected set is returned so the executor includes these elements in its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 幕墙处理
    /// </summary>
    class GCurtainPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            // The set is keyed by ElementComparer, so an element found twice is kept once. It
            // serves as both the working list and the return value.
            HashSet<Autodesk.Revit.DB.Element> _eles = new HashSet<Autodesk.Revit.DB.Element>(Revit2GFCModel.ElementComparer.Comparer);

            Autodesk.Revit.DB.Document _doc = data.Document;
            // The collectors below are limited to these ids, so only elements passed in by the
            // caller are inspected, never the whole document.
            IList<Autodesk.Revit.DB.ElementId> _ele_ids = ranges.Select(e => e.Id).ToList();
            {
                Autodesk.Revit.DB.FilteredElementCollector _collector = new Autodesk.Revit.DB.FilteredElementCollector(_doc,_ele_ids);
                // Only walls whose type kind is Curtain are taken; basic and stacked walls are
                // left to the other processors.
                IList<Autodesk.Revit.DB.Wall> _curtain_walls = _collector.OfClass(typeof(Autodesk.Revit.DB.Wall)).OfType<Autodesk.Revit.DB.Wall>().ToList()
                                                             .Where(e => e.WallType.Kind == Autodesk.Revit.DB.WallKind.Curtain).ToList();

                _eles.UnionWith(_curtain_walls); 
            }

            {
                Autodesk.Revit.DB.FilteredElementCollector _collector = new Autodesk.Revit.DB.FilteredElementCollector(_doc, _ele_ids);
                // The type test comes before the cast because the roofs category can hold elements
                // that are not RoofBase. A roof qualifies only when its type returns no compound
                // structure.
                IList<Autodesk.Revit.DB.RoofBase> _curtain_roofs = _collector.OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Roofs).Where(e =>  e is Autodesk.Revit.DB.RoofBase && null == (e as Autodesk.Revit.DB.RoofBase).RoofType.GetCompoundStructure()).OfType<Autodesk.Revit.DB.RoofBase>().ToList();

                _eles.UnionWith(_curtain_roofs);
            }


            {
                Autodesk.Revit.DB.FilteredElementCollector _collector2 = new Autodesk.Revit.DB.FilteredElementCollector(_doc);
                Autodesk.Revit.DB.Element _material = _collector2.OfClass(typeof(Autodesk.Revit.DB.Material)).FirstOrDefault();

                // A fresh collector is needed because OfClass narrows the collector it is called
                // on. Reusing the Material collector would combine both class filters and find no
                // wall type.
                _collector2 = new Autodesk.Revit.DB.FilteredElementCollector(_doc);
                Autodesk.Revit.DB.WallType _wallType = _collector2.OfClass(typeof(Autodesk.Revit.DB.WallType)).ToElements().OfType<Autodesk.Revit.DB.WallType>().Where(e => e.Kind == Autodesk.Revit.DB.WallKind.Basic).FirstOrDefault();

                // A freshly named duplicate is edited so existing types and their other instances
                // stay unchanged. Skipped if the document has no basic wall type.
                if (null != _wallType)
                {
                    _wallType = _wallType.Duplicate(Guid.NewGuid().ToString()) as Autodesk.Revit.DB.WallType;

                    // Replaces the duplicate's layers with a single structural layer of fixed
                    // thickness, using the first material found.
                    _wallType.SetCompoundStructure(Autodesk.Revit.DB.CompoundStructure.CreateSingleLayerCompoundStructure(Autodesk.Revit.DB.MaterialFunctionAssignment.Structure, 0.03280839895013123, _material.Id));
                }

                // The query is deferred and tests _wallType inside itself, so when no basic type
                // exists nothing is retyped and the walls are returned unchanged.
                var _curtain_walls = _eles.OfType<Autodesk.Revit.DB.Wall>().Where(e => null != _wallType && e.WallType.Kind == Autodesk.Revit.DB.WallKind.Curtain);

                foreach(Autodesk.Revit.DB.Wall _wall in _curtain_walls)
                {
                    try
                    {
                        // A wall that refuses the new type is skipped silently and keeps its
                        // curtain type, but it stays in the returned set.
                        _wall.WallType = _wallType;
                    }
                    catch(Exception exp)
                    {}
                }

                _collector2 = new Autodesk.Revit.DB.FilteredElementCollector(_doc);
                // Takes the first roof type that has layers as the template, because its duplicate
                // receives the new layered structure.
                Autodesk.Revit.DB.RoofType _roofType = _collector2.OfClass(typeof(Autodesk.Revit.DB.RoofType)).ToElements().OfType<Autodesk.Revit.DB.RoofType>().Where(e => null != e.GetCompoundStructure()).FirstOrDefault();
                if (null != _roofType)
                {
                    _roofType = _roofType.Duplicate(Guid.NewGuid().ToString()) as Autodesk.Revit.DB.RoofType;
                    _roofType.SetCompoundStructure(Autodesk.Revit.DB.CompoundStructure.CreateSingleLayerCompoundStructure(Autodesk.Revit.DB.MaterialFunctionAssignment.Structure, 0.03280839895013123, _material.Id));
                }

                // Matches the roofs collected above. As with the walls, nothing is changed when no
                // layered roof type exists.
                var _curtain_roofs = _eles.OfType<Autodesk.Revit.DB.RoofBase>().Where(e => null != _roofType && null == e.RoofType.GetCompoundStructure());

                foreach (Autodesk.Revit.DB.RoofBase _roof in _curtain_roofs)
                {
                    try
                    {
                        _roof.RoofType = _roofType;
                    }
                    catch (Exception exp)
                    {}
                }
            }

            return _eles.ToList();
        }
    }
}
