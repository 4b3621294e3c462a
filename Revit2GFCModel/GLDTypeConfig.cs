/*
 * Holds a category name with a default and a set of type names. Equality compares only the
 * category name, ignoring case.
 */
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class GLDTypeConfig
    {
        HashSet<string> normerixTypes = new HashSet<string>();
        public string CategoryName { get; set; }
        public string Default { get; set; }
        /// <summary>
        /// There is no setter: callers fill the returned set, which starts empty.
        /// </summary>
        public HashSet<string> GLDTypes
        {
            get
            {
                return normerixTypes;
            }
        }
        public override bool Equals(object obj)
        {
            if (!(obj is GLDTypeConfig)) return false;
            GLDTypeConfig tmp = obj as GLDTypeConfig;
            // Culture-aware comparison with case ignored.
            if (string.Compare(CategoryName, tmp.CategoryName, true) == 0) return true;
            return false;
        }

    }
}
