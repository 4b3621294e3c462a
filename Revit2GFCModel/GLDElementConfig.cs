/*
 * Pairs a category with its subcategory visibility flags, and supplies a comparer that makes the
 * category, ignoring case, the identity of a config in hashed collections.
 */
using System;
using System.Collections.Generic;


namespace Revit2GFCModel
{
    public class GLDElementConfig
    {
        private string _category;
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
        // subcategory name and subcategory visible
        private Dictionary<string, bool> _subCategory = new Dictionary<string, bool>();
        public Dictionary<string, bool> SubCategory
        {
            get { return _subCategory; }
            // Assigning replaces the whole dictionary; its keys compare case-sensitively, so
            // subcategory names that differ only in case are separate entries.
            set { _subCategory = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj is GLDElementConfig)
            {
                GLDElementConfig lhs = obj as GLDElementConfig;
                // Two null categories compare equal here, so configs without a category match each
                // other; subcategories never affect equality.
                if (String.Compare(_category, lhs.Category, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This comparer hashes by category, ignoring case, so objects
    /// that are equal by category find each other in a hash set.
    /// </summary>
    public class GLDElementConfigComparer : IEqualityComparer<GLDElementConfig>
    {
        public static GLDElementConfigComparer Comparer = new GLDElementConfigComparer();
    


        #region IEqualityComparer<GLDElementConfig> 成员

        public bool Equals(GLDElementConfig lhsData, GLDElementConfig rhsData)
        {
            // A null lhsData throws NullReferenceException before any comparison.
            if (lhsData.Equals(rhsData))
                return true;
            return false;
        }

        public int GetHashCode(GLDElementConfig obj)
        {
            return obj.Category == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Category);
        }

        #endregion
    }
}
