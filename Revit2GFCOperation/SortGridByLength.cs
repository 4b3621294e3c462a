/*
 * Orders grids by curve length, passing the lengths right-hand first so the comparison is reversed
 * relative to an lhs-first one; null or non-grid elements compare as 0.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SortGridByLength
    {
        /// <summary>
        /// sort grid line by line's length.
        /// </summary>
        public int Compare(Element lhsElement, Element rhsElement)
        {
            int result = 0;
            if(null != lhsElement && null != rhsElement)
            {
                Grid lhsGrid = lhsElement as Grid;
                Grid rhsGrid = rhsElement as Grid;
                if(null != lhsGrid && null != rhsGrid)
                {
                    // Curve.Length is measured along the curve, so an arc grid counts its arc
                    // length, not its chord.
                    double lhsLength = lhsGrid.Curve.Length;
                    double rhsLength = rhsGrid.Curve.Length;
                    result = MathUtil.CompareValue(rhsLength, lhsLength);
                }
            }
            return result;
        }
    }
}
