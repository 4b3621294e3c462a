/*
 * Orders grids by the radius of their arc curves; a pair with a null element or a curve that is
 * not an arc compares as 0.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SortArcByRadius
    {
        /// <summary>
        /// sort grid line by line's radius.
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
                    double lhsRadius = lhsArc.Radius;
                    double rhsRadius = rhsArc.Radius;
                    // The radii are passed right-hand first, which reverses an lhs-first
                    // comparison, so arcs are ranked by radius in the opposite order.
                    result = MathUtil.CompareValue(rhsRadius, lhsRadius);
                }
            }
            return result;
        }
    }
}
