/*
 * Decides whether a Revit element may be exported from the floor its bounding-box centre falls on.
 * The constructor copies the given floors, CanExportByBoundingBox takes the centre elevation, and
 * FindFloor maps it to a floor whose Selected flag decides the result.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore
{
    public class FloorManger
    {
        /// <summary>
        /// FindFloor re-sorts this private copy in place on each call, so the caller's list keeps
        /// its own order.
        /// </summary>
        private List<RFloor> curFloors = new List<RFloor>();
        public FloorManger(IList<RFloor> floors)
        {
            curFloors.AddRange(floors);
        }

        /// <summary>
        /// 按照图元的包围盒来判定是否可以导出
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool CanExportByBoundingBox(Element element)
        {
            var box = element.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }

            // Only the centre's Z is used, so a box spanning Z 0 to 3 is tested at elevation 1.5.
            XYZ center = box.Min + (box.Max - box.Min) / 2;
            var floor = FindFloor(center.Z);
            if (floor == null || floor.Selected == false)
            {
                return false;
            }
            return true;
        }

        private RFloor FindFloor(double elavation)
        {
            if (curFloors.Count < 1)
            {
                return null;
            }

            curFloors.Sort(RFloorComparer.SortComparer);

            // An elevation below the first sorted floor falls back to that floor rather than to
            // none. Otherwise the downward scan returns the highest-index floor at or below the
            // value, within a 1e-6 tolerance. With floors at 0, 3 and 6, an elevation of 4.5 gives
            // the floor at 3.
            if (elavation < curFloors[0].Elevation)
            {
                return curFloors[0];
            }
            for (int index = curFloors.Count - 1; index > -1; index--)
            {
                if (elavation > curFloors[index].Elevation ||
                    Math.Abs(elavation - curFloors[index].Elevation) < 1e-6)
                {
                    return curFloors[index];
                }
            }
            return null;
        }
    }
}
