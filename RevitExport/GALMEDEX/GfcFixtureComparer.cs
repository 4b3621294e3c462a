/*
 * Treats two fixtures as equal when their name, material, class and stander values all compare
 * equal. It gives every fixture the same hash, so a dictionary using it decides matches by these
 * comparisons alone.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFixtureComparer : IEqualityComparer<NGfc2Fixture>
    {
        public bool Equals(NGfc2Fixture left, NGfc2Fixture right)
        {
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial() && left.getClass() == right.getClass()  && left.getStander() == right.getStander())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2Fixture obj)
        {
            return -1;
        }
    }
}
