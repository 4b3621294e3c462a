/*
 * Treats two heating pipes as equal when their name, material, level type and water pipe diameter
 * match. Every pipe hashes to -1, so a dictionary keyed by this comparer settles equality through
 * Equals.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcHeatingPipeComparer : IEqualityComparer<NGfc2HeatingPipe>
    {
        public bool Equals(NGfc2HeatingPipe left, NGfc2HeatingPipe right)
        {
            // All four getter values must match with ==; other pipe fields do not affect equality.
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial()
                && left.getLevelType() == right.getLevelType() && left.getWaterPipeDiameter() == right.getWaterPipeDiameter())
                return true;
            else
                return false;
        }
        public int GetHashCode(NGfc2HeatingPipe obj)
        {
           return -1;
        }
    }
}
