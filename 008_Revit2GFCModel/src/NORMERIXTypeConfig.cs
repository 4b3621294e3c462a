using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Equality is delegated to NORMERIXTypeConfig.Equals, which compares CategoryName only.
    /// GetHashCode still comes from the reference, so hashed collections can treat equal configs as
    /// different.
    /// </summary>
    internal class NORMERIXTypeConfigComparer : IEqualityComparer<NORMERIXTypeConfig>
    {
        public static NORMERIXTypeConfigComparer Comparer = new NORMERIXTypeConfigComparer();
        public bool Equals(NORMERIXTypeConfig x, NORMERIXTypeConfig y)
        {
            if (x.Equals(y)) return true;
            return false;
        }

        public int GetHashCode(NORMERIXTypeConfig obj)
        {
            return obj.GetHashCode();
        }
    }
}
