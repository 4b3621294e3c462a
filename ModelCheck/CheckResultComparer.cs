/*
 * Lets hash sets of CheckResult compare entries by the result's own Equals and GetHashCode,
 * through one shared static instance that CheckClassify's result sets use.
 */
using System;
using System.Collections.Generic;

namespace ModelCheck
{
    public class CheckResultComparer : IEqualityComparer<CheckResult>
    {
        public static CheckResultComparer Comparer = new CheckResultComparer();
        public bool Equals(CheckResult left, CheckResult right)
        {
            if (left.Equals(right))
            {
                return true;
            }

            return false;
        }
        public int GetHashCode(CheckResult obj)
        {
            return obj.GetHashCode();
        }
    }
}
