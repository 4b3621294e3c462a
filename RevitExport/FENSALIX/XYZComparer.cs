using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Points match within the host's IsAlmostEqualTo tolerance; the constant hash leaves every
    /// comparison to Equals.
    /// </summary>
    public class XYZComparer : IEqualityComparer<XYZ>
    {
        public static XYZComparer Comparer = new XYZComparer();

        public bool Equals(XYZ left, XYZ right)
        {
            return left.IsAlmostEqualTo(right);
        }

        public int GetHashCode(XYZ obj)
        {
            return -1;
        }
    }
}
