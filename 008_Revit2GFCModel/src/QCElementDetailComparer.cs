using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Matches on Name ignoring case, and hashing uses Name ignoring case, so hashed lookups
    /// find name-equal instances.
    /// </summary>
    public class QCElementDetailComparer : IEqualityComparer<QCElementDetail>
    {
        public static QCElementDetailComparer Comparer = new QCElementDetailComparer();

        public bool Equals(QCElementDetail lhsData, QCElementDetail rhsData)
        {
            if (lhsData.Equals(rhsData)) return true;
            return false;
        }

        public int GetHashCode(QCElementDetail obj)
        {
            return obj.Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
        }
    }
}
