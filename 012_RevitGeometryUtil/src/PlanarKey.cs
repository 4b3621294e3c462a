using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    /// <summary>
    /// Key for grouping faces by normal and origin. Equality defers to FuzzyPoint's comparison of
    /// both parts.
    /// </summary>
    public class PlanarKey
    {
        public FuzzyPoint m_Norm;

        public FuzzyPoint m_Origin;

        public FuzzyPoint Norm()
        {
            return m_Norm;
        }

        public FuzzyPoint Origin()
        {
            return m_Origin;
        }

        public PlanarKey(XYZ norm, XYZ origin)
        {
            m_Norm = new FuzzyPoint(norm);
            m_Origin = new FuzzyPoint(origin);
        }

        public static bool operator ==(PlanarKey first, PlanarKey second)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }
            // If one is null, but not both, return false.
            if (System.Object.ReferenceEquals(first, null) || ((object)second == null))
            {
                return false;
            }
            // Return true if the fields match:
            if (first.m_Origin != second.m_Origin)
                return false;
            if (first.m_Norm != second.m_Norm)
                return false;

            return true;
        }

        public static bool operator !=(PlanarKey first, PlanarKey second)
        {
            return !(first == second);
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to PlanarKey return false.
            return (this == (obj as PlanarKey));
        }

        public override int GetHashCode()
        {
            // Dictionary lookups depend on FuzzyPoint giving equal hashes to points its == treats
            // as equal.
            return m_Origin.GetHashCode() + m_Norm.GetHashCode();
        }
    }
}
