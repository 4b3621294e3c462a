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
    /// <summary>
    /// Category-level configuration. Two configs are equal when their CategoryName values match,
    /// ignoring case.
    /// </summary>
    public class NORMERIXTypeConfig
    {
        HashSet<string> normerixTypes = new HashSet<string>();
        public string CategoryName { get; set; }
        public string Default { get; set; }
        public HashSet<string> NORMERIXTypes
        {
            get
            {
                return normerixTypes;
            }
        }
        public override bool Equals(object obj)
        {
            if (!(obj is NORMERIXTypeConfig)) return false;
            NORMERIXTypeConfig tmp = obj as NORMERIXTypeConfig;
            // This uses a culture-aware comparison that ignores case, unlike the ordinal
            // comparison in the element config.
            if (string.Compare(CategoryName, tmp.CategoryName, true) == 0) return true;
            return false;
        }

    }
}
