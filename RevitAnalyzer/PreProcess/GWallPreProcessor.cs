/*
 * Isolates every wall in the given set from its surroundings. True Wall objects first have joins
 * at both ends of the wall disallowed. Then every element in the walls category has its geometry
 * joins undone and the solid-solid cuts made on it by other elements removed. The full
 * walls-category list is returned, including elements whose changes failed.
 */
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.PreProcess
{
    /// <summary>
    /// 墙处理类
    /// </summary>
    class GWallPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
           Document document = data.Document;

           // Only ids from the input are searched; WhereElementIsNotElementType excludes wall
           // types from the category match.
           FilteredElementCollector collector = new FilteredElementCollector(document, ranges.Select(e => e.Id).ToList());

           //获取所有Wall
           IList<Autodesk.Revit.DB.Element> walls = collector.OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Walls)
                    .WhereElementIsNotElementType().ToElements();

           foreach (Element wall in  walls)
           {
               try
               {
                   // Elements in the walls category that are not Wall objects skip the end-join
                   // change but are still unjoined below.
                   if (wall is Autodesk.Revit.DB.Wall)
                   {
                       // This inner try keeps a failed end-join change from skipping the unjoin
                       // and cut steps for the same wall.
                       try
                       {
                           Autodesk.Revit.DB.Wall _wall = wall as Autodesk.Revit.DB.Wall;

                           // Ends 0 and 1 are the two ends of the wall. Both are blocked so the
                           // wall keeps no automatic end joins.
                           WallUtils.DisallowWallJoinAtEnd(_wall, 0);
                           WallUtils.DisallowWallJoinAtEnd(_wall, 1);
                       }
                       catch { }
                   }

                   //获取剪切
                   foreach (ElementId id in JoinGeometryUtils.GetJoinedElements(document, wall))
                   {
                       try
                       {
                           Autodesk.Revit.DB.Element ele = document.GetElement(id);
                           JoinGeometryUtils.UnjoinGeometry(document, wall, ele);
                       }
                       catch
                       {
                       }
                   }

                   // The cutting element is passed first and the wall second, the same order the
                   // slab processor uses.
                   foreach (ElementId id in SolidSolidCutUtils.GetCuttingSolids(wall))
                   {
                       try
                       {
                           Autodesk.Revit.DB.Element ele = document.GetElement(id);
                           SolidSolidCutUtils.RemoveCutBetweenSolids(document, ele, wall);
                       }
                       catch { }
                   }
               }
               catch
               {

               }
           } 

            // Returns all collected walls-category elements, whether or not their joins or cuts
            // were removed.
            return walls;
        }
    }
}
