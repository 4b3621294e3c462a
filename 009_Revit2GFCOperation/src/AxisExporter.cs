/*
 * Groups Revit grid lines into axis systems for export. AnalysisLineAxisGridRawData seeds from
 * each straight grid in GridList. It collects the grids that cross the seed and the grids parallel
 * to it, then drops any parallel that crosses none of them. DecomposeAxis splits the crossing
 * grids by direction, and GetMainAxis picks one best-covered axis per direction. Accepted axes go
 * to LineAxisArray and their grids to GridBuffList, which the line searches skip, so the seed
 * order shapes the result. GetAssistAxisList reads both lists afterwards, and GridList must be
 * assigned before either runs because the constructor never creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Point = Autodesk.Revit.DB.Point;

namespace Revit2GFCOperation
{
    public class AxisExporter
    {
        /// <summary>
        /// Revit document passed to the constructor and kept for the exporter's lifetime.
        /// </summary>
        private Document Doc;

        public List<GfcAxis> PolarAxisArray { get; set; }

        /// <summary>
        /// Axes accepted by the line-axis analysis; GetAssistAxisList uses their
        /// ParallelogramExtent to decide which leftover grids already sit inside an axis.
        /// </summary>
        public List<GfcAxis> LineAxisArray { get; set; }

        /// <summary>
        /// Grids already consumed by an accepted axis. Membership is always tested by element Id,
        /// so the same grid is never seeded or collected again.
        /// </summary>
        private List<Element> GridBuffList { get; set; }

        /// <summary>
        /// Raw grid elements to analyse. The constructor does not initialise this, so it must be
        /// assigned before AnalysisLineAxisGridRawData or GetAssistAxisList is called.
        /// </summary>
        private List<Element> GridList { get; set; }

        public AxisExporter(Document doc)
        {
            Doc = doc;
            PolarAxisArray = new List<GfcAxis>();
            LineAxisArray = new List<GfcAxis>();
            // GridBuffList starts empty, so on the first pass every grid in GridList is a seed
            // candidate.
            GridBuffList = new List<Element>();
        }

        private void AnalysisLineAxisGridRawData()
        {
            // The sort runs in place on GridList and fixes the order in which seeds are tried; an
            // earlier seed can claim grids that a later seed would otherwise have used.
            SortGridByLength oSortGridByLength = new SortGridByLength();
            GridList.Sort(oSortGridByLength.Compare);
            for (int i = 0; i < GridList.Count; i++ )
            {
                Element oElement = GridList[i];
                // Grids taken by an earlier axis are never reused as seeds.
                if (GridBuffList.Exists(x => x.Id == oElement.Id))
                {
                    continue;
                }
                Grid oGrid = oElement as Grid;
                Line oLine = oGrid.Curve as Line;
                // Only straight grids can seed a line axis; arc grids are skipped here.
                if (null == oLine)
                {
                    continue;
                }
                GfcAxis oAxisTmp = new GfcAxis();
                oAxisTmp.GridType = AxisType.eLineAxis;
                // The seed itself is the first parallel member, so FindLineAxisParalleCurve needs
                // just one more parallel grid to reach its count of two.
                oAxisTmp.Push_Back(oGrid, GridArrayType.eParalle);
                //找到相交轴网，再找到平行轴网
                if (FindLineAxisIntersectCurve(oAxisTmp, oGrid) && FindLineAxisParalleCurve(oAxisTmp, oGrid))
                {
                    // The parallel and crossing members are copied before
                    // RemoveNotIntersectParallelGrid trims the axis, so this list still holds
                    // every grid first gathered for the seed.
                    List<Element> oAbandomList = new List<Element>();
                    oAbandomList.AddRange(oAxisTmp.GetParalleGrids());
                    oAbandomList.AddRange(oAxisTmp.GetIntersectionGrids());
                    RemoveNotIntersectParallelGrid(oAxisTmp);
                    if (IsValidateLineAxis(oAxisTmp))
                    {
                        // The raw axis may mix crossing grids of several directions; DecomposeAxis
                        // splits them and returns only the validated main axis for each direction.
                        List<GfcAxis> oAxisArray = DecomposeAxis(oAxisTmp);
                        if (null != oAxisArray && oAxisArray.Count > 0)
                        {
                            LineAxisArray.AddRange(oAxisArray);
                            // Buffering the accepted grids here stops later seeds, and the
                            // searches they trigger, from picking the same grids up again.
                            SetBufferList(oAxisArray);
                            SetDiscardList(oAxisArray, oAbandomList);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds to axisTmp every unbuffered straight grid whose segment crosses the seed, and
        /// reports whether at least two were found. The seed's own Id is skipped so it is not
        /// counted against itself.
        /// </summary>
        private bool FindLineAxisIntersectCurve(GfcAxis axisTmp, Grid gridTmp)
        {
            for (int j = 0; j < GridList.Count; j++)
            {
                Element oElemSub = GridList[j];
                if (GridBuffList.Exists(x => x.Id == oElemSub.Id))
                {
                    continue;
                }
                Grid subGrid = oElemSub as Grid;
                if (subGrid.Id.IntegerValue == gridTmp.Id.IntegerValue)
                {
                    //是本身，直接跳过即可
                    continue;
                }
                if (null == subGrid)
                {
                    if (GridBuffList.Exists(x => x.Id == oElemSub.Id))
                    {
                        continue;
                    }
                    GridBuffList.Add(oElemSub);
                    continue;
                }

                // The type is compared exactly, so only Line curves pass; arcs and other curve
                // kinds are ignored.
                if (subGrid.Curve.GetType() != typeof(Line))
                {
                    continue;
                }

                //直线和直线求交
                SetComparisonResult oResult = gridTmp.Curve.Intersect(subGrid.Curve);
             
                // For bounded lines, Disjoint means the segments do not meet, while Subset and
                // Superset mean collinear overlap. None of these make a crossing grid, and Equal
                // also falls through without being added.
                switch (oResult)
                {
                    case SetComparisonResult.Subset:
                        continue;
                    case SetComparisonResult.Superset:
                        continue;
                    case SetComparisonResult.Disjoint:
                        continue;
                }
                //相交关系
                if (oResult == SetComparisonResult.Overlap)
                {
                    //直线直接求交
                    axisTmp.Push_Back(subGrid, GridArrayType.eIntersection);

                }
            }
            // Two crossing grids are the minimum needed to span a bay in the other direction.
            return axisTmp.Size(GridArrayType.eIntersection) >= 2;
        }

        /// <summary>
        /// Adds to axisTmp every unbuffered straight grid parallel to the seed line, as judged by
        /// GeometryUtil.IsParallel. It returns true when the parallel count, seed included, reaches
        /// two; if any input is null it returns false without adding anything.
        /// </summary>
        private bool FindLineAxisParalleCurve(GfcAxis axisTmp, Grid gridTmp)
        {
            if (null == GridList || null == axisTmp || null == gridTmp || null == GridBuffList)
            {
                return false;
            }
            Line sLine = gridTmp.Curve as Line;
            if (null == sLine)
            {
                return false;
            }
            for (int j = 0; j < GridList.Count; j++)
            {
                Element oElemSub = GridList[j];
                if (GridBuffList.Exists(x => x.Id == oElemSub.Id))
                {
                    continue;
                }
                Grid subGrid = oElemSub as Grid;
                if (subGrid.Id.IntegerValue == gridTmp.Id.IntegerValue)
                {
                    //是本身，直接跳过即可
                    continue;
                }
                if (null == subGrid)
                {
                    continue;
                }

                // The same cast is made twice; the first check does the skipping, so the null
                // check after the second cast never fires.
                if (subGrid.Curve as Line == null)
                {
                    //非直线跳过(弧线情况暂时未考虑)
                    continue;
                }
                Line curLine = subGrid.Curve as Line;
                //直线，判断平行相交关系
                if (null == curLine)
                {
                    continue;
                }
                bool bparalle = GeometryUtil.IsParallel(curLine, sLine);
                if (bparalle == true)
                {
                    axisTmp.Push_Back(subGrid, GridArrayType.eParalle);
                }
            }
            return axisTmp.Size(GridArrayType.eParalle) >= 2;
        }

        /// <summary>
        /// Builds the radial part of a polar axis around an arc grid. It keeps a straight grid only
        /// when one of its endpoints lies within 0.001 of the arc centre and the line also crosses
        /// the arc, then reports whether at least two such spokes exist.
        /// </summary>
        private bool FindPolarAxisIntersectCurve(GfcAxis axis, List<Element> lineGridList,Grid arcGrid)
        {
            XYZ oCenter = (arcGrid.Curve as Arc).Center;
            //需要筛选与圆心相交的直线
            for (int j = 0; j < lineGridList.Count; j++)
            {
                Grid oSub = lineGridList[j] as Grid;
                if (oSub.Curve.GetType() != typeof(Line))
                {
                    continue;
                }

                XYZ point1 = oSub.Curve.GetEndPoint(0);
                XYZ point2 = oSub.Curve.GetEndPoint(1);
                //起始点或终止点与圆心重合
                if (!(oCenter.IsAlmostEqualTo(point1, 0.001) || oCenter.IsAlmostEqualTo(point2, 0.001)))
                {
                    continue;
                }
                SetComparisonResult oResult = oSub.Curve.Intersect(arcGrid.Curve);
                if (SetComparisonResult.Overlap == oResult)
                {
                    axis.Push_Back(oSub, GridArrayType.eIntersection);
                }
            }

            return axis.Size(GridArrayType.eIntersection) >= 2;
        }

        //轴网有效条件验证 同一方向 至少有两根、与其它轴网方向不平行 
        private bool IsValidateLineAxis(GfcAxis axis)
        {
            //一个轴网中平行方向和相交方向都至少有2根轴网
            if (axis.Size(GridArrayType.eParalle) < 2 || axis.Size(GridArrayType.eIntersection) < 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A polar axis needs at least one arc-direction grid and two radial grids, one fewer
        /// parallel than a line axis requires.
        /// </summary>
        private bool IsValidatePolarAxis(GfcAxis axis)
        {
            if (axis.Size(GridArrayType.eParalle) < 1 || axis.Size(GridArrayType.eIntersection) < 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops every parallel member whose segment crosses none of the axis's crossing grids; the
        /// seed can be dropped too. Removals are gathered first and applied afterwards, so the
        /// index loop over the parallel list is not disturbed.
        /// </summary>
        private void RemoveNotIntersectParallelGrid(GfcAxis axis)
        {
            List<Element> pRemoveElem = new List<Element>();
            for (int k = 0; k < axis.Size(GridArrayType.eParalle); k++)
            {
                //平行轴网
                Element oElemParalle = axis.GetAt(k, GridArrayType.eParalle);
                Grid oPGrid = oElemParalle as Grid;
                bool bRemoveFlag = false;
                for (int l = 0; l < axis.Size(GridArrayType.eIntersection); l++)
                {
                    //相交轴网
                    Element oElemInter = axis.GetAt(l, GridArrayType.eIntersection);
                    Grid oIGrid = oElemInter as Grid;
                    // One Overlap with any crossing grid is enough to keep this parallel grid.
                    if (oPGrid.Curve.Intersect(oIGrid.Curve) == SetComparisonResult.Overlap)
                    {
                        bRemoveFlag = true;
                        break;
                    }
                }
                if (!bRemoveFlag)
                {
                    pRemoveElem.Add(oElemParalle);
                }
            }

            //移除无效平行轴网
            foreach (Element removeElem in pRemoveElem)
            {
                Grid oGrid = removeElem as Grid;
                axis.RemoveGrid(oGrid, GridArrayType.eParalle);
            }
        }

        //筛选主次轴网---针对混乱类轴网
        private List<GfcAxis> GetMainAxis(GfcAxis axis)
        {
            List<GfcAxis> pRetValue = new List<GfcAxis>();

            Dictionary<int, List<AxisGene>> pDict = new Dictionary<int, List<AxisGene>>();
            //平行轴网遍历
            for (int i = 0; i < axis.Size(GridArrayType.eParalle); i++)
            {
                //平行轴网
                Grid subParallGrid = axis.GetAt(i, GridArrayType.eParalle);
                //查找相交轴网
                List<AxisGene> pSubAxisGeneList = new List<AxisGene>();
                for (int j = 0; j < axis.Size(GridArrayType.eIntersection); j++)
                {
                    Grid subInterGrid = axis.GetAt(j, GridArrayType.eIntersection);
                    IntersectionResultArray subIntersectionResultArray = new IntersectionResultArray();
                    // This overload counts any non-empty intersection result, not only Overlap,
                    // when pairing a parallel grid with a crossing grid.
                    subParallGrid.Curve.Intersect(subInterGrid.Curve, out subIntersectionResultArray);
                    if (null == subIntersectionResultArray || subIntersectionResultArray.Size <= 0)
                    {
                        continue;
                    }
                    AxisGene oAxisGene = new AxisGene();
                    oAxisGene.paralleGrid = subParallGrid;
                    oAxisGene.intersectGrid = subInterGrid;
                    pSubAxisGeneList.Add(oAxisGene);
                }
                //与该平行轴网相交的数量
                int length = pSubAxisGeneList.Count;
                // Parallel grids that meet the same number of crossing grids share one bucket. For
                // example, grids A and B that each meet 3 crossers pool their 6 pairs under key 3.
                if (pDict.Keys.Contains(length))
                {
                    foreach (AxisGene a in pSubAxisGeneList)
                    {
                        pDict[length].Add(a);
                    }
                }
                else
                {
                    //无法重复添加同一个key
                    pDict.Add(pSubAxisGeneList.Count, pSubAxisGeneList);
                }
            }

            int MaxNum = 0;
            double curLength = 0;
            foreach (KeyValuePair<int, List<AxisGene>> pAxisGene in pDict)
            {
                List<Grid> oParallelList = new List<Grid>();
                List<Grid> oIntersectionList = new List<Grid>();
                // Pairs are flattened into distinct parallel and crossing grids, compared by Id,
                // so a grid that appears in several pairs is listed once.
                foreach (AxisGene oAxisGene in pAxisGene.Value)
                {
                    if (!oParallelList.Exists(x => x.Id == oAxisGene.paralleGrid.Id))
                    {
                        oParallelList.Add(oAxisGene.paralleGrid);
                    }
                    if (!oIntersectionList.Exists(x => x.Id == oAxisGene.intersectGrid.Id))
                    {
                        oIntersectionList.Add(oAxisGene.intersectGrid);
                    }
                }
                //清理无效相交轴网
                for (int i = oIntersectionList.Count - 1; i >= 0; i--)
                {
                    Grid intersectGrid = oIntersectionList[i];
                    for (int j = 0; j < oParallelList.Count; j++)
                    {
                        Grid paralleGrid = oParallelList[j];
                        IntersectionResultArray subIntersectionResultArray = new IntersectionResultArray();
                        SetComparisonResult lineIntersectionResult = intersectGrid.Curve.Intersect(paralleGrid.Curve, out subIntersectionResultArray);
                        if (SetComparisonResult.Overlap != lineIntersectionResult)
                        {
                            oIntersectionList.Remove(intersectGrid);
                            break;
                        }
                    }
                }

                if (oParallelList.Count == 0 || oIntersectionList.Count == 0)
                {
                    continue;
                }

                //取出第一组相互平行相交轴网
                Grid oFirstParal = oParallelList.First();
                Grid oFirstInter = oIntersectionList.First();
                //寻找与台计眼数量最多的一副轴网平行的其它轴网
                //1.平行轴网筛选
                foreach (Grid grid in axis.GetParalleGrids())
                {
                    if (oParallelList.Contains(grid)) continue;
                    if (grid.Curve.GetType() != typeof(Line)) continue;
                    Line sLine = grid.Curve as Line;
                    bool bparalle = GeometryUtil.IsParallel(sLine, oFirstParal.Curve);
                    if (bparalle == true)
                    {
                        //查看是否与已有的相交轴网均有相交结果
                        bool bAddFlag = true;
                        foreach (Grid interGrid in oIntersectionList)
                        {
                            IntersectionResultArray subIntersectionResultArray = new IntersectionResultArray();
                            SetComparisonResult lineIntersectionResult = interGrid.Curve.Intersect(sLine, out subIntersectionResultArray);
                            if (SetComparisonResult.Overlap != lineIntersectionResult)
                            {
                                bAddFlag = false;
                                break;
                            }
                        }
                        if (bAddFlag)
                        {
                            oParallelList.Add(grid);
                        }
                    }
                }

                //2.相交轴网筛选
                foreach (Grid grid in axis.GetIntersectionGrids())
                {
                    if (oIntersectionList.Contains(grid)) continue;
                    if (grid.Curve.GetType() != typeof(Line)) continue;

                    Line sLine = grid.Curve as Line;
                    bool bparalle = GeometryUtil.IsParallel(sLine, oFirstInter.Curve);
                    if (bparalle == true)
                    {
                        //查看是否与已有的平行轴网均有相交结果
                        bool bAddFlag = true;
                        foreach (Grid parallGrid in oParallelList)
                        {
                            IntersectionResultArray subIntersectionResultArray = new IntersectionResultArray();
                            SetComparisonResult lineIntersectionResult = parallGrid.Curve.Intersect(sLine, out subIntersectionResultArray);
                            if (SetComparisonResult.Overlap != lineIntersectionResult)
                            {
                                bAddFlag = false;
                                break;
                            }
                        }
                        if (bAddFlag)
                        {
                            oIntersectionList.Add(grid);
                        }
                    }
                }

                GfcAxis pGfcAxis = new GfcAxis(oParallelList, oIntersectionList, axis.GridType);
                //满足条件。筛选最优的轴网(满足条件的记录到缓存列表中，不满足的直接丢弃)

                bool bFlag = false;
                // A candidate is validated by its axis type: two-by-two for line axes, one-by-two
                // for polar ones.
                if (pGfcAxis.GridType == AxisType.eLineAxis)
                {
                    //直线
                    bFlag = IsValidateLineAxis(pGfcAxis);
                }
                else
                {
                    bFlag = IsValidatePolarAxis(pGfcAxis);
                }
                if (bFlag)
                {
                    //正情况：strartPoint在左下角，endPoint在右上角
                    XYZ maxPoint = null;
                    XYZ minPoint = null;
                    if (pGfcAxis.GridType == AxisType.eLineAxis)
                    {
                        // Extents are computed only for line axes; for other types minPoint and
                        // maxPoint stay null.
                        AxisUtils.GetAxisExtent(pGfcAxis, ref minPoint, ref maxPoint);

                    }
                    //满足多个条件不断刷新缓存列表
                    if (MaxNum == 0)
                    {
                        if (maxPoint != null && minPoint != null)
                        {
                            curLength = maxPoint.DistanceTo(minPoint);
                        }
                        MaxNum = oParallelList.Count + oIntersectionList.Count;
                        pRetValue.Add(pGfcAxis);
                    }
                    else if (maxPoint != null && minPoint != null)
                    {
                        // A longer extent diagonal always wins. For example, a 5-grid candidate
                        // spanning 100 is replaced by a 4-grid candidate spanning 100.05.
                        if (maxPoint.DistanceTo(minPoint) > curLength)
                        {
                            pRetValue.Clear();
                            pRetValue.Add(pGfcAxis);
                            curLength = maxPoint.DistanceTo(minPoint);
                            MaxNum = oParallelList.Count + oIntersectionList.Count;
                        }
                        else if (curLength - maxPoint.DistanceTo(minPoint) < 0.1 && (oParallelList.Count + oIntersectionList.Count > MaxNum))
                        {
                            pRetValue.Clear();
                            pRetValue.Add(pGfcAxis);
                            curLength = maxPoint.DistanceTo(minPoint);
                            MaxNum = oParallelList.Count + oIntersectionList.Count;
                        }
                    }
                    else
                    {
                        if (oParallelList.Count + oIntersectionList.Count > MaxNum)
                        {
                            pRetValue.Clear();
                            pRetValue.Add(pGfcAxis);
                            curLength = maxPoint.DistanceTo(minPoint);
                            MaxNum = oParallelList.Count + oIntersectionList.Count;
                        }
                    }
                }
            }


            // Every replacement clears the list first, so the result holds one axis or none.
            return pRetValue;
        }

        //分解轴网----针对按方向分类混合在一起的轴网
        private List<GfcAxis> DecomposeAxis(GfcAxis axis)
        {
            List<GfcAxis> pRetValue = new List<GfcAxis>();

            //对相交的轴网进行分类,从相交轴网集合里每按平行规则选出2根基准轴网
            List<Grid> pParalleList = axis.GetParalleGrids();
            List<List<Grid>> pIntersectionList = new List<List<Grid>>();
            // Each crossing grid joins the first family whose first member it is parallel to, or
            // starts a new family. For example, crossing grids at 0°, 0°, 60°, 60° and 60° form
            // two families of 2 and 3.
            foreach (Grid grid in axis.GetIntersectionGrids())
            {
                bool bParalle = false;
                //直线判断直线
                foreach (var lineList in pIntersectionList)
                {
                    if (lineList.Count < 1)
                    {
                        continue;
                    }

                    Grid interGrid = lineList[0];
                    if (GeometryUtil.IsParallel(grid.Curve, interGrid.Curve))
                    {
                        lineList.Add(grid);
                        bParalle = true;
                        break;
                    }
                }
                if (!bParalle)
                {
                    List<Grid> oGridList = new List<Grid>();
                    oGridList.Add(grid);
                    pIntersectionList.Add(oGridList);
                }
            }

            foreach (List<Grid> subinterList in pIntersectionList)
            {
                GfcAxis subPolarAxis = new GfcAxis(pParalleList, subinterList, AxisType.eLineAxis);
                // Parallels that cross none of this family's grids are dropped before validation,
                // so a family that only a few parallels reach can still fail.
                RemoveNotIntersectParallelGrid(subPolarAxis);
                if (!IsValidateLineAxis(subPolarAxis))
                {
                    continue;
                }
                // If GetMainAxis throws, the exception is swallowed and that family simply adds
                // nothing, while the other families still proceed.
                try
                {
                    List<GfcAxis> subAxis = GetMainAxis(subPolarAxis);
                    foreach (GfcAxis subSubAxis in subAxis)
                    {
                        pRetValue.Add(subSubAxis);
                    }
                }
                catch (System.Exception)
                {
                }

            }


            return pRetValue;
        }

        //将解析的axis作为已经解析的缓存起来，防止重新解析已经解析过的轴网
        private void SetBufferList(List<GfcAxis> axises)
        {
            //记录已经解析过的Grid id，避免重复轴网重复解析
            foreach (GfcAxis axis in axises)
            {
                List<Grid> pParallGrids = axis.GetParalleGrids();
                List<Grid> pIntersectGrids = axis.GetIntersectionGrids();

                //插入小于此处说明此GridBuffList没有此轴网
                foreach (Grid element in pParallGrids)
                {
                    if (!GridBuffList.Exists(x => x.Id == element.Id))
                    {
                        GridBuffList.Add(element);
                    }

                }

                foreach (Grid element in pIntersectGrids)
                {
                    if (!GridBuffList.Exists(x => x.Id == element.Id))
                    {
                        GridBuffList.Add(element);
                    }
                }
            }
        }

        //分类丢弃对应的Grid
        private void SetDiscardList(List<GfcAxis> subAxisList,List<Element> preList)
        {
            //轴网最终筛选项太多，不进行弃用轴网的归类打印，无法打印项粗轴网
        }

        /// <summary>
        /// Returns in labelGrids the grids of GridList that no accepted axis consumed, as a fresh
        /// list. It appends to unLabelGrids, without replacing it, the consumed grids that
        /// intersect an unconsumed straight grid lying outside every line-axis extent. The caller
        /// must therefore pass an existing list for unLabelGrids.
        /// </summary>
        public void GetAssistAxisList(ref List<Element> labelGrids,ref List<Element> unLabelGrids)
        {
            //labelGrids 原始轴网=GridList
            //buffgrids 已解析轴网= GridBuffList
            //strip 未解析且非插值轴网 = labelGrids
            //unLabelGrids 插值轴网 = GfcGridExten.unLabelGrids
            labelGrids = new List<Element>(GridList);

            // Removing buffered grids leaves only the grids the analysis never placed in an axis.
            foreach (Element element in GridBuffList)
            {
                if (labelGrids.Contains(element))
                {
                    labelGrids.Remove(element);
                }
            }

            // Only this working copy is narrowed further; labelGrids keeps every unconsumed grid,
            // including those inside an axis extent.
            List<Element> labelGridExtend = new List<Element>(labelGrids);
            // Walks backwards because grids are removed from the same list inside the loop.
            for (int i = labelGridExtend.Count - 1; i >= 0; i--)
            {
                Grid grid = labelGridExtend[i] as Grid;
                if (grid == null || grid.Curve.GetType() != typeof(Line))
                {
                    continue;
                }
                foreach (GfcAxis pAxis in LineAxisArray)
                {
                    try
                    {
                        BoundBlock2d rect = pAxis.ParallelogramExtent;
                        // Both endpoints are converted from internal units to millimetres before
                        // the containment test against the axis extent, and both must lie inside
                        // it.
                        if (rect.Contains(new Point2d(UnitConverter.CovertFromAPI(grid.Curve.GetEndPoint(0).X, "Millimeters"), 
                            UnitConverter.CovertFromAPI(grid.Curve.GetEndPoint(0).Y, "Millimeters"))) &&
                            rect.Contains(new Point2d(UnitConverter.CovertFromAPI(grid.Curve.GetEndPoint(1).X, "Millimeters"), 
                            UnitConverter.CovertFromAPI(grid.Curve.GetEndPoint(1).Y, "Millimeters"))))
                        {
                            labelGridExtend.Remove(grid);
                            break;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            // If every unconsumed straight grid lies inside an axis extent, unLabelGrids is left
            // unchanged.
            if (labelGridExtend.Count <= 0)
            {
                return ;
            }

            foreach (Element element in GridBuffList)
            {
                Grid oPGrid = element as Grid;
                if (null == oPGrid)
                {
                    continue;
                }

                foreach (Element oElement in labelGridExtend)
                {
                    Grid oIGrid = oElement as Grid;
                    if (null == oIGrid)
                    {
                        continue;
                    }
                    IntersectionResultArray oResultAry = new IntersectionResultArray();
                    // Any non-empty intersection result counts here, not only a point crossing.
                    oIGrid.Curve.Intersect(oPGrid.Curve, out oResultAry);
                    if (null != oResultAry && oResultAry.Size > 0)
                    {
                        // The break after a match adds each consumed grid at most once, even when
                        // it meets several leftover grids.
                        unLabelGrids.Add(oPGrid);
                        //跳出
                        break;
                    }
                }
            }
        }
    }
}
