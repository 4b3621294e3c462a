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
        /// Equality and hashing are both by UniqueId, so hash-based collections treat
        /// two distinct instances that share a UniqueId as equal.
        /// </summary>
        public bool Equals(GDrawObject x, GDrawObject y)
        {
            return x.UniqueId == y.UniqueId;
        }

        public int GetHashCode(GDrawObject obj)
        {
            object id = obj.UniqueId;
            return id == null ? 0 : id.GetHashCode();
        }
    }
}
