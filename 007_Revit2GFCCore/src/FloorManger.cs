/*
 * Decides whether a Revit element should be exported by finding the floor that holds the centre of
 * its bounding box and checking that floor's Selected flag.
 */
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCCore
{
    /// <summary>
    /// 楼层管理器
    /// </summary>
    public class FloorManger
    {
        /// <summary>
        /// 所有楼层
        /// </summary>
        List<RFloor> curFloors = new List<RFloor>();

        public FloorManger(IList<RFloor> floors)
        {
            // The floors are copied into the manager's own list, and FindFloor later re-sorts that
            // list in place.
            curFloors.AddRange(floors);
        }

        /// <summary>
        /// 根据构件是否在选择楼层中指定的范围内
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool CanExportByBoundingBox(Element element)
        {
            var boundingBox = element.get_BoundingBox(null);
            if (boundingBox == null) { return false; }
            // This is the box midpoint: with Min.Z 0 and Max.Z 3000, the test height is 1500.
            var point = (boundingBox.Max - boundingBox.Min) / 2 + boundingBox.Min;
            var floor = FindFloor(point.Z);
            if (floor == null) { return false; }
            if (!floor.Selected) { return false; }
            return true;
        }

        /// <summary>
        /// 根据高度定位楼层
        /// </summary>
        /// <param name="elavation"></param>
        /// <returns></returns>
        private RFloor FindFloor(double elavation)
        {
            if (curFloors.Count < 1) { return null; }
            // The list is sorted on every call, so the index-based checks below follow
            // RFloorComparer's order.
            curFloors.Sort(RFloorComparer.SortComparer);
            // A height below the first floor's elevation goes to that first floor instead of
            // returning null.
            if (elavation < curFloors[0].Elevation) { return curFloors[0]; }

            for (int i = curFloors.Count - 1; i > -1; --i)
            {
                // Scanning from the end, the match is the first floor whose elevation is at or
                // below the height, within 1e-6.
                if (elavation > curFloors[i].Elevation || Math.Abs(elavation - curFloors[i].Elevation) < 0.000001)
                {
                    return curFloors[i];
                }
            }
            return null;
        }
    }
}
