/*
 * Orders straight grids that share an endpoint by the angle each makes with a reference line,
 * measured in the plane whose normal points along -Z. The constructor fixes the reference line and
 * a transform. Compare transforms both grid lines, finds which endpoints coincide within 0.001,
 * and points both directions away from that shared point. It turns the reference the same way and
 * then compares the two angles. Pairs with no shared endpoint, or where either curve is not a
 * line, compare as 0.
 */
using System;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class SortGridByAngle
    {
        /// <summary>
        /// create comparer by reference line and transform.
        /// </summary>
        public SortGridByAngle(Line line, Transform mat)
        {
            // Compare uses the reference line's direction and second endpoint as stored; the
            // transform is applied only to the grid lines.
            m_refLine = line;
            _mat = mat;

        }

        /// <summary>
        /// comparer method.
        /// </summary>
        public int Compare(Grid lhsGrid, Grid rhsGrid)
        {
            int result = 0;

            //get plane's normal.
            XYZ normal = new XYZ(0.0, 0.0, -1.0);

            // get line of grid.
            Line lhsLine = lhsGrid.Curve as Line;
            Line rhsLine = rhsGrid.Curve as Line;
            // The transform is skipped when it is identity or when either curve is not a line; in
            // the latter case the null check below leaves the result at 0.
            if (!_mat.IsIdentity && null != lhsLine && null != rhsLine)
            {
                lhsLine = lhsLine.CreateTransformed(_mat) as Line;
                rhsLine = rhsLine.CreateTransformed(_mat) as Line;
            }

            if (null != lhsLine && null != rhsLine)
            {
                // get end points.
                XYZ lhsBegin = lhsLine.GetEndPoint(0);
                XYZ lhsEnd = lhsLine.GetEndPoint(1);
                XYZ rhsBegin = rhsLine.GetEndPoint(0);
                XYZ rhsEnd = rhsLine.GetEndPoint(1);

                // The four branches cover each way two endpoints can meet, and the first match
                // wins; each branch builds both direction vectors so that they start at the shared
                // point.
                if (lhsBegin.IsAlmostEqualTo(rhsBegin, 0.001))
                {
                    // get directions.
                    XYZ lhsDirection = lhsEnd - lhsBegin;
                    XYZ rhsDirction = rhsEnd - rhsBegin;

                    // get reference.
                    XYZ referenceDirection = m_refLine.Direction;
                    // Flipping the reference when its second endpoint sits on the shared point
                    // makes it point away from that point too, so all three vectors radiate from
                    // one origin.
                    if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsBegin, 0.001))
                    {
                        referenceDirection = -referenceDirection;
                    }

                    // get local angles.
                    double lhsAngle = lhsDirection.AngleOnPlaneTo(referenceDirection, normal);
                    // An angle that CompareValue judges equal to a full turn is folded to 0, so a
                    // direction almost matching the reference ranks with it rather than last.
                    if (0 == MathUtil.CompareValue(Math.Abs(lhsAngle), 2 * Math.PI))
                    {
                        lhsAngle = 0;
                    }
                    double rhsAngle = rhsDirction.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(rhsAngle), 2 * Math.PI))
                    {
                        rhsAngle = 0;
                    }

                    result = MathUtil.CompareValue(lhsAngle, rhsAngle);
                }
                else if (lhsBegin.IsAlmostEqualTo(rhsEnd, 0.001))
                {
                    // get directions.
                    XYZ lhsDirection = lhsEnd - lhsBegin;
                    // Here the right grid meets at its end, so its direction runs from its end
                    // back to its begin.
                    XYZ rhsDirction = rhsBegin - rhsEnd;

                    // get reference.
                    XYZ referenceDirection = m_refLine.Direction;
                    if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsBegin, 0.001))
                    {
                        referenceDirection = -referenceDirection;
                    }

                    // get local angles.
                    double lhsAngle = lhsDirection.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(lhsAngle), 2 * Math.PI))
                    {
                        lhsAngle = 0;
                    }
                    double rhsAngle = rhsDirction.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(rhsAngle), 2 * Math.PI))
                    {
                        rhsAngle = 0;
                    }

                    result = MathUtil.CompareValue(lhsAngle, rhsAngle);
                }
                else if (lhsEnd.IsAlmostEqualTo(rhsEnd, 0.001))
                {
                    // get directions.
                    XYZ lhsDirection = lhsBegin - lhsEnd;
                    XYZ rhsDirction = rhsBegin - rhsEnd;

                    // get reference.
                    XYZ referenceDirection = m_refLine.Direction;
                    if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsEnd, 0.001))
                    {
                        referenceDirection = -referenceDirection;
                    }

                    // get local angles.
                    double lhsAngle = lhsDirection.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(lhsAngle), 2 * Math.PI))
                    {
                        lhsAngle = 0;
                    }
                    double rhsAngle = rhsDirction.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(rhsAngle), 2 * Math.PI))
                    {
                        rhsAngle = 0;
                    }

                    result = MathUtil.CompareValue(lhsAngle, rhsAngle);

                }
                else if (lhsEnd.IsAlmostEqualTo(rhsBegin, 0.001))
                {
                    // get directions.
                    XYZ lhsDirection = lhsBegin - lhsEnd;
                    XYZ rhsDirction = rhsEnd - rhsBegin;

                    // get reference.
                    XYZ referenceDirection = m_refLine.Direction;
                    if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsEnd, 0.001))
                    {
                        referenceDirection = -referenceDirection;
                    }

                    // get local angles.
                    double lhsAngle = lhsDirection.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(lhsAngle), 2 * Math.PI))
                    {
                        lhsAngle = 0;
                    }
                    double rhsAngle = rhsDirction.AngleOnPlaneTo(referenceDirection, normal);
                    if (0 == MathUtil.CompareValue(Math.Abs(rhsAngle), 2 * Math.PI))
                    {
                        rhsAngle = 0;
                    }

                    result = MathUtil.CompareValue(lhsAngle, rhsAngle);
                }
            }
            // The result stays 0 when no endpoint pair matches within 0.001.
            return result;
        }

        #region field.

        /// <summary>
        /// Its direction is angle zero; its second endpoint decides whether that direction is
        /// flipped.
        /// </summary>
        private Line m_refLine = null;
        /// <summary>
        /// Applied to each grid line before endpoints are compared, unless it is identity.
        /// </summary>
        private Transform _mat;

        #endregion

    }
}
