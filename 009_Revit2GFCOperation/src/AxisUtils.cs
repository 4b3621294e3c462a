/*
 * Turns a grid system held in a GfcAxis into lists of AxisDataItem records, with one path for
 * straight grids and one for polar grids. Both analysis methods sort the axis first, then walk its
 * grid groups in that order, cleaning each name with GetCorrectAxisName and deriving a
 * bubble-position code with SetAxisPos. The straight-grid path also computes the grid angle,
 * rotation, insertion point and a parallelogram extent, which it builds through GetAxisExtent and
 * stores on the axis. Spacings are given in millimetres and radial spacings in degrees, and the
 * current product name decides whether each item holds the gap to the previous or to the next
 * grid. Results are appended to the caller's lists, which are not cleared here.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    public class AxisUtils
    {
        public static string GetCorrectAxisName(string axisName)
        {
            axisName = axisName.Replace('I', '0');
            axisName = axisName.Replace('O', '1');
            axisName = axisName.Replace('Z', '2');
            axisName = axisName.Replace('i', '0');
            axisName = axisName.Replace('o', '1');
            axisName = axisName.Replace('z', '2');
            axisName = axisName.Replace(',', '\0');
            axisName = axisName.Replace('，', '\0');
            return axisName;
        }
        /// <summary>
        /// Returns a code built from the two bubble-end flags on the grid's type: 3 when both are
        /// set, 0 when neither is, otherwise 1 or 2. With only the Y-end flag set the result is 1,
        /// flipped to 2 when isCompareRefVal is true and refVal is at least the end point
        /// coordinate; with only the X-end flag set the mapping is reversed. For example, only the
        /// X-end flag, type 1, refVal 5000 and end point X at 3000 mm gives 1.
        /// </summary>
        public static int SetAxisPos(Grid grid, double refVal, int type, bool isCompareRefVal)
        {
            int ret = 0;
            GridType gt = MultiVersionFunctions.GetGridType(grid);
            bool bl = gt.get_Parameter(BuiltInParameter.GRID_Y_BUBBLE_END).AsInteger() == 1;
            bool br = gt.get_Parameter(BuiltInParameter.GRID_X_BUBBLE_END).AsInteger() == 1;
            bool bRef = false;
            if (isCompareRefVal)
            {
                // Only a straight grid and its end point 1 take part in the comparison, in
                // millimetres, so refVal must be in millimetres too; for an arc grid, or a type
                // other than 1 or 2, bRef stays false and the plain mapping applies.
                Line ln = grid.Curve as Line;
                if ((null != ln))
                {
                    Autodesk.Revit.DB.XYZ pt = ln.GetEndPoint(1);
                    if(1==type) //左端点
                    {
                        bRef = refVal >= UnitConverter.CovertFromAPI(pt.X, "Millimeters");
                    }
                    else if(2==type) //下端点
                    {
                        bRef = refVal >= UnitConverter.CovertFromAPI(pt.Y, "Millimeters");
                    }
                }
            }
            if (bl && br)
            {
                ret = 3;
            }
            else if (bl)
            {
                if(isCompareRefVal && bRef)
                    ret = 2;
                else
                    ret = 1;
            }
            else if (br)
            {
                if (isCompareRefVal && bRef)
                    ret = 1;
                else
                    ret = 2;
            }
            return ret;
        }
        /// <summary>
        /// Finds two opposite corners of the sorted grid system: ptDown is where the last type-1
        /// grid meets the first type-0 grid, and ptUp is where the last type-0 grid meets the first
        /// type-1 grid. Both groups need at least one grid or the [0] lookups throw. A corner whose
        /// lines do not intersect leaves that ref argument as passed in. The points stay in Revit
        /// internal feet.
        /// </summary>
        public static void GetAxisExtent(GfcAxis axis, ref Autodesk.Revit.DB.XYZ ptDown, ref Autodesk.Revit.DB.XYZ ptUp)
        {
            axis.SortAxisLines();
            List<Grid> lstHor = axis.GetAxisByType(0);
            List<Grid> lstVer = axis.GetAxisByType(1);

            Grid gridHorb = lstHor[0];
            Grid gridVerb = lstVer[0];
            Line lineHorb = gridHorb.Curve as Line;
            Line lineVerb = gridVerb.Curve as Line;

            Grid gridHore = lstHor.Last();
            Grid gridVere = lstVer.Last();
            Line lineHore = gridHore.Curve as Line;
            Line lineVere = gridVere.Curve as Line;

            IntersectionResultArray reSultArray = new IntersectionResultArray();
            lineVere.Intersect(lineHorb, out reSultArray);
            if (!reSultArray.IsEmpty)
            {
                IntersectionResult res = reSultArray[0];
                ptDown = res.XYZPoint;
            }
            lineHore.Intersect(lineVerb, out reSultArray);
            if (!reSultArray.IsEmpty)
            {
                IntersectionResult res = reSultArray[0];
                ptUp = res.XYZPoint;
            }
        }
        /// <summary>
        /// The first type-0 grid (line1) and the first type-1 grid (line2) act as reference lines:
        /// their angle, rotation and crossing define the grid system, and each spacing is measured
        /// along the reference line of the other group.
        /// </summary>
        public static void AnalysisLineAxisData(GfcAxis axis, ref List<AxisDataItem> verDatas, ref List<AxisDataItem> horDatas,
                      ref double offsetAngle, ref double axisAngle, ref Autodesk.Revit.DB.UV insertPt)
        {
            axis.SortAxisLines();
            List<Grid> gridHor = axis.GetAxisByType(0);
            List<Grid> gridVer = axis.GetAxisByType(1);
            Grid grid1 = gridHor[0];
            Grid grid2 = gridVer[0];
            Line line1 = grid1.Curve as Line;
            Line line2 = grid2.Curve as Line;
            axisAngle = MathUtil.GetTwoLineAngle(line1, line2);
            if (axisAngle < 0) axisAngle += Math.PI;// 当axisAngle 小于0是 就是小于180度 所以+180度
            if (axisAngle > Math.PI) axisAngle -= Math.PI;/// 当axisAngle 大于180度时--180度
            // For example, an angle of -π/2 is folded to π/2 above and becomes 90 here.
            axisAngle = axisAngle * 180 / Math.PI;
            offsetAngle = MathUtil.GetLineRotationAngle(line1);
            // 当角度是180度, 水平轴线是东－西方向的， 所以转度是0度
            if (Math.Abs(Math.Abs(offsetAngle)-Math.PI)<0.00002 || Math.Abs(offsetAngle) < 0.00002)
            {
                // Any rotation within 0.00002 radians of 0, π or -π snaps to 0, so a horizontal
                // line drawn in either direction gives the same result.
                offsetAngle = 0;
            }
            IntersectionResultArray reSultArray = new IntersectionResultArray();
            line1.Intersect(line2, out reSultArray);

            Point2d insertPtTmp;
            Vector2d v1Tmp, v2Tmp;
            // If the reference lines do not cross, insertPt keeps the caller's value and is still
            // used below.
            if (!reSultArray.IsEmpty)
            {
                IntersectionResult res = reSultArray[0];
                // Multiplying by 304.8 converts Revit internal feet to millimetres, matching the
                // UnitConverter values that SetAxisPos compares insertPt.U and insertPt.V against.
                insertPt = new UV(res.XYZPoint.X * 304.8, res.XYZPoint.Y * 304.8);
            }
            insertPtTmp = new Point2d(insertPt.U, insertPt.V);
            v1Tmp = new Vector2d(0, 0);
            v2Tmp = new Vector2d(0, 0);
            Autodesk.Revit.DB.XYZ ptUp = null;
            Autodesk.Revit.DB.XYZ ptDn = null;
            GetAxisExtent(axis, ref ptDn, ref ptUp);
            // The extent vectors run from the insertion point to the two corners, in millimetres;
            // if either corner is missing, both vectors stay zero and the stored extent is
            // degenerate.
            if (ptDn != null && ptUp != null)
            {
                v1Tmp = new Point2d(UnitConverter.CovertFromAPI(ptDn.X, "Millimeters"), UnitConverter.CovertFromAPI(ptDn.Y, "Millimeters")) - insertPtTmp;
                v2Tmp = new Point2d(UnitConverter.CovertFromAPI(ptUp.X, "Millimeters"), UnitConverter.CovertFromAPI(ptUp.Y, "Millimeters")) - insertPtTmp;
            }
            BoundBlock2d extentTmp = new BoundBlock2d(insertPtTmp, v1Tmp, v2Tmp);
            axis.ParallelogramExtent = extentTmp;

            for (int index = 0; index < gridHor.Count; index++)
            {
                AxisDataItem item;
                item = new AxisDataItem();
                Grid grid = gridHor[index];
                item.axisName = GetCorrectAxisName(grid.Name);

                Line line = grid.Curve as Line;
                // For DORLETOR each item holds the gap to the previous grid, with 0 for the first.
                // Otherwise it holds the gap to the next grid, with int.MinValue marking the last.
                // Gaps are measured along the first grid of the other group. For example,
                // crossings at 0 and 6000 mm give 6000 on the second item (DORLETOR) or on the first
                // item (otherwise).
                if (RevitModel.Current().ProductName.CompareTo("DORLETOR") == 0)
                {
                    if (index == 0)
                    {
                        item.distance = 0;
                    }
                    else
                    {
                        Line lineP = gridHor[index - 1].Curve as Line;
                        IntersectionResultArray results = new IntersectionResultArray();
                        // The gap is the distance between the points where this grid and its
                        // neighbour cross line2; results[0] is read directly, so each grid in the
                        // group must cross line2.
                        line2.Intersect(line, out results);
                        Autodesk.Revit.DB.XYZ ptCur = results[0].XYZPoint;
                        line2.Intersect(lineP, out results);
                        double dis = results[0].XYZPoint.DistanceTo(ptCur);
                        item.distance = UnitConverter.CovertFromAPI(dis, "Millimeters");
                    }
                }
                else
                {
                    if (index == gridHor.Count - 1)
                    {
                        item.distance = int.MinValue;
                    }
                    else
                    {
                        Line lineP = gridHor[index + 1].Curve as Line;
                        IntersectionResultArray results = new IntersectionResultArray();
                        line2.Intersect(line, out results);
                        Autodesk.Revit.DB.XYZ ptCur = results[0].XYZPoint;
                        line2.Intersect(lineP, out results);
                        double dis = results[0].XYZPoint.DistanceTo(ptCur);
                        item.distance = UnitConverter.CovertFromAPI(dis, "Millimeters");
                    }
                }
                // Horizontal grids are compared against the insertion point's X with type 1; the
                // vertical loop below uses its Y with type 2.
                int nPos = SetAxisPos(grid, insertPt.U, 1, true);
                item.axisNoPos = nPos;
                horDatas.Add(item);
            }
            for (int index = 0; index < gridVer.Count; index++)
            {
                AxisDataItem item;
                item = new AxisDataItem();
                Grid grid = gridVer[index];
                Line line = grid.Curve as Line;

                if (RevitModel.Current().ProductName.CompareTo("DORLETOR") == 0)
                {
                    if (index == 0)
                    {
                        item.distance = 0;
                    }
                    else
                    {
                        Line lineP = gridVer[index - 1].Curve as Line;
                        IntersectionResultArray results = new IntersectionResultArray();
                        // Vertical grids are measured along line1, the first horizontal grid, as
                        // the horizontal loop uses line2.
                        line1.Intersect(line, out results);
                        Autodesk.Revit.DB.XYZ ptCur = results[0].XYZPoint;
                        line1.Intersect(lineP, out results);
                        double dis = results[0].XYZPoint.DistanceTo(ptCur);
                        item.distance = UnitConverter.CovertFromAPI(dis, "Millimeters");
                    }
                }
                else
                {
                    if (index == gridVer.Count - 1)
                    {
                        item.distance = int.MinValue;
                    }
                    else
                    {
                        Line lineP = gridVer[index + 1].Curve as Line;
                        IntersectionResultArray results = new IntersectionResultArray();
                        line1.Intersect(line, out results);
                        Autodesk.Revit.DB.XYZ ptCur = results[0].XYZPoint;
                        line1.Intersect(lineP, out results);
                        double dis = results[0].XYZPoint.DistanceTo(ptCur);
                        item.distance = UnitConverter.CovertFromAPI(dis, "Millimeters");
                    }
                }
                item.axisName = GetCorrectAxisName(grid.Name);
                int nPos = SetAxisPos(grid, insertPt.V, 2, true);
                item.axisNoPos = nPos;
                verDatas.Add(item);
            }
        }

        /// <summary>
        /// Reads a polar grid whose parallel group holds concentric arcs and whose intersection
        /// group holds radial lines through the arcs' centre. The first arc's centre, converted
        /// from feet to millimetres, becomes insertPt. Arc rows go to horDatas after a nameless
        /// leading item, and radial lines go to verDatas with their angular spacing.
        /// </summary>
        public static void AnalysisPolarAxisData(GfcAxis axis, ref List<AxisDataItem> verDatas, ref List<AxisDataItem> horDatas,
                              ref double startAngle, ref Autodesk.Revit.DB.UV insertPt)
        {
            axis.SortAxisLines();

            // The first parallel grid must be an arc, or arcBegin is null and reading its Center
            // throws.
            Grid grid = axis.GetAt(0, GridArrayType.eParalle);

            Line lineCombin = null;
            Arc arcBegin = grid.Curve as Arc;

            insertPt = new UV(arcBegin.Center.X * 304.8, arcBegin.Center.Y * 304.8);

            Autodesk.Revit.DB.XYZ ptCenter = arcBegin.Center;
            // dirStart is +X and dirPower is -Z; AngleOnPlaneTo measured about dirPower runs
            // clockwise when viewed from above.
            Autodesk.Revit.DB.XYZ dirStart = new Autodesk.Revit.DB.XYZ(1, 0, 0);
            Autodesk.Revit.DB.XYZ dirPower = new Autodesk.Revit.DB.XYZ(0, 0, -1);

            // The leading item has no name and takes the same first-or-last marker the straight
            // grids use: 0 under DORLETOR and int.MinValue otherwise.
            AxisDataItem axisDataFirst;
            axisDataFirst = new AxisDataItem();
            axisDataFirst.axisName = "";
            if (RevitModel.Current().ProductName.CompareTo("DORLETOR") == 0)
            {
                axisDataFirst.distance = 0;
            }
            else
            {
                axisDataFirst.distance = int.MinValue;
            }
            horDatas.Add(axisDataFirst);

            for (int i = 0; i < axis.Size(GridArrayType.eParalle); i++)
            {
                grid = axis.GetAt(i, GridArrayType.eParalle);
                arcBegin = grid.Curve as Arc;

                // With isCompareRefVal false, the code depends only on the bubble flags: 1 for the
                // Y-end flag alone, 2 for the X-end flag alone, 3 for both, 0 for neither.
                int nPos = SetAxisPos(grid, 0, 0, false);

                AxisDataItem axisData;
                axisData = new AxisDataItem();
                axisData.distance = int.MinValue;
                axisData.axisName = GetCorrectAxisName(grid.Name);
                axisData.axisNoPos = nPos;

                if (i == 0)
                {
                    axisData.distance = UnitConverter.CovertFromAPI(arcBegin.Radius, "Millimeters");
                }
                else
                {
                    // The previous arc's radius is subtracted from this arc's radius. The first arc
                    // stores its full radius and later arcs store their increment. For example,
                    // radii 3000 and 5000 give 3000, then 2000.
                    Arc arcPrev = axis.GetAt(i - 1, GridArrayType.eParalle).Curve as Arc;
                    axisData.distance = UnitConverter.CovertFromAPI(arcBegin.Radius, "Millimeters") - UnitConverter.CovertFromAPI(arcPrev.Radius, "Millimeters");
                }
                horDatas.Add(axisData);
            }

            int nSize = axis.Size(GridArrayType.eIntersection);
            for (int index = 0; index < nSize; index++)
            {
                grid = axis.GetAt(index, GridArrayType.eIntersection);
                lineCombin = grid.Curve as Line;

                int nPos = SetAxisPos(grid, 0, 0, false);

                AxisDataItem item;
                item = new AxisDataItem();
                item.axisNoPos = nPos;

                Autodesk.Revit.DB.XYZ dirAxis = null;
                // dirAxis points outward from the centre: if end point 0 lies within 0.001 feet of
                // the centre the line runs from end 0 to end 1; otherwise it is taken to run the
                // other way, which assumes end point 1 is at the centre.
                if (ptCenter.IsAlmostEqualTo(lineCombin.GetEndPoint(0), 0.001))
                {
                    dirAxis = lineCombin.GetEndPoint(1) - lineCombin.GetEndPoint(0);
                }
                else
                {
                    dirAxis = lineCombin.GetEndPoint(0) - lineCombin.GetEndPoint(1);
                }
                // For DORLETOR the angle is to the previous line, measured about +Z, with 0 for the
                // first. Otherwise it is the angle from the next line, measured about -Z, with
                // int.MinValue for the last. In both cases startAngle is set only at index 0, and
                // only when that index also fills an angle, so a single radial line in the non-DORLETOR
                // path leaves startAngle unchanged.
                if (RevitModel.Current().ProductName.CompareTo("DORLETOR") == 0)
                {
                    if (index == 0)
                    {
                        item.distance = 0;
                        if (index == 0)
                        {
                            // startAngle is the angle from the first radial line to +X, measured
                            // about -Z, and it stays in radians while item spacings are converted
                            // to degrees.
                            double startAngleTmp = dirAxis.AngleOnPlaneTo(dirStart, dirPower);
                            startAngle = startAngleTmp;
                        }
                    }
                    else
                    {
                        Line lineP = axis.GetAt(index - 1, GridArrayType.eIntersection).Curve as Line;
                        Autodesk.Revit.DB.XYZ dirPre = null;
                        if (ptCenter.IsAlmostEqualTo(lineP.GetEndPoint(0), 0.001))
                        {
                            dirPre = lineP.GetEndPoint(1) - lineP.GetEndPoint(0);
                        }
                        else
                        {
                            dirPre = lineP.GetEndPoint(0) - lineP.GetEndPoint(1);
                        }
                        // Measured from the previous line to this one about +Z, so
                        // counterclockwise from above; for example, previous along +X and this
                        // along +Y gives π/2, stored as 90.
                        double angleVal = dirPre.AngleOnPlaneTo(dirAxis, -dirPower);
                        item.distance = angleVal * 180 / Math.PI;                        
                    }
                }
                else
                {
                    if (index == nSize - 1)
                    {                       
                        item.distance = int.MinValue;
                    }
                    else
                    {
                        Line lineP = axis.GetAt(index + 1, GridArrayType.eIntersection).Curve as Line;

                        Autodesk.Revit.DB.XYZ dirNext = null;
                        if (ptCenter.IsAlmostEqualTo(lineP.GetEndPoint(0), 0.001))
                        {
                            dirNext = lineP.GetEndPoint(1) - lineP.GetEndPoint(0);
                        }
                        else
                        {
                            dirNext = lineP.GetEndPoint(0) - lineP.GetEndPoint(1);
                        }
                        // Measured from the next line to this one about -Z; for example, next
                        // along +Y and this along +X gives π/2, stored as 90.
                        double angleVal = dirNext.AngleOnPlaneTo(dirAxis, dirPower);
                        item.distance = angleVal * 180 / Math.PI;

                        if (index == 0)
                        {
                            double startAngleTmp = dirAxis.AngleOnPlaneTo(dirStart, dirPower);
                            startAngle = startAngleTmp;
                        }
                    }
                }
                item.axisName = GetCorrectAxisName(grid.Name);
                verDatas.Add(item);
            }
        }
    }
}
