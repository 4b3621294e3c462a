/*
 * Strips sweeps and reveals from the given basic walls. Sweeps and reveals defined in a wall
 * type's vertically compound structure are cleared from the type, and standalone cornice and
 * reveal elements in the input are deleted. Because the edit is made on the type, every wall of
 * that type loses its sweeps, including walls outside the input. The basic walls found are
 * returned for the executor's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.PreProcess
{
    class GWallSweepPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(data.Document, ranges.Select(e => e.Id).ToList());

            // Only Basic walls are taken; curtain and stacked walls are not touched here.
            IList<Autodesk.Revit.DB.Wall> walls = collector.OfClass(typeof(Autodesk.Revit.DB.Wall))
                                                            .OfType<Autodesk.Revit.DB.Wall>()
                                                            .Where(e => e.WallType.Kind == Autodesk.Revit.DB.WallKind.Basic)
                                                            .ToList();
            foreach (Autodesk.Revit.DB.Wall wall in walls)
            {
                try
                {
                    Autodesk.Revit.DB.WallType wallType = wall.WallType;
                    Autodesk.Revit.DB.CompoundStructure compoundStructure = wallType.GetCompoundStructure();
                    // Walls whose type has no layers, or layers that are not vertically compound,
                    // are skipped and left as they are.
                    if (null == compoundStructure)
                        continue;
                    if (!compoundStructure.IsVerticallyCompound)
                        continue;

                    // Tracks whether anything was cleared, so the type is rewritten only when
                    // needed. When two walls share a type, the first clears the sweeps and writes
                    // them back; the second finds zero of each and leaves the type alone.
                    bool modified = false;

                    if (compoundStructure.GetWallSweepsInfo(Autodesk.Revit.DB.WallSweepType.Reveal).Count > 0)
                    {
                        compoundStructure.ClearWallSweeps(Autodesk.Revit.DB.WallSweepType.Reveal);
                        modified = true;
                    }

                    if (compoundStructure.GetWallSweepsInfo(Autodesk.Revit.DB.WallSweepType.Sweep).Count > 0)
                    {
                        compoundStructure.ClearWallSweeps(Autodesk.Revit.DB.WallSweepType.Sweep);
                        modified = true;
                    }

                    if (modified)
                    {
                        // Writes the edited structure back to the type, which every wall of that
                        // type uses.
                        wallType.SetCompoundStructure(compoundStructure);
                    }

                }
                catch (Exception ex)
                {
                }
            }

            {
                List<Autodesk.Revit.DB.ElementFilter> filters = new List<Autodesk.Revit.DB.ElementFilter>();
                {
                    List<Autodesk.Revit.DB.BuiltInCategory> cates = new List<Autodesk.Revit.DB.BuiltInCategory>();
                    // Cornice and reveal elements in the input are removed by deletion rather than
                    // by editing any type.
                    cates.Add(Autodesk.Revit.DB.BuiltInCategory.OST_Cornices);
                    cates.Add(Autodesk.Revit.DB.BuiltInCategory.OST_Reveals);

                    filters.Add(new Autodesk.Revit.DB.ElementMulticategoryFilter(cates));
                }


                Autodesk.Revit.DB.LogicalOrFilter logic_filter = new Autodesk.Revit.DB.LogicalOrFilter(filters);

                // A new collector is needed because the first one was already narrowed to Wall by
                // OfClass.
                collector = new Autodesk.Revit.DB.FilteredElementCollector(data.Document, ranges.Select(e => e.Id).ToList());

                // The ids are copied into a list before deleting, so deletions do not run while
                // the collector is still being read.
                IList<Autodesk.Revit.DB.ElementId> ids = collector.WherePasses(logic_filter).Select(e => e.Id).ToList();

                foreach (Autodesk.Revit.DB.ElementId elementId in ids)
                {
                    try
                    {
                        // A failed delete is skipped so the other sweeps and reveals are still
                        // removed.
                        data.Document.Delete(elementId);
                    }
                    catch (Exception exp)
                    {
                    }
                }

                // Returns the basic walls whether or not their type was changed.
                return walls.OfType<Autodesk.Revit.DB.Element>().ToList();
            }
        }
    }
}
