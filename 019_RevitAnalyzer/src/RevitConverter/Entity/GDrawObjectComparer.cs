using RevitAnalyzer.CommonEntity;
using RevitGeometryUtil;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// Compares GDrawObject instances by their UniqueId.
    /// </summary>
    public class GDrawObjectComparer : IEqualityComparer<GDrawObject>
    {
        public static GDrawObjectComparer Comparer = new GDrawObjectComparer();

        /// <summary>
        /// Equality is by UniqueId, but hashing uses the object's own hash code. Hash-based
        /// collections may therefore never compare two distinct instances that share a UniqueId.
        /// </summary>
        public bool Equals(GDrawObject x, GDrawObject y)
        {
            return x.UniqueId == y.UniqueId;
        }

        public int GetHashCode(GDrawObject obj)
        {
            return obj.GetHashCode();
        }
    }
}
