using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// The comparer relies on Equals, which matches Category ignoring case. GetHashCode hashes
    /// Category ignoring case, so use in a hash set or dictionary merges equal configs.
    /// </summary>
    public class NORMERIXElementConfigComparer : IEqualityComparer<NORMERIXElementConfig>
    {
        public static NORMERIXElementConfigComparer Comparer = new NORMERIXElementConfigComparer();
        public bool Equals(NORMERIXElementConfig lhsData, NORMERIXElementConfig rhsData)
        {
            if (lhsData.Equals(rhsData)) return true;
            return false;
        }

        public int GetHashCode(NORMERIXElementConfig obj)
        {
            return obj.Category == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Category);
        }
    }

    /// <summary>
    /// Configuration for a family type. Its identity is Category alone, compared ordinally and
    /// ignoring case, while SubCategory is not part of equality.
    /// </summary>
    public class NORMERIXElementConfig
    {

        private string _category;
        /// <summary>
        /// 族类型名
        /// </summary>
        public string Category
        {
            get
            {
                return _category;
            }
            set { _category = value; }
        }

        private Dictionary<string, bool> _subCategory = new Dictionary<string, bool>();
        /// <summary>
        /// key：工程性质   value:是否按照楼层拆分
        /// </summary>
        public Dictionary<string, bool> SubCategory
        {
            get { return _subCategory; }
            set { _subCategory = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NORMERIXElementConfig)) return false;
            NORMERIXElementConfig tmp = obj as NORMERIXElementConfig;
            if (String.Compare(_category, tmp.Category, StringComparison.OrdinalIgnoreCase) == 0) return true;

            return false;
        }
    }
}
