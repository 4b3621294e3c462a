/*
 * Orders grids by where each one crosses a fixed reference grid, comparing the crossing points' X
 * when the type is 0 and their Y otherwise. Every curve is replaced by the straight line through
 * its two endpoints. That line is transformed unless the transform is identity, then made unbound,
 * so grids that stop short of the reference still get a crossing point. When a crossing point
 * can't be read, the catch block decides the order.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SortGridByIntersectionPoint
    {
        /// <summary>
        /// compare grids by location method.
        /// </summary>
        public SortGridByIntersectionPoint(Grid intersectGrid, Transform mat, int type)
        {
            m_intersectGrid = intersectGrid;
            m_type = type;
            _mat = mat;
        }

        /// <summary>
        /// compare method.
        /// </summary>
        public int Compare(Grid lhsGrid, Grid rhsGrid)
        {
            int result = 0;

            // create reference line.
            Line refLine = Line.CreateBound(m_intersectGrid.Curve.GetEndPoint(0), m_intersectGrid.Curve.GetEndPoint(1));
            if (!_mat.IsIdentity)
            {
                refLine = refLine.CreateTransformed(_mat) as Line;
            }
            refLine.MakeUnbound();

            // get intersection points.
            IntersectionResultArray irArray = new IntersectionResultArray();

            // create gridLine.
            Line lhsLine = Line.CreateBound(lhsGrid.Curve.GetEndPoint(0), lhsGrid.Curve.GetEndPoint(1));
            Line rhsLine = Line.CreateBound(rhsGrid.Curve.GetEndPoint(0), rhsGrid.Curve.GetEndPoint(1));
            if (!_mat.IsIdentity)
            {
                lhsLine = lhsLine.CreateTransformed(_mat) as Line;
                rhsLine = rhsLine.CreateTransformed(_mat) as Line;
            }
            lhsLine.MakeUnbound();
            rhsLine.MakeUnbound();

            // get intersection point of lhsGrid with m_intersectGrid
            XYZ lhsPoint;
            XYZ rhsPoint;
            try
            {
                refLine.Intersect(lhsLine, out irArray);
                // Reading irArray[0] throws when the lines do not cross, which sends control to
                // the catch block.
                lhsPoint = irArray[0].XYZPoint;

                // get intersection point of rhsGrid with m_intersectGrid
                refLine.Intersect(rhsLine, out irArray);
                rhsPoint = irArray[0].XYZPoint;

                if (m_type == 0)
                {
                    // Near-equal coordinates tie through CompareValue; only otherwise does the raw
                    // < decide, so X values of 2.0 and 5.0 give -1.
                    if (0 == MathUtil.CompareValue(lhsPoint.X, rhsPoint.X))
                    {
                        return 0;
                    }
                    else if (lhsPoint.X < rhsPoint.X)
                    {
                        result = -1;

                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    // The same rule applies on Y for any type other than 0.
                    if (0 == MathUtil.CompareValue(lhsPoint.Y, rhsPoint.Y))
                    {
                        return 0;
                    }
                    else if (lhsPoint.Y < rhsPoint.Y)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
            }
            catch (Exception)
            {
                // Grids without a crossing point sort after those with one and equal to each other.
                bool lhsHit = refLine.Intersect(lhsLine) == SetComparisonResult.Overlap;
                bool rhsHit = refLine.Intersect(rhsLine) == SetComparisonResult.Overlap;
                result = lhsHit == rhsHit ? 0 : (lhsHit ? -1 : 1);
            }
            return result;
        }

        private Grid m_intersectGrid = null;
        /// <summary>
        /// A value of 0 selects X as the sort key; any other value selects Y.
        /// </summary>
        private int m_type;
        private Transform _mat;
    }
}
