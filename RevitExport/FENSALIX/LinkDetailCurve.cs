/*
 * Holds a chain of detail curves. It reports their combined bounding box, whether another curve
 * joins one of them end to end, and whether a point lies within the box in plan. IsInside builds
 * on GetRegion, which recomputes the box on each call, so the result always reflects the list's
 * current contents.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 连接的弧线数组
    /// </summary>
    class LinkDetailCurve : List<DetailCurve>
    {
        /// <summary>
        /// 得到数组的边界矩形框
        /// </summary>
        /// <returns>求得的矩形框</returns>
        public BoundingBoxXYZ GetRegion()
        {
            // The bounds start inverted so the first curve's box sets each one. For an empty list
            // the box stays inverted (Min at Double.MaxValue, Max at Double.MinValue), and
            // IsInside returns false for any point.
            double leftBound= Double.MaxValue,
                bottomBound= Double.MaxValue,
                lowBound= Double.MaxValue,
                rightBound= Double.MinValue,
                topBound=Double.MinValue, 
                highBound=Double.MinValue;
           
            foreach (DetailCurve curve in this)
            {
                // Each curve's model bounding box (no view given) widens the running bounds.
                if (leftBound > curve.get_BoundingBox(null).Min.X)
                {
                    leftBound = curve.get_BoundingBox(null).Min.X;
                }
                if (bottomBound > curve.get_BoundingBox(null).Min.Y)
                {
                    bottomBound = curve.get_BoundingBox(null).Min.Y;
                }
                if (lowBound > curve.get_BoundingBox(null).Min.Z)
                {
                    lowBound = curve.get_BoundingBox(null).Min.Z;
                }
                if (rightBound < curve.get_BoundingBox(null).Max.X)
                {
                    rightBound = curve.get_BoundingBox(null).Max.X;
                }
                if (topBound < curve.get_BoundingBox(null).Max.Y)
                {
                    topBound = curve.get_BoundingBox(null).Max.Y;
                }
                if (highBound < curve.get_BoundingBox(null).Max.Z)
                {
                    highBound = curve.get_BoundingBox(null).Max.Z;
                }
            }
            BoundingBoxXYZ region = new BoundingBoxXYZ();
            region.Min = new XYZ(leftBound, bottomBound, lowBound);
            region.Max = new XYZ(rightBound, topBound, highBound);
            return region;
        }

        /// <summary>
        /// 判断该弧段是否有连接的点
        /// </summary>
        /// <param name="cur">要判断的弧段</param>
        /// <returns>判断结果</returns>
        public bool IsCanLink(CurveElement cur)
        {
            bool result = false;
            foreach (DetailCurve curve in this)
            {
                // Only a curve whose id is exactly one more than a member's id is considered. A
                // curve with id 101 can join member 100, but one with id 102 never joins it,
                // whatever its geometry.
                if (cur.Id.IntegerValue == curve.Id.IntegerValue + 1)
                {
                    XYZ reStart = cur.GeometryCurve.GetEndPoint(0);
                    XYZ reEnd = cur.GeometryCurve.GetEndPoint(1);
                    XYZ curStart = curve.GeometryCurve.GetEndPoint(0);
                    XYZ curEnd = curve.GeometryCurve.GetEndPoint(1);
                    // Any end of cur that meets any end of the member within 0.0006 internal units
                    // (feet, about 0.18 mm) counts as joined, whichever direction either curve
                    // runs.
                    if (reStart.IsAlmostEqualTo(curStart, 0.0006) ||
                        reStart.IsAlmostEqualTo(curEnd, 0.0006) ||
                        reEnd.IsAlmostEqualTo(curStart, 0.0006) ||
                        reEnd.IsAlmostEqualTo(curEnd, 0.0006))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// 判断点是否在这个数组中
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsInside(XYZ xyz)
        {
            BoundingBoxXYZ box = GetRegion();
            // Only X and Y are checked, so height is ignored; points on the box edge count as
            // inside.
            if (xyz.X < box.Min.X || xyz.Y < box.Min.Y ||
                xyz.X > box.Max.X || xyz.Y > box.Max.Y)
            {
                return false;
            }
            return true;
        }

    }
}
