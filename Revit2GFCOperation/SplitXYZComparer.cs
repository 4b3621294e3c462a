using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SplitXYZComparer : IEqualityComparer<XYZ>
    {
        public static SplitXYZComparer Comparer = new SplitXYZComparer();
        /// <summary>
        /// Equality uses the Revit tolerance, so nearby points count as one in hash sets.
        /// </summary>
        public bool Equals(XYZ left, XYZ right)
        {
            if (left.IsAlmostEqualTo(right))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// All points share one bucket, so the tolerant Equals decides every match.
        /// </summary>
        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
