/*
 * Treats two heating devices of the other category as equal when their name, self height, standard
 * and class match. Every instance hashes to -1, so dictionary lookups rely on Equals.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcHeatingOtherDeviceComparer : IEqualityComparer<NGfc2HeatingOtherDevice>
    {
        public bool Equals(NGfc2HeatingOtherDevice left, NGfc2HeatingOtherDevice right)
        {
            // Self height takes part in equality alongside the three string-valued fields.
            if (left.getName() == right.getName() && left.getSelfHeight() == right.getSelfHeight()
                && left.getStander() == right.getStander() && left.getClass() == right.getClass())
                return true;
            else
                return false;
        }
        public int GetHashCode(NGfc2HeatingOtherDevice obj)
        {
            return -1;
        }
    }
}
