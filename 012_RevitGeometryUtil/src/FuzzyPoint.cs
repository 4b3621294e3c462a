/*
 * Wraps a Revit XYZ so that equality means XYZ.IsAlmostEqualTo rather than reference identity. Two
 * null wrappers are equal, and a null and a non-null wrapper are not.
 */
using Autodesk.Revit.DB;
using System;

namespace RevitGeometryUtil
{
    public class FuzzyPoint
    {
        public XYZ m_Point;
        public XYZ Point()
        {
            return m_Point;
        }
        //构造函数
        public FuzzyPoint(XYZ pt)
        {
            m_Point = pt;
        }
        //重载运算符== !=   返回值均为bool
        
        /// <summary>
        /// 相等判断
        /// </summary>
        /// <param name="first">第一个</param>
        /// <param name="second">第二个</param>
        /// <returns>判断相同是否相等的值</returns>
        public static bool operator == (FuzzyPoint first, FuzzyPoint second)
        {
            // Casting to Object makes the null checks use reference comparison; comparing
            // FuzzyPoint values with null directly would re-enter this operator.
            Object first1 = first;
            Object second2 = second;
            if (first1 == null)
            {
                if (second2 == null)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (second2 == null)
                {
                    return false;
                }
            }
            if (!(first.Point().IsAlmostEqualTo(second.Point())))
            {
                return false;
            }
            return true;
        }


        public static bool operator != (FuzzyPoint first, FuzzyPoint second)
        {
            return !(first == second);
        }
        public override bool Equals(Object obj)
        {
            if (null == obj)
            {
                return false;
            }
            // The as-cast turns a non-FuzzyPoint argument into null, which then compares unequal
            // to this instance.
            return this == (obj as FuzzyPoint);
        }


        public override int GetHashCode()
        {
            // The hash uses the coordinate sum scaled by 10000 plus 0.3142, then floored. Example:
            // (1,2,3) gives floor(60000.3142) = 60000.
            return Math.Floor((Point().X + Point().Y + Point().Z) * 10000 + 0.3142).GetHashCode();
        }
    }
}
