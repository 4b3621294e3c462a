using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Delegates to GLDTypeConfig's own Equals and hashes CategoryName ignoring case to match it;
    /// the shared static instance is used wherever a comparer is needed.
    /// </summary>
    class GLDTypeConfigComparer : IEqualityComparer<GLDTypeConfig>
    {
        public static GLDTypeConfigComparer Comparer = new GLDTypeConfigComparer();
       

        #region IEqualityComparer<GLDTypeConfig> 成员

        public bool Equals(GLDTypeConfig x, GLDTypeConfig y)
        {
            if (x.Equals(y))
                return true;
            return false;
        }

        public int GetHashCode(GLDTypeConfig obj)
        {
            return obj.CategoryName == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.CategoryName);
        }

        #endregion
    }
}
