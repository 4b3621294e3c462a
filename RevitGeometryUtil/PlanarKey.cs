/*
 * Identifies a plane by a normal and an origin, each wrapped in a FuzzyPoint, for use as an
 * equality or hashing key. The == operator treats two nulls as equal and one null as unequal, then
 * compares origins and normals with FuzzyPoint's !=. Equals and != delegate to ==, and GetHashCode
 * adds the two FuzzyPoint hashes.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class PlanarKey
    {
        //
        // defines internally
        //
        public FuzzyPoint m_Norm;
        public FuzzyPoint m_Origin;

        //
        // definition externally
        //
        public FuzzyPoint Norm()
        {
            return m_Norm;
        }

        public FuzzyPoint Origin()
        {
            return m_Origin;
        }

        //
        // constructor
        //
        public PlanarKey(XYZ norm, XYZ origin)
        {
            m_Norm = new FuzzyPoint(norm);
            m_Origin = new FuzzyPoint(origin);
        }

        //
        // operator == and !=
        //
        public static bool operator ==(PlanarKey first, PlanarKey second)
        {
            if (Object.Equals(first, null))
                if (Object.Equals(second, null))
                    return true;
                else
                    return false;

            if (Object.Equals(second, null))
                return false;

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

        //
        // virtual override
        //
        public override bool Equals(object obj)
        {
            if (Object.Equals(obj, null))
                return false;

            // An obj of another type becomes null through as, and == then returns false because
            // this is not null.
            return (this == (obj as PlanarKey));
        }

        public override int GetHashCode()
        {
            // Addition does not depend on order, so swapping the origin and normal values gives
            // the same hash.
            return m_Origin.GetHashCode() + m_Norm.GetHashCode();
        }
    }
}
