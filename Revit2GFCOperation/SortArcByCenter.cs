/*
 * Orders grids by the center of their arc curves, comparing X first, then Y, then Z, with nearly
 * coincident centers counted as equal; a pair with a null element or a curve that is not an arc
 * compares as 0.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SortArcByCenter
    {
        /// <summary>
        /// sort grid line by line's center.
        /// </summary>
        public int Compare(Element lhsElement, Element rhsElement)
        {
            int result = 0;
            if (null != lhsElement && null != rhsElement)
            {
                Arc lhsArc = (lhsElement as Grid).Curve as Arc;
                Arc rhsArc = (rhsElement as Grid).Curve as Arc;
                if (null != lhsArc && null != rhsArc)
                {
                    XYZ lhsCenter = lhsArc.Center;
                    XYZ rhsCenter = rhsArc.Center;

                    // IsAlmostEqualTo uses Revit's default tolerance, so centers closer than it
                    // tie before any single coordinate is compared.
                    if (lhsCenter.IsAlmostEqualTo(rhsCenter))
                    {
                        result = 0;
                    }
                    else
                    {
                        // The comparison is lexicographic: for centers (1,5,0) and (1,2,0), X ties
                        // and Y decides.
                        result = MathUtil.CompareValue(lhsCenter.X, rhsCenter.X);
                        if (result == 0)
                        {
                            result = MathUtil.CompareValue(lhsCenter.Y, rhsCenter.Y);
                        }
                        if (result == 0)
                        {
                            result = MathUtil.CompareValue(lhsCenter.Z, rhsCenter.Z);
                        }
                    }
                }
            }
            return result;
        }
    }
}
