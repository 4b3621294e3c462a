/*
 * Treats two heating devices as equal when their name, class and standard values match. The
 * constant hash of -1 puts every device in one bucket, so equality is settled by Equals alone.
 */
using System.Collections.Generic;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingDevComparer : IEqualityComparer<NGfc2HeatingDevice>
    {
        public bool Equals(NGfc2HeatingDevice left, NGfc2HeatingDevice right)
        {
            if (left.getName() == right.getName() && left.getClass() == right.getClass() && left.getStander() == right.getStander())
                return true;
            else
                return false;
        }

        public int GetHashCode(NGfc2HeatingDevice obj)
        {
            return -1;
        }
    }
}
