/*
 * Wraps a Revit XYZ so that equality uses Revit's IsAlmostEqualTo tolerance instead of exact
 * coordinates. Points that differ only by rounding then compare equal under ==, != and Equals.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class FuzzyPoint
    {
        public XYZ m_Point;
        public XYZ Point()
        {
            return m_Point;
        }
        public FuzzyPoint(XYZ pt)
        {
            m_Point = pt;
        }

        public static bool operator ==(FuzzyPoint first,FuzzyPoint second)
        {
            // Casting to object makes the null checks compare references; writing first == null
            // would call this operator again and recurse.
            object oFirst =first;
            object oSecond =second;
            if (oFirst == null)
            {
                if (oSecond == null)
                    return true;
                else
                    return false;
            }
            else if (oSecond == null)
            {
                return false;
            }

            if (!first.Point().IsAlmostEqualTo(second.Point()))
                return false;
            return true;
        }

        public static bool operator !=(FuzzyPoint first,FuzzyPoint second)
        {
            return !(first == second);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return this == (obj as FuzzyPoint);
        }

        public override int GetHashCode()
        {
            // Hashes the coordinate sum, scaled by 10000 and floored; for example (1,2,3) gives
            // floor(60000.3142) = 60000.
            return Math.Floor((Point().X + Point().Y + Point().Z) * 10000 + 0.3142).GetHashCode();
        }

    }
}
