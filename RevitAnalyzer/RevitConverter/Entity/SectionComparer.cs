/*
 * Equality comparer for section profiles, reached through a shared static instance. Two non-null
 * profiles are equal when their UniqueId values compare as zero, and GetHashCode returns -1 for
 * null.
 */
using System;
using System.Collections.Generic;


namespace RevitAnalyzer.RevitConverter.Entity
{
    public class SectionComparer : IEqualityComparer<GSectionProfile>
    {
        public static SectionComparer Comparer = new SectionComparer();
        public bool Equals(GSectionProfile x, GSectionProfile y)
        {

            if (x == null || y == null)
            {
                return true;
            }
            if (x.UniqueId.CompareTo(y.UniqueId) == 0)
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(GSectionProfile obj)
        {
            if (obj == null)
            {
                return -1;
            }
            return obj.GetHashCode();
        }
    }
}
