/*
 * Equality comparer that treats two family instances as equal when the integer values of their
 * element ids match, and hashes by that same value.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Family instances match by element id.
    /// </summary>
    public class FamilyInstanceComparer : IEqualityComparer<FamilyInstance>
    {
        public bool Equals(FamilyInstance left, FamilyInstance right)
        {
            return left.Id.IntegerValue == right.Id.IntegerValue;
        }

        public int GetHashCode(FamilyInstance obj)
        {
            return obj.Id.IntegerValue;
        }
    }
}
