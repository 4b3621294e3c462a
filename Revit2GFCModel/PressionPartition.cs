/*
 * Maps a profession to the set of GLD type names that belong to it; partitions are identified by
 * profession, ignoring case, and a comparer makes hashed collections use the same rule.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class PressionPartition
    {
        private string ce;

        public string Profession
        {
            get { return ce; }
            set { ce = value; }
        }

        private HashSet<string> gldTypes = new HashSet<string>();
        public HashSet<string> GLDTypes
        {
            get { return gldTypes; }
        }
        
       public override bool Equals(object obj)
        {

            if (obj is PressionPartition)
            {
                PressionPartition lhs = obj as PressionPartition;
                // The compare ignores case under the current culture, and two null professions
                // count as equal.
                if (String.Compare(Profession, lhs.Profession, true) == 0)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Hashing follows Profession ignoring case, matching Equals.
    /// </summary>
    public class PressionPartitionComparer : IEqualityComparer<PressionPartition>
    {
        public static PressionPartitionComparer Comparer = new PressionPartitionComparer();



        #region IEqualityComparer<PressionPartition> 成员

        public bool Equals(PressionPartition x, PressionPartition y)
        {
            if (x.Equals(y))
                return true;
            return false;
        }

        public int GetHashCode(PressionPartition obj)
        {
            // CurrentCultureIgnoreCase matches the compare in PressionPartition.Equals; a null
            // Profession hashes to 0.
            return obj.Profession == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Profession);
        }

        #endregion
    }
}
