using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Equality is delegated to NORMERIXTypeConfig.Equals, which compares CategoryName only.
    /// GetHashCode is derived from CategoryName with the same case-insensitive rule, so equal configs
    /// hash alike.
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
            return obj.CategoryName == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.CategoryName);
        }
    }
}
