/*
 * Turns the Revit grids held in a GfcAxis into per-grid data items for either a straight-line grid
 * or a polar grid. AnalysisLineAxisData and AnalysisPolarAxisData each sort the axis first and
 * apply the transform to every grid curve before measuring. Each then fills the caller's lists
 * with a cleaned name, a spacing value and a bubble-position code for each grid. The line variant
 * also derives the grid angle, the rotation and the insertion point, and uses GetAxisExtent to
 * store a parallelogram extent on the axis. The polar variant takes its insertion point from the
 * centre of the first arc.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.AutoCAD.Geometry;

using RevitGeometryUtil;
using Revit2GFCModel;
using GLDRevitAPI;
using Revit2GFCCore;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Static helpers with no state of their own; the only state they write is Mat and
    /// ParallelogramExtent on the GfcAxis that is passed in.
    /// </summary>
    public class AxisUtils
    {
        /// <summary>
        /// Maps the letters I, O and Z, in either case, to the digits 0, 1 and 2, so "Z1" becomes
        /// "21" and "oi" becomes "10". ASCII and full-width commas are replaced by '\0' characters
        /// rather than removed, so the string keeps its length.
        /// </summary>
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
        /// 设置轴线的位置。
        /// </summary>
        /// <param name="type">类型 1：水平轴线  2：垂直轴线</param>
        /// <param name="isCompareRefVal">是否做比较，true水平轴线为0点垂直轴线为最大值</param>
        public static int SetAxisPos(Grid grid, double refVal, int type, bool isCompareRefVal, Transform mat)
        {
            // Returns 0 when the grid type shows no bubble and 3 when it shows both. Otherwise it
            // returns 1 or 2 depending on which end flag is set. The refVal comparison can only
            // swap 1 and 2; it never changes 0 or 3.
            int axisNoPos = 0;
            GridType gridType = MultiVersionFunctions.GetGridType(grid);
            // Both flags come from the grid's type, not from the grid instance, so every grid of
            // one type gets the same base code.
            bool bLeftShow = gridType.get_Parameter(BuiltInParameter.GRID_BUBBLE_ALWAYS_SHOW_2D).AsInteger() == 1;
            bool bRightShow = gridType.get_Parameter(BuiltInParameter.GRID_BUBBLE_ALWAYS_SHOW_1D).AsInteger() == 1;
            bool isToRightTrue = false;

            // When type is neither 1 nor 2, or the curve is not a Line, isToRightTrue stays false
            // and the unswapped code is used.
            if(isCompareRefVal)
            {
                Grid teGrid = grid;
                Line teLine = teGrid.Curve as Line;
                if (!mat.IsIdentity)
                {
                    // The end point is compared after the same transform that the callers apply to
                    // their measurements.
                    teLine = teLine.CreateTransformed(mat) as Line;
                }
                if (null != teLine)
                {
                    XYZ ptEnd = teLine.GetEndPoint(1);
                    if (1 == type)
                    {
                        // For example, with refVal 5000 and an end point whose X converts to 3000
                        // mm, isToRightTrue is true, so a left-only bubble gives 2 instead of 1.
                        isToRightTrue = (refVal >= UnitConverter.CovertFromAPI(ptEnd.X, DisplayUnitType.DUT_MILLIMETERS));
                    }
                    else if (2 == type)
                    {
                        isToRightTrue = (refVal >= UnitConverter.CovertFromAPI(ptEnd.Y, DisplayUnitType.DUT_MILLIMETERS));
                    }
                }
            }

            if (bLeftShow && bRightShow)
            {
                axisNoPos = 3;
            }
            else if (bLeftShow)
            {
                // A left-only bubble normally gives 1, and gives 2 when the reference value lies
                // at or past the grid's end point.
                if (isCompareRefVal && isToRightTrue)
                {
                    axisNoPos = 2;
                }
                else
                {
                    axisNoPos = 1;
                }
            }
            else if (bRightShow)
            {
                // A right-only bubble is the mirror case: it normally gives 2, and gives 1 when
                // the reference value is at or past the end point.
                if (isCompareRefVal && isToRightTrue)
                {
                    axisNoPos = 1;
                }
                else
                {
                    axisNoPos = 2;
                }
            }

            return axisNoPos;
        }

        /// <summary>
        /// Finds two opposite corners of the grid: ptDown where the last horizontal grid meets the
        /// first vertical grid, and ptUp where the last vertical grid meets the first horizontal
        /// grid.
        /// </summary>
        public static void GetAxisExtent(GfcAxis axis, ref XYZ ptDown, ref XYZ ptUp, Transform mat)
        {
            // Sorting has to come first, because the corners depend on which grids end up first
            // and last in each list.
            axis.SortAxisLines();

            List<Grid> listVertical = axis.GetAxisByType(GridDirectType.eVERTICAL);
            List<Grid> listHorizontal = axis.GetAxisByType(GridDirectType.eHORIZONTAL);
            // Both direction lists must contain at least one grid, or the [0] indexing fails.
            Grid gridVertical = listVertical[0];
            Grid gridHorizontal = listHorizontal[0];
            Line lineVertical = gridVertical.Curve as Line;
            Line lineHorizontal = gridHorizontal.Curve as Line;
            if (!mat.IsIdentity)
            {
                lineVertical = lineVertical.CreateTransformed(mat) as Line;
                lineHorizontal = lineHorizontal.CreateTransformed(mat) as Line;
            }

            Grid gridVerticalLast = listVertical.Last();
            Grid gridHorizontalLast = listHorizontal.Last();
            Line lineVerticalLast = gridVerticalLast.Curve as Line;
            Line lineHorizontalLast = gridHorizontalLast.Curve as Line;
            if (!mat.IsIdentity)
            {
                lineVerticalLast = lineVerticalLast.CreateTransformed(mat) as Line;
                lineHorizontalLast = lineHorizontalLast.CreateTransformed(mat) as Line;
            }

            IntersectionResultArray resultArray = new IntersectionResultArray();
            // If the two segments do not meet, ptDown keeps the value the caller passed in;
            // AnalysisLineAxisData passes null and treats null as no extent.
            lineHorizontalLast.Intersect(lineVertical, out resultArray); //最下面的线和最左边的线相交
            if (!resultArray.IsEmpty)
            {
                IntersectionResult item = resultArray[0];
                ptDown = item.XYZPoint;
            }

            // As with ptDown, ptUp is left unchanged when there is no intersection.
            lineVerticalLast.Intersect(lineHorizontal, out resultArray); //最右面的线和最上边的线相交
            if (!resultArray.IsEmpty)
            {
                IntersectionResult item = resultArray[0];
                ptUp = item.XYZPoint;
            }
        }

        /// <summary>
        /// 分析轴线信息
        /// </summary>
        public static void AnalysisLineAxisData(GfcAxis axis, ref List<AxisDataItem> verDatas, ref List<AxisDataItem> horDatas,
            ref double offsetAngle, ref double axisAngle, ref UV insertPt, Transform mat)
        {
            // A null transform is replaced with the identity, so every later IsIdentity check can
            // skip CreateTransformed.
            if (null == mat)
            {
                mat = Transform.Identity;
            }
            // The transform is stored on the axis before sorting, so the axis has it while it
            // orders its grids.
            axis.Mat = mat;

            axis.SortAxisLines();

            // Every measurement below uses the first grid of each direction as its reference line.
            List<Grid> listVertical = axis.GetAxisByType(GridDirectType.eVERTICAL);
            List<Grid> listHorizontal = axis.GetAxisByType(GridDirectType.eHORIZONTAL);
            Grid gridVertical = listVertical[0];
            Grid gridHorizontal = listHorizontal[0];
            Line lineVertical = gridVertical.Curve as Line;
            Line lineHorizontal = gridHorizontal.Curve as Line;
            if (!mat.IsIdentity)
            {
                lineVertical = lineVertical.CreateTransformed(mat) as Line;
                lineHorizontal = lineHorizontal.CreateTransformed(mat) as Line;
            }

            axisAngle = MathUtil.GetTwoLineAngle(lineVertical, lineHorizontal); // 计算两轴线夹角
            // Folds the angle into the range 0 to π before converting it to degrees; for example,
            // -π/2 becomes π/2 and then 90.
            if (axisAngle < 0.0) { axisAngle += Math.PI; }
            if (axisAngle > Math.PI) { axisAngle -= Math.PI; }
            axisAngle = axisAngle * 180.0 / Math.PI;

            offsetAngle = MathUtil.GetLineRotationAngle(lineVertical);  // 计算轴网偏角
            // Rotations within 2e-05 rad of 0 or ±π are treated as no rotation, so grid lines that
            // point backwards do not give a 180° offset.
            if (Math.Abs(Math.Abs(offsetAngle) - Math.PI) < 2e-05 || Math.Abs(offsetAngle) < 2e-05) { offsetAngle = 0.0; }

            // 计算X,Y轴线交点
            IntersectionResultArray resultArray = new IntersectionResultArray();
            // The first vertical and first horizontal grid cross at the insertion point, which is
            // scaled by MathUtil.LinearScale; if they do not cross, insertPt keeps the caller's
            // value.
            lineVertical.Intersect(lineHorizontal, out resultArray);
            IntersectionResult item;
            if (!resultArray.IsEmpty)
            {
                item = resultArray[0];
                insertPt = new UV(item.XYZPoint.X * MathUtil.LinearScale, item.XYZPoint.Y * MathUtil.LinearScale);
            }

            //得到插入点在AutoCAD坐标系下的坐标
            Point2d pt2d = new Point2d(insertPt.U, insertPt.V);
            Vector2d vec2dV = new Vector2d(0, 0);
            Vector2d vec2dH = new Vector2d(0, 0);
            XYZ ptDown = null;
            XYZ ptUp = null;
            //得到轴线平行四边形的两个边长
            GetAxisExtent(axis, ref ptDown, ref ptUp, mat);
            // When either corner is missing, both edge vectors stay zero, so the stored extent
            // collapses to the insertion point.
            if (null != ptDown && null != ptUp) //ptDown和ptUp有一个为null都不计算轴线平行四边形
            {
                Point2d pt2dDown = new Point2d(UnitConverter.CovertFromAPI(ptDown.X, DisplayUnitType.DUT_MILLIMETERS), 
                    UnitConverter.CovertFromAPI(ptDown.Y, DisplayUnitType.DUT_MILLIMETERS));
                // The corner is converted with CovertFromAPI to millimetres, while pt2d was scaled
                // with MathUtil.LinearScale.
                vec2dV = pt2dDown - pt2d;
                //Parallelogram2d 第二个点 相对于 第一个点的横向偏移量（轴网ParallelogramExtent Width）
                Point2d pt2dUp = new Point2d(UnitConverter.CovertFromAPI(ptUp.X, DisplayUnitType.DUT_MILLIMETERS), 
                    UnitConverter.CovertFromAPI(ptUp.Y, DisplayUnitType.DUT_MILLIMETERS));
                vec2dH = pt2dUp - pt2d;
                //Parallelogram2d 第三个点 相对于 第一个点的横向偏移量（轴网ParallelogramExtent Height）
            }

            BoundBlock2d parallelogram = new BoundBlock2d(pt2d, vec2dV, vec2dH);
            axis.ParallelogramExtent = parallelogram;

            // Items for the vertical grids are added to horDatas and measured along the first
            // horizontal grid; below, items for the horizontal grids go to verDatas.
            for (int i = 0; i < listVertical.Count; ++i) 
            {
                AxisDataItem item1 = new AxisDataItem();

                Grid grid = listVertical[i];
                item1.axisName = GetCorrectAxisName(grid.Name);
                Line line = grid.Curve as Line;
                if (!mat.IsIdentity)
                {
                    line = line.CreateTransformed(mat) as Line;
                }

                // In DORLETOR mode each distance is measured from the previous grid and the first grid
                // gets 0. In other modes each distance is measured to the next grid and the last
                // grid gets int.MinValue. Distances are measured along the first grid of the other
                // direction.
                if (RevitModel.Current().ProductType.CompareTo("DORLETOR") == 0)  //复构GCL
                {
                    // For grids at x = 0, 3000 and 6000 mm this mode gives 0, 3000, 3000, while
                    // the other mode gives 3000, 3000, int.MinValue. DistanceTo is never negative,
                    // so the direction of the step is not kept.
                    if (0 == i)
                    {
                        item1.distance = 0;
                    }
                    else
                    {
                        Grid preGrid = listVertical[i - 1];
                        Line previousLine = preGrid.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            previousLine = previousLine.CreateTransformed(mat) as Line;
                        }

                        IntersectionResultArray results = new IntersectionResultArray();
                        lineHorizontal.Intersect(line, out results);
                        // Only the first intersection point is used for each pair of lines.
                        XYZ pt = results[0].XYZPoint;
                        
                        IntersectionResultArray preresults = new IntersectionResultArray();
                        lineHorizontal.Intersect(previousLine, out preresults);
                        XYZ preresultspt = preresults[0].XYZPoint;

                        double dis = preresultspt.DistanceTo(pt);
                        item1.distance = UnitConverter.CovertFromAPI(dis, DisplayUnitType.DUT_MILLIMETERS);
                    }
                }
                else
                {
                    if (i == listVertical.Count - 1)
                    {
                        item1.distance = int.MinValue;
                    }
                    else
                    {
                        Grid nextGrid = listVertical[i + 1];
                        Line nextLine = nextGrid.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            nextLine = nextLine.CreateTransformed(mat) as Line;
                        }

                        IntersectionResultArray results = new IntersectionResultArray();
                        lineHorizontal.Intersect(line, out results);
                        XYZ pt = results[0].XYZPoint;

                        results = new IntersectionResultArray();
                        lineHorizontal.Intersect(nextLine, out results);
                        XYZ nextPt = results[0].XYZPoint;

                        double dis = nextPt.DistanceTo(pt);
                        item1.distance = UnitConverter.CovertFromAPI(dis, DisplayUnitType.DUT_MILLIMETERS);
                    }
                }

                // Vertical grids are compared on X (type 1) against the insertion point's U.
                int axisNoPos = SetAxisPos(grid, insertPt.U, 1, true, mat);
                item1.axisNoPos = axisNoPos;

                horDatas.Add(item1);
            }

            for (int i = 0; i < listHorizontal.Count; ++i)
            {
                AxisDataItem item2 = new AxisDataItem();

                Grid grid = listHorizontal[i];

                Line line = grid.Curve as Line;
                if (!mat.IsIdentity)
                {
                    line = line.CreateTransformed(mat) as Line;
                }

                if (RevitModel.Current().ProductType.CompareTo("DORLETOR") == 0)  //复构GCL
                {
                    if (0 == i)
                    {
                        item2.distance = 0;
                    }
                    else
                    {
                        Grid preGrid = listHorizontal[i - 1];
                        Line previousLine = preGrid.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            previousLine = previousLine.CreateTransformed(mat) as Line;
                        }

                        IntersectionResultArray results = new IntersectionResultArray();
                        lineVertical.Intersect(line, out results);
                        XYZ pt = results[0].XYZPoint;

                        IntersectionResultArray preresults = new IntersectionResultArray();
                        lineVertical.Intersect(previousLine, out preresults);
                        XYZ preresultspt = preresults[0].XYZPoint;

                        double dis = preresultspt.DistanceTo(pt);
                        item2.distance = UnitConverter.CovertFromAPI(dis, DisplayUnitType.DUT_MILLIMETERS);
                    }
                }
                else
                {
                    if (i == listHorizontal.Count - 1)
                    {
                        item2.distance = int.MinValue;
                    }
                    else
                    {
                        Grid nextGrid = listHorizontal[i + 1];
                        Line nextLine = nextGrid.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            nextLine = nextLine.CreateTransformed(mat) as Line;
                        }

                        IntersectionResultArray results = new IntersectionResultArray();
                        lineVertical.Intersect(line, out results);
                        XYZ pt = results[0].XYZPoint;

                        results = new IntersectionResultArray();
                        lineVertical.Intersect(nextLine, out results);
                        XYZ nextPt = results[0].XYZPoint;

                        double dis = nextPt.DistanceTo(pt);
                        item2.distance = UnitConverter.CovertFromAPI(dis, DisplayUnitType.DUT_MILLIMETERS);
                    }
                }

                // Horizontal grids are compared on Y (type 2) against the insertion point's V.
                int axisNoPos = SetAxisPos(grid, insertPt.V, 2, true, mat);
                item2.axisNoPos = axisNoPos;

                item2.axisName = GetCorrectAxisName(grid.Name);

                verDatas.Add(item2);
            }
        }

        /// <summary>
        /// Builds data for a polar grid: the arcs (the eParalle list) give radial spacings, and the
        /// radial lines (the eIntersection list) give angular spacings in degrees. startAngle is
        /// returned in radians.
        /// </summary>
        public static void AnalysisPolarAxisData(GfcAxis axis, ref List<AxisDataItem> verDatas, ref List<AxisDataItem> horDatas,
            ref double startAngle, ref UV insertPt, Transform mat)
        {
            // Unlike the line variant, mat is not replaced here when null; it is used as passed.
            axis.Mat = mat;

            axis.SortAxisLines();

            #region 得到轴线提取辅助数据

            // The first arc's centre is both the insertion point and the centre used to orient
            // every radial line.
            Grid gridCircle = axis.GetAt(0, GridArrayType.eParalle);
            Line lineIntersection = null;
            Arc arcCircle = gridCircle.Curve as Arc;
            if (!mat.IsIdentity)
            {
                arcCircle = arcCircle.CreateTransformed(mat) as Arc;
            }
            insertPt = new UV(arcCircle.Center.X * MathUtil.LinearScale, arcCircle.Center.Y * MathUtil.LinearScale);

            XYZ ptCenter = arcCircle.Center;
            XYZ xDir = new XYZ(1.0, 0.0, 0.0);
            // zDir points down, so angles measured about zDir run clockwise when viewed from
            // above, and angles about -zDir run counterclockwise.
            XYZ zDir = new XYZ(0.0, 0.0, -1.0);

            #endregion

            AxisDataItem emptyAxisItem;
            emptyAxisItem = new AxisDataItem();
            emptyAxisItem.axisName = "";
            // A blank leading entry is added to horDatas. Because of it, horDatas[i] is the item
            // that belongs to arc i-1.
            if (RevitModel.Current().ProductType.CompareTo("DORLETOR") == 0)  //复构GCL
            {
                // The blank entry takes the first-item value of the current mode: 0 for DORLETOR,
                // int.MinValue otherwise.
                emptyAxisItem.distance = 0;
            }
            else
            {
                emptyAxisItem.distance = int.MinValue;
            }
            horDatas.Add(emptyAxisItem);

            int paraSize = axis.Size(GridArrayType.eParalle);
            for (int i = 0; i < paraSize; ++i) //水平轴线
            {
                gridCircle = axis.GetAt(i, GridArrayType.eParalle);
                arcCircle = gridCircle.Curve as Arc;
                if (!mat.IsIdentity)
                {
                    arcCircle = arcCircle.CreateTransformed(mat) as Arc;
                }

                // With type 0 and no comparison, the bubble code depends only on the grid type's
                // two flags.
                int axisNoPos = SetAxisPos(gridCircle, 0, 0, false, mat);

                AxisDataItem item;
                item = new AxisDataItem();
                item.distance = int.MinValue;
                item.axisName = GetCorrectAxisName(gridCircle.Name);
                item.axisNoPos = axisNoPos;
                // Arc spacings are the same in every mode: the first is its radius and each later
                // one is the radius increment. For example, radii of 3000, 5000 and 8000 mm give
                // 3000, 2000 and 3000.
                if (0 == i) // 处理第一个水平轴线的距离
                {
                    item.distance = UnitConverter.CovertFromAPI(arcCircle.Radius, DisplayUnitType.DUT_MILLIMETERS);
                }
                else
                {
                    // The previous arc's radius is subtracted to get the increment.
                    Arc arcPre = axis.GetAt(i - 1, GridArrayType.eParalle).Curve as Arc;
                    if (!mat.IsIdentity)
                    {
                        arcPre = arcPre.CreateTransformed(mat) as Arc;
                    }
                    item.distance = UnitConverter.CovertFromAPI(arcCircle.Radius, DisplayUnitType.DUT_MILLIMETERS) - UnitConverter.CovertFromAPI(arcPre.Radius, DisplayUnitType.DUT_MILLIMETERS);
                }
                horDatas.Add(item);
            }

            int interSize = axis.Size(GridArrayType.eIntersection);
            for (int i = 0; i < interSize; ++i) //垂直轴线
            {
                gridCircle = axis.GetAt(i, GridArrayType.eIntersection);
                lineIntersection = gridCircle.Curve as Line;
                if (!mat.IsIdentity)
                {
                    lineIntersection = lineIntersection.CreateTransformed(mat) as Line;
                }

                int axisNoPos = SetAxisPos(gridCircle, 0, 0, false, mat);

                AxisDataItem item;
                item = new AxisDataItem();
                item.axisNoPos = axisNoPos;

                XYZ verpt = null;
                // Orients each radial line outward from the centre. If its start point lies within
                // 0.001 of the centre, the direction is end minus start; otherwise it is start
                // minus end.
                if (ptCenter.IsAlmostEqualTo(lineIntersection.GetEndPoint(0), 0.001))
                {
                    verpt = lineIntersection.GetEndPoint(1) - lineIntersection.GetEndPoint(0);
                }
                else
                {
                    verpt = lineIntersection.GetEndPoint(0) - lineIntersection.GetEndPoint(1);
                }

                if (RevitModel.Current().ProductType.CompareTo("DORLETOR") == 0)  //复构GCL
                {
                    if (0 == i)
                    {
                        item.distance = 0;
                        if (0 == i)
                        {
                            // Measures from the first direction to +X about -Z, which gives the
                            // first line's counterclockwise angle from +X in radians; a direction
                            // along +Y gives π/2.
                            double d = verpt.AngleOnPlaneTo(xDir, zDir);
                            startAngle = d;
                        }
                    }
                    else
                    {
                        Grid gridPre = axis.GetAt(i - 1, GridArrayType.eIntersection);
                        Line linePre = gridPre.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            linePre = linePre.CreateTransformed(mat) as Line;
                        }
                        
                        XYZ verptPre = null;
                        if (ptCenter.IsAlmostEqualTo(linePre.GetEndPoint(0), 0.001))
                        {
                            verptPre = linePre.GetEndPoint(1) - linePre.GetEndPoint(0);
                        }
                        else
                        {
                            verptPre = linePre.GetEndPoint(0) - linePre.GetEndPoint(1);
                        }

                        // In DORLETOR mode the angle goes from the previous radial line to this one
                        // about +Z. Other modes measure from the next line back to this one about
                        // -Z. Both give degrees.
                        double dis2 = verptPre.AngleOnPlaneTo(verpt, -zDir);
                        // For example, a previous line along +X and this line along +Y give 90.
                        item.distance = dis2 * 180.0 / Math.PI;
                    }
                }
                else
                {
                    // In this mode the last radial line has no next line, so it gets int.MinValue.
                    if (i == interSize - 1)
                    {
                        item.distance = int.MinValue;
                    }
                    else
                    {
                        Grid gridNext = axis.GetAt(i + 1, GridArrayType.eIntersection);
                        Line lineNext = gridNext.Curve as Line;
                        if (!mat.IsIdentity)
                        {
                            lineNext = lineNext.CreateTransformed(mat) as Line;
                        }

                        XYZ verptNext = null;
                        if (ptCenter.IsAlmostEqualTo(lineNext.GetEndPoint(0), 0.001))
                        {
                            verptNext = lineNext.GetEndPoint(1) - lineNext.GetEndPoint(0);
                        }
                        else
                        {
                            verptNext = lineNext.GetEndPoint(0) - lineNext.GetEndPoint(1);
                        }

                        double dis2 = verptNext.AngleOnPlaneTo(verpt, zDir);
                        // For example, this line along +X and the next along +Y give 90.
                        // AngleOnPlaneTo returns values in the range 0 to 2π, so the result is 0
                        // to 360.
                        item.distance = dis2 * 180.0 / Math.PI;

                        // startAngle is set only from this branch, so with a single radial line in
                        // this mode it keeps the caller's value.
                        if (0 == i)
                        {
                            double dt = verpt.AngleOnPlaneTo(xDir, zDir);
                            startAngle = dt;
                        }
                    }
                }

                item.axisName = GetCorrectAxisName(gridCircle.Name);

                verDatas.Add(item);
            }
        }
    }
}
