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
        /// Summing and truncating puts close points in the same bucket in most cases, though points
        /// straddling an integer boundary can hash apart and be missed by the tolerant Equals.
        /// </summary>
        public int GetHashCode(XYZ obj)
        {
            return (int)(obj.X + obj.Y + obj.Z);
        }
    }
}
