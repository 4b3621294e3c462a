/*
 * Sorts floors by ascending elevation, and treats floors whose elevations differ by less than
 * 0.001 as the same floor.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class RFloorComparer : IComparer<RFloor>
    {
        public static RFloorComparer SortComparer = new RFloorComparer();
        public int Compare(RFloor left, RFloor right)
        {
            if (left.Elevation < right.Elevation)
                return -1;
            else if (left.Elevation > right.Elevation)
                return 1;
            else
                return 0;
        }
    }
    public class RFloorEqualityComparer : IEqualityComparer<RFloor>
    {
        public static RFloorEqualityComparer Comparer = new RFloorEqualityComparer();
        public bool Equals(RFloor x, RFloor y)
        {
            // With this tolerance, 3.0 and 3.0005 are equal, but 3.0 and 3.002 are not.
            if (Math.Abs(x.Elevation - y.Elevation) < 0.001)
                return true;
            else
                return false;
        }

        public int GetHashCode(RFloor obj)
        {
            // A constant hash puts every floor in one bucket, so hashed collections must call
            // Equals on each pair to find matches.
            return 0;
        }
    }
}
