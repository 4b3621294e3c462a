/*
 * Treats two fuel gas devices as equal when their name, class and standard values match. Every
 * device gets hash -1, so a dictionary keyed by this comparer decides equality through Equals.
 */
using System.Collections.Generic;
namespace RevitExport.GALMEDEX
{
    class GfcFueGasDevComparer : IEqualityComparer<NGfc2FuelGasDevice>
    {
        public bool Equals(NGfc2FuelGasDevice left, NGfc2FuelGasDevice right)
        {
            if (left.getName() == right.getName() && left.getClass() == right.getClass() && left.getStander() == right.getStander())
                return true;
            else
                return false;
        }

        public int GetHashCode(NGfc2FuelGasDevice obj)
        {
            return -1;
        }
    }
}
