/*
 * Finds axis systems among a Revit document's grids. Analysis collects every Grid, including the
 * segments of multi-segment grids. In a document that can be edited, it first merges or deletes
 * duplicate and overlapping collinear lines and concentric arcs inside a transaction. It then runs
 * polar detection (concentric arcs plus lines ending at their shared center) before straight-line
 * detection (a family of parallel lines crossed by at least two other lines), and stores the
 * results in PolarAxisArray and LineAxisArray. Grids in accepted axes are recorded in GridBuffList
 * so later seeds skip them. GetAssistAxisList, called after Analysis, reports the grids left over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Autodesk.AutoCAD.Geometry;
using GLDRevitAPI;
using Revit2GFCModel;
using Revit2GFCCore;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Pairs one parallel-direction grid with one intersection grid that it meets. GetMainAxis
    /// collects these pairs and buckets them by how many intersection grids each parallel grid
    /// meets.
    /// </summary>
    public struct AxisGene
    {
        public Grid paralleGrid;
        public Grid intersectGrid;
    }
    /// <summary>
    /// 解析轴网数据
    /// </summary>
    public class AxisExporter
    {
        #region Variable

        /// <summary>
        ///  文档对象
        /// </summary>
        Document Doc { get; set; }
        /// <summary>
        /// 放射型轴网
        /// </summary>
        public List<GfcAxis> PolarAxisArray { get; set; }
        /// <summary>
        /// 直线型轴网
        /// </summary>
        public List<GfcAxis> LineAxisArray { get; set; }
        /// <summary>
        /// 已经处理过的Grid
        /// </summary>
        private List<Element> GridBuffList { get; set; }
        /// <summary>
        /// 所有的轴网
        /// </summary>
        private List<Element> GridList { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// GridList is left null here and is assigned only inside Analysis, so GetAssistAxisList
        /// and the analysis helpers depend on Analysis having reached that point. Results and the
        /// claimed-grid buffer are never cleared, so a second Analysis call on the same instance
        /// appends to what the first call found.
        /// </summary>
        public AxisExporter(Document doc)
        {
            Doc = doc;
            PolarAxisArray = new List<GfcAxis>();
            LineAxisArray = new List<GfcAxis>();
            GridBuffList = new List<Element>();
        }
        /// <summary>
        /// 解析数据
        /// </summary>
        public void Analysis()
        {
            try
            {
                // The class filter gathers standalone Grid elements. The segments of multi-segment
                // grids are fetched below through GetGridIds and appended to the same working
                // list.
                FilteredElementCollector fec = new FilteredElementCollector(Doc);
                fec.WherePasses(new ElementClassFilter(typeof(Grid)));
                IList<Element> gridTmpList = fec.ToElements();
                List<Element> gridLists = new List<Element>(gridTmpList);

                // A FilteredElementCollector keeps the filters applied to it, so a fresh collector
                // is needed; reusing the first one would combine the Grid class filter with the
                // MultiSegmentGrid class filter.
                fec = new FilteredElementCollector(Doc);
                IList<Element> multiSegGrids = fec.OfClass(typeof(MultiSegmentGrid)).ToElements();
                foreach (Element elem in multiSegGrids)
                {
                    if (elem is MultiSegmentGrid)
                    {
                        MultiSegmentGrid multiSegGrid = elem as MultiSegmentGrid;
                        ICollection<ElementId> elemIds = multiSegGrid.GetGridIds();
                        foreach (ElementId elemId in elemIds)
                        {
                            Element grid = elem.Document.GetElement(elemId);
                            gridLists.Add(grid);
                        }
                    }
                }

                // Pre-processing deletes and creates grids, which needs an open transaction and
                // cannot be done in a linked document. Linked documents are therefore analysed as
                // they stand.
                if (!Doc.IsLinked)        // 编辑文档
                {
                    // The ids are captured before any edit. If pre-processing throws, the
                    // references in gridLists may point to deleted or newly created grids; after
                    // rollback, looking up each saved id yields the original, untouched set again.
                    List<ElementId> gridIds = gridLists.Select(e => e.Id).ToList();
                    Transaction tran = new Transaction(Doc, "PreProcessing");
                    try
                    {
                        tran.Start();
                        PreProcessing(gridLists);
                    }
                    catch (Exception)
                    {
                        if (tran.HasStarted())
                            tran.RollBack();
                        gridLists = gridIds.Select(id => Doc.GetElement(id)).ToList();
                    }
                    finally
                    {
                        // Commit runs only when no rollback took place, so successful merges and
                        // deletions remain in the model after the analysis.
                        if (tran.GetStatus() == TransactionStatus.Started)
                            tran.Commit();
                    }
                }

                // Polar detection runs first and claims its grids in GridBuffList. Line detection
                // then skips every claimed grid both as a seed and as a partner, so this order
                // decides which axis a shared line ends up in.
                GridList = new List<Element>(gridLists);
                AnalysisPolarAxisGridRawData();
                AnalysisLineAxisGridRawData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 预处理函数
        /// </summary>
        private void PreProcessing(List<Element> gridList)
        {
            // Compares every grid with every other grid of the same curve type, walking the list
            // from the end. A grid lying wholly on another is deleted. Two collinear lines, or two
            // concentric arcs of equal radius, that overlap at one end are replaced by one new
            // grid spanning both; it takes the name and type of the outer-loop grid. The list and
            // the document are edited together, so indices shift while the loops run.
            for (int i = gridList.Count - 1; i >= 0; i--)
            {
                Grid gridTmp = gridList[i] as Grid;
                Curve curveTmp = gridTmp.Curve;
                Type typeTmpA = curveTmp.GetType();// curveTmp是Line还是Arc

                // Counts the removals made while this grid is the outer one. After the inner loop
                // it is used to step i back past the entries that left the list.
                int iDeleteNum = 0;


                for (int j = gridList.Count - 1; j >= 0; j--)
                {
                    //当删除了一个轴网时，退出已循环，然后减去删除的数目(循环增1)
                    if (!gridTmp.IsValidObject)
                    {
                        break;
                    }

                    Grid gridSubTmp = gridList[j] as Grid;
                    // A grid is never compared with itself.
                    if (gridSubTmp.Id.IntegerValue == gridTmp.Id.IntegerValue)
                    {
                        continue;
                    }
                    Curve curveSubTmp = gridSubTmp.Curve;
                    Type typeTmpB = curveSubTmp.GetType();// curveSubTmp是Line还是Arc

                    // The do/while(false) wrapper runs once. It lets each break jump straight to
                    // the next inner-loop grid and skip the remaining checks for this pair.
                    do
                    {
                        // Lines are compared only with lines, and arcs only with arcs.
                        if (typeTmpA != typeTmpB)
                        {
                            break;
                        }
                        Curve3d curveA, curveB;
                        // Converting to AutoCAD geometry gives IsParallelTo and IsOn with an
                        // explicit tolerance of 1e-6, which every containment test below uses.
                        curveA = GeometryConverter.ToCadCurve3d(curveTmp);
                        curveB = GeometryConverter.ToCadCurve3d(curveSubTmp);
                        Tolerance toleTmp = new Tolerance(1e-06, 1e-06);

                        if (typeTmpA == typeof(Line))
                        {
                            LineSegment3d lineA, lineB;
                            lineA = curveA as LineSegment3d;
                            lineB = curveB as LineSegment3d;

                            if (lineA.IsParallelTo(lineB))
                            {
                                // Both endpoints of B on A means B duplicates A or is a
                                // sub-segment of it. B is deleted, and A stays to be compared with
                                // the remaining grids.
                                if (lineA.IsOn(lineB.StartPoint, toleTmp) && lineA.IsOn(lineB.EndPoint, toleTmp))
                                {
                                    iDeleteNum++;
                                    gridList.Remove(gridSubTmp);
                                    Doc.Delete(gridSubTmp.Id);
                                }
                                else if (lineB.IsOn(lineA.StartPoint, toleTmp) && lineB.IsOn(lineA.EndPoint, toleTmp))
                                {
                                    // A lies wholly on B, so A itself is deleted. The next inner
                                    // iteration finds gridTmp invalid and leaves the loop.
                                    iDeleteNum++;
                                    gridList.Remove(gridTmp);
                                    Doc.Delete(gridTmp.Id);
                                }
                                else
                                {
                                    Line lineNew = null;
                                    // Partial overlap: each line holds exactly one endpoint of the
                                    // other, and the new line runs between the two endpoints
                                    // outside the shared stretch. Example: A from (0,0) to (10,0)
                                    // and B from (6,0) to (15,0). A holds B's start, and B holds
                                    // A's end but not A's start, so the second inner branch builds
                                    // a line from (0,0) to (15,0).
                                    if (lineA.IsOn(lineB.StartPoint, toleTmp) && !lineA.IsOn(lineB.EndPoint, toleTmp))
                                    {
                                        if (lineB.IsOn(lineA.StartPoint, toleTmp) && !lineB.IsOn(lineA.EndPoint, toleTmp))
                                        {
                                            lineNew = Line.CreateBound(
                                                            GeometryConverter.ToRvtPoint3d(lineA.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(lineB.EndPoint)
                                                            );
                                        }
                                        else if (lineB.IsOn(lineA.EndPoint, toleTmp) && !lineB.IsOn(lineA.StartPoint, toleTmp))
                                        {
                                            lineNew = Line.CreateBound(
                                                            GeometryConverter.ToRvtPoint3d(lineA.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(lineB.EndPoint)
                                                            );
                                        }
                                    }
                                    else if (lineA.IsOn(lineB.EndPoint, toleTmp) && !lineA.IsOn(lineB.StartPoint, toleTmp))
                                    {
                                        if (lineB.IsOn(lineA.EndPoint, toleTmp) && !lineB.IsOn(lineA.StartPoint, toleTmp))
                                        {
                                            lineNew = Line.CreateBound(
                                                            GeometryConverter.ToRvtPoint3d(lineA.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(lineB.StartPoint)
                                                            );
                                        }
                                        else if (lineB.IsOn(lineA.StartPoint, toleTmp) && !lineB.IsOn(lineA.EndPoint, toleTmp))
                                        {
                                            lineNew = Line.CreateBound(
                                                            GeometryConverter.ToRvtPoint3d(lineA.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(lineB.StartPoint)
                                                            );
                                        }
                                    }

                                    // When no pattern matched, for instance with parallel lines
                                    // that lie apart, both grids stay as they are.
                                    if (null != lineNew)
                                    {
                                        // The new grid is created before the old ones are deleted,
                                        // so the name and type can still be read from gridTmp.
                                        // Grid names must be unique in a Revit document, so the
                                        // old name is given to the new grid only after both old
                                        // grids are gone.
                                        Grid NNA = MultiVersionFunctions.NewGrid(gridTmp.Document, lineNew);
                                        string schemeNameA = gridTmp.Name;
                                        GridType typeA = MultiVersionFunctions.GetGridType(gridTmp);

                                        gridList.Remove(gridTmp);
                                        gridList.Remove(gridSubTmp);
                                        Doc.Delete(gridTmp.Id);
                                        Doc.Delete(gridSubTmp.Id);
                                        NNA.Name = schemeNameA;
                                        MultiVersionFunctions.ChangeGridType(NNA, typeA);

                                        // The merged grid is appended at the end, beyond the
                                        // current outer index. It is therefore never taken as the
                                        // outer grid in this pass, but later outer iterations
                                        // still see it as an inner grid.
                                        gridList.Add(NNA);
                                        iDeleteNum++;
                                        // 更新文档，显示新图元
                                        Doc.Regenerate();
                                    }
                                }
                            }
                        }
                        else if (typeTmpA == typeof(Arc))
                        {
                            // Arcs are merged only when MathUtil.CompareValue finds the radii
                            // equal and the centers match within the tolerance.
                            CircularArc3d arcA, arcB;
                            arcA = curveA as CircularArc3d;
                            arcB = curveB as CircularArc3d;
                            // 必须是同心且同半径的圆弧
                            // 由于两两进行比较，必须在比较的时候加上弧线的方向
                            if (MathUtil.CompareValue(arcA.Radius, arcB.Radius) != 0)
                            {
                                break;
                            }
                            // The same containment rules as for lines apply here, tested along the
                            // arcs.
                            if (arcA.Center.IsEqualTo(arcB.Center, toleTmp))
                            {
                                if (arcA.IsOn(arcB.StartPoint, toleTmp) && arcA.IsOn(arcB.EndPoint, toleTmp))
                                {
                                    iDeleteNum++;
                                    gridList.Remove(gridSubTmp);
                                    Doc.Delete(gridSubTmp.Id);
                                }
                                else if (arcB.IsOn(arcA.StartPoint, toleTmp) && arcB.IsOn(arcA.EndPoint, toleTmp))
                                {
                                    iDeleteNum++;
                                    gridList.Remove(gridTmp);
                                    Doc.Delete(gridTmp.Id);
                                }
                                else
                                {
                                    Arc arcNew = null;
                                    // Arc.Create takes the two ends plus a third point on the arc.
                                    // The two outer endpoints become the ends, and an endpoint of
                                    // A that lies inside the overlap serves as the third point. In
                                    // this first case, A's end and B's end are outside the overlap
                                    // and A's start is inside it.
                                    if (arcA.IsOn(arcB.StartPoint, toleTmp) && !arcA.IsOn(arcB.EndPoint, toleTmp))
                                    {
                                        if (arcB.IsOn(arcA.StartPoint, toleTmp) && !arcB.IsOn(arcA.EndPoint, toleTmp))
                                        {
                                            arcNew = Arc.Create(
                                                            GeometryConverter.ToRvtPoint3d(arcA.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcB.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcA.StartPoint)
                                                            );
                                        }
                                        else if (arcB.IsOn(arcA.EndPoint, toleTmp) && !arcB.IsOn(arcA.StartPoint, toleTmp))
                                        {
                                            arcNew = Arc.Create(
                                                            GeometryConverter.ToRvtPoint3d(arcA.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcB.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcA.EndPoint)
                                                            );
                                        }
                                    }
                                    if (arcA.IsOn(arcB.EndPoint, toleTmp) && !arcA.IsOn(arcB.StartPoint, toleTmp))
                                    {
                                        if (arcB.IsOn(arcA.EndPoint, toleTmp) && !arcB.IsOn(arcA.StartPoint, toleTmp))
                                        {
                                            arcNew = Arc.Create(
                                                            GeometryConverter.ToRvtPoint3d(arcA.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcB.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcA.EndPoint)
                                                            );
                                        }
                                        else if (arcB.IsOn(arcA.StartPoint, toleTmp) && !arcB.IsOn(arcA.EndPoint, toleTmp))
                                        {
                                            arcNew = Arc.Create(
                                                            GeometryConverter.ToRvtPoint3d(arcA.EndPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcB.StartPoint),
                                                            GeometryConverter.ToRvtPoint3d(arcA.StartPoint)
                                                            );
                                        }
                                    }
                                    if (null != arcNew)
                                    {
                                        Grid NNA = MultiVersionFunctions.NewGrid(gridTmp.Document, arcNew);
                                        string schemeNameA = gridTmp.Name;
                                        GridType typeA = MultiVersionFunctions.GetGridType(gridTmp);

                                        gridList.Remove(gridTmp);
                                        gridList.Remove(gridSubTmp);
                                        Doc.Delete(gridTmp.Id);
                                        Doc.Delete(gridSubTmp.Id);
                                        NNA.Name = schemeNameA;
                                        MultiVersionFunctions.ChangeGridType(NNA, typeA);

                                        gridList.Add(NNA);
                                        iDeleteNum++;
                                        // 更新文档，显示新图元
                                        Doc.Regenerate();
                                    }
                                }
                            }
                        }
                    } while (false);
                }

                // i is set to i - iDeleteNum + 1, and the loop's decrement then removes one more,
                // so the next outer grid sits at i - iDeleteNum. Example: i = 8 with two removals
                // gives 7 after this statement and 6 in the next iteration.
                if (iDeleteNum != 0)
                {
                    i = i - iDeleteNum + 1;
                }
            }
        }

        /// <summary>
        /// 分析直线基轴/复线轴
        /// </summary>
        private void AnalysisLineAxisGridRawData()
        {
            // Sorting with the SortGridByLength comparer fixes the order in which grids are tried
            // as seeds. The first seed whose axis is accepted claims its grids, and later seeds
            // cannot use them.
            SortGridByLength sortGridByLength = new SortGridByLength();
            GridList.Sort(sortGridByLength.Compare);

            // Each unclaimed straight grid is tried as the seed of a line axis. It enters the
            // parallel set; the unclaimed lines crossing it then fill the intersection set, and
            // the unclaimed lines parallel to it join the parallel set.
            for (int i = 0; i < GridList.Count; i++)
            {
                Element elem = GridList[i];
                if (GridBuffList.Exists(x => x.Id == elem.Id))
                {
                    continue;
                }
                Grid gridTmp = elem as Grid;
                // Arc seeds are skipped here; arcs take part only through the polar pass.
                Line lineTmp = gridTmp.Curve as Line;
                if (null == lineTmp)
                {
                    continue;
                }

                GfcAxis axisTmp = new GfcAxis();  //取出一个轴网开始构造
                axisTmp.GridType = AxisType.eLineAxis;
                axisTmp.Push_Back(gridTmp, GridArrayType.eParalle);

                // The parallel search runs only when at least two crossing lines were found. If
                // either search fails, the partly built axis is dropped.
                if (FindLineAxisIntersectCurve(axisTmp, gridTmp)
                    && FindLineAxisParalleCurve(axisTmp, gridTmp)
                    )
                {
                    // The snapshot is taken before pruning, so it holds every grid the searches
                    // gathered, including any removed next. It is passed to SetDiscardList
                    // together with the accepted axes.
                    List<Element> cycleGridList = new List<Element>();
                    cycleGridList.AddRange(axisTmp.GetParalleGrids());
                    cycleGridList.AddRange(axisTmp.GetIntersectionGrids());

                    // Pruning can drop parallel lines, the seed included, so validity is checked
                    // again afterwards.
                    RemoveNotIntersectParallelGrid(axisTmp);
                    if (!IsValidateLineAxis(axisTmp))
                    {
                        continue;
                    }
                    // Decomposition splits the crossing lines into direction families and may
                    // return no axis at all. Only a non-empty result is stored and claimed.
                    List<GfcAxis> axisList = DecomposeAxis(axisTmp);	//分解轴网
                    if (axisList.Count > 0)
                    {
                        this.LineAxisArray.AddRange(axisList);
                        SetBufferList(axisList);
                        SetDiscardList(axisList, cycleGridList);        // 设置废弃图元
                    }
                }
            }
        }

        /// <summary>
        /// 分析弧线基轴--放射轴网
        /// </summary>
        private void AnalysisPolarAxisGridRawData()
        {
            //取出弧线，然后对弧线按照圆心坐标进行排序
            SortGridByLength sortGridByLength = new SortGridByLength();
            // Arcs are grouped by center. Each group runs from i to the last index whose center is
            // almost equal to that of the arc at i, so the center sort must place arcs with the
            // same center next to each other.
            GridList.Sort(sortGridByLength.Compare);
            List<Element> gridArcList = GridList.FindAll(
                        t => (t as Grid).Curve.GetType() == typeof(Arc));
            SortArcByCenter sortTmp = new SortArcByCenter();
            gridArcList.Sort(sortTmp.Compare);
            // These straight grids, claimed or not, are the pool searched for radial lines.
            List<Element> gridList = GridList.FindAll(
                        t => (t as Grid).Curve.GetType() == typeof(Line));

            //按相同的圆心将弧线分割出来
            List<List<Element>> segGridList = new List<List<Element>>();
            List<Autodesk.Revit.DB.XYZ> centers = new List<XYZ>();
            int endIndex;
            // i jumps past the end of each group. Example: sorted centers C1, C1, C2 give a group
            // of two from i = 0 (endIndex 1), then a group of one from i = 2.
            for (int i = 0; i < gridArcList.Count; i = endIndex + 1)
            {
                Arc gridTmp = (gridArcList.ElementAt(i) as Grid).Curve as Arc;
                Autodesk.Revit.DB.XYZ center = gridTmp.Center;
                endIndex = gridArcList.FindLastIndex(
                    t => ((t as Grid).Curve as Arc).Center.IsAlmostEqualTo(center));
                List<Element> seg = new List<Element>();
                for (int j = i; j <= endIndex; j++)
                {
                    seg.Add(gridArcList.ElementAt(j));
                    centers.Add(((gridArcList.ElementAt(j) as Grid).Curve as Arc).Center);
                }
                SortArcByRadius sortRadius = new SortArcByRadius();
                // Within a group, the SortArcByRadius comparer sets the order in which arcs are
                // tried as seeds.
                seg.Sort(sortRadius.Compare);
                segGridList.Add(seg);
            }

            //遍历每个分割出来的数据
            foreach (List<Element> subList in segGridList)
            {
                // Each unclaimed arc seeds a polar axis. Only the seed is checked against
                // GridBuffList; the radial lines and arcs collected for it are not, so they may
                // already belong to an earlier axis.
                for (int idx = 0; idx < subList.Count; idx++)
                {
                    Grid segGrid = subList[idx] as Grid;
                    if (GridBuffList.Exists(x => x.Id == segGrid.Id))
                    {
                        continue;
                    }

                    GfcAxis gfcAxis = new GfcAxis();    //取出一个轴网开始构造
                    gfcAxis.GridType = AxisType.ePolarAxis;
                    gfcAxis.Insert(segGrid, 0, GridArrayType.eParalle);

                    // An axis needs radial lines meeting the seed arc and concentric arcs inside
                    // its circle; both searches must succeed.
                    if (FindPolarAxisIntersectCurve(gfcAxis, gridList, segGrid)
                        && FindPolarAxisParallelCurve(gfcAxis, subList, segGrid))
                    {
                        List<Element> cycleGridList = new List<Element>();
                        cycleGridList.AddRange(gfcAxis.GetParalleGrids());
                        cycleGridList.AddRange(gfcAxis.GetIntersectionGrids());

                        RemoveNotIntersectParallelGrid(gfcAxis);
                        if (!IsValidatePolarAxis(gfcAxis))
                        {
                            continue;
                        }
                        // GetMainAxis reduces the candidate to at most one axis.
                        List<GfcAxis> axisList = GetMainAxis(gfcAxis);
                        if (axisList.Count > 0)
                        {
                            this.PolarAxisArray.AddRange(axisList);
                            SetBufferList(axisList);
                            SetDiscardList(axisList, cycleGridList);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 判断是否可与其轴网构成基轴--直线型基轴
        /// </summary>
        private bool FindLineAxisIntersectCurve(GfcAxis axisTmp, Grid gridTmp)
        {
            // Scans all of GridList, skipping claimed grids and the seed. Every line whose
            // Intersect with the seed reports Overlap is appended to the intersection set. The
            // method succeeds when at least two crossing lines were found.
            for (int i = 0; i < GridList.Count; i++)
            {
                Element elemSubTmp = GridList[i];
                if (GridBuffList.Exists(x => x.Id == elemSubTmp.Id))
                {
                    continue;
                }
                Grid gridSubTmp = elemSubTmp as Grid;
                if (gridSubTmp.Id.IntegerValue == gridTmp.Id.IntegerValue)
                {
                    continue;
                }
                if (gridSubTmp == null)
                {
                    if (!GridBuffList.Exists(x => x.Id == elemSubTmp.Id))
                    {
                        GridBuffList.Add(elemSubTmp);
                    }
                    continue;
                }
                if (gridSubTmp.Curve.GetType() != typeof(Line))
                {
                    continue;
                }
                // A result of Overlap means the two curves cross at one point. Superset, Subset
                // and Disjoint mean coincident curves or no crossing, and none of those counts.
                SetComparisonResult intersectionTmp = gridTmp.Curve.Intersect(gridSubTmp.Curve);

                if (intersectionTmp == SetComparisonResult.Superset ||
                    intersectionTmp == SetComparisonResult.Subset ||
                    intersectionTmp == SetComparisonResult.Disjoint)
                {
                    continue;
                }

                if (intersectionTmp == SetComparisonResult.Overlap)
                {
                    axisTmp.Push_Back(gridSubTmp, GridArrayType.eIntersection);
                }
            }
            return axisTmp.Size(GridArrayType.eIntersection) >= 2;
        }

        /// <summary>
        /// 判断是否可与其轴网构成复线轴
        /// </summary>
        private bool FindLineAxisParalleCurve(GfcAxis axisTmp, Grid gridTmp)
        {
            // Adds every unclaimed line that GeometryUtil.IsParallel reports parallel to the seed.
            // The seed is skipped by id because it is already the first parallel entry, so the
            // threshold of two needs one other parallel line. These lines need not cross the
            // intersection set; RemoveNotIntersectParallelGrid filters that later.
            if (null == GridList || null == axisTmp || null == gridTmp || null == GridBuffList)
            {
                return false;
            }
            Line lineTmp = gridTmp.Curve as Line;
            if (null == lineTmp)
            {
                return false;
            }

            for (int i = 0; i < GridList.Count; i++)
            {
                Element oElement = GridList[i];
                if (GridBuffList.Exists(x => x.Id == oElement.Id))
                {
                    continue;
                }
                Grid oGrid = oElement as Grid;
                if (oGrid.Id.IntegerValue == gridTmp.Id.IntegerValue)
                {
                    continue;
                }
                if (null == oGrid)
                {
                    continue;
                }
                if (!(oGrid.Curve is Line))
                {
                    continue;
                }

                Line lineOtherTmp = oGrid.Curve as Line;
                if (null == lineOtherTmp)
                {
                    continue;
                }

                if (GeometryUtil.IsParallel(lineOtherTmp, lineTmp, null, null))
                {
                    axisTmp.Push_Back(oGrid, GridArrayType.eParalle);
                }
            }
            return axisTmp.Size(GridArrayType.eParalle) >= 2;
        }

        /// <summary>
        /// 判断是否可与其轴网构成基轴--放射轴网中的主基轴
        /// </summary>
        private bool FindPolarAxisIntersectCurve(GfcAxis axis, List<Element> lineGridList, Grid arcGrid)
        {
            // A line counts as radial when one of its endpoints lies within 0.001 of the arc's
            // center, in Revit's internal length units, and Intersect with the arc reports
            // Overlap. Lines passing near the center without ending there are ignored.
            Arc arc = arcGrid.Curve as Arc;
            XYZ center = arc.Center;
            for (int i = 0; i < lineGridList.Count; i++)
            {
                Grid lineTmp = lineGridList[i] as Grid;
                if (lineTmp.Curve.GetType() != typeof(Line))
                {
                    continue;
                }

                XYZ startPoint = lineTmp.Curve.GetEndPoint(0);
                XYZ endPoint = lineTmp.Curve.GetEndPoint(1);
                if (center.IsAlmostEqualTo(startPoint, 0.001) ||
                    center.IsAlmostEqualTo(endPoint, 0.001))   //对圆心进行比较的域值
                {
                    SetComparisonResult result = lineTmp.Curve.Intersect(arcGrid.Curve);
                    if (SetComparisonResult.Overlap == result)
                    {
                        axis.Push_Back(lineTmp, GridArrayType.eIntersection);
                    }
                }
            }
            return axis.Size(GridArrayType.eIntersection) >= 2;
        }


        /// <summary>
        /// 判断是否可与其轴网构成弧形平行轴--放射轴网配置使用
        /// </summary>
        private bool FindPolarAxisParallelCurve(GfcAxis axis, List<Element> seg, Grid arcGrid)
        {
            // Other arcs of the same-center group are accepted when both of their endpoints pass
            // CircularArc3d.IsInside with tolerance 1e-6, that is, when they lie within the full
            // circle of the seed arc. The seed itself is skipped by id.
            Arc arc = arcGrid.Curve as Arc;
            Curve3d tempCurve3d = GeometryConverter.ToCadCurve3d(arc);
            CircularArc3d cc3dTmp = tempCurve3d as CircularArc3d;
            Tolerance tol = new Tolerance(1e-06, 1e-06);
            for (int i = 0; i < seg.Count; i++)
            {
                Grid gridTmp = seg[i] as Grid;
                if (gridTmp.Id.IntegerValue == arcGrid.Id.IntegerValue)
                {
                    continue;
                }
                if (!cc3dTmp.IsInside(GeometryConverter.ToCadPoint3d(gridTmp.Curve.GetEndPoint(0)), tol))
                {
                    continue;
                }
                if (!cc3dTmp.IsInside(GeometryConverter.ToCadPoint3d(gridTmp.Curve.GetEndPoint(1)), tol))
                {
                    continue;
                }
                axis.Push_Back(gridTmp, GridArrayType.eParalle);
            }
            return axis.Size(GridArrayType.eParalle) >= 1;
        }


        /// <summary>
        /// 对复线轴和基线轴进行规范化--直线型基轴
        /// </summary>
        private bool IsValidateLineAxis(GfcAxis axis)
        {
            // A line axis needs at least two grids in each direction.
            if (axis.Size(GridArrayType.eParalle) < 2 || axis.Size(GridArrayType.eIntersection) < 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 对复线轴和基线轴进行规范化--放射轴网
        /// </summary>
        private bool IsValidatePolarAxis(GfcAxis axis)
        {
            // A polar axis needs at least one arc and two radial lines.
            if (axis.Size(GridArrayType.eParalle) < 1 || axis.Size(GridArrayType.eIntersection) < 2)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 去掉多余的垂直复线轴，不在轴上的图元
        /// </summary>
        private void RemoveNotIntersectParallelGrid(GfcAxis axis)
        {
            // A parallel grid is kept only when it Overlaps at least one intersection grid.
            // Removals are collected first and applied after the scan, because the loop indexes
            // into the same set it would otherwise shrink.
            List<Element> removeGrid = new List<Element>();
            for (int i = 0; i < axis.Size(GridArrayType.eParalle); i++)
            {
                Element oElementI = axis.GetAt(i, GridArrayType.eParalle);
                Grid oGridI = oElementI as Grid;

                bool outIsInt = false;
                for (int j = 0; j < axis.Size(GridArrayType.eIntersection); j++)
                {
                    Element oElementJ = axis.GetAt(j, GridArrayType.eIntersection);
                    Grid oGridJ = oElementJ as Grid;

                    SetComparisonResult result = oGridI.Curve.Intersect(oGridJ.Curve);

                    if (result == SetComparisonResult.Overlap)
                    {
                        outIsInt = true;
                        break;
                    }
                }
                if (!outIsInt)
                {
                    removeGrid.Add(oElementI);
                }
            }
            foreach (Element oElement in removeGrid)
            {
                Grid oGrid = oElement as Grid;
                axis.RemoveGrid(oGrid, GridArrayType.eParalle);
            }
        }

        /// <summary>
        /// From a candidate axis, builds sub-axes whose grids cross consistently and returns the
        /// single best one, or an empty list. First, every parallel grid is paired with each
        /// intersection grid it meets. The pairs are then bucketed by that count, so grids crossing
        /// the same number of base lines are considered together.
        /// </summary>
        private List<GfcAxis> GetMainAxis(GfcAxis axis)
        {
            List<GfcAxis> subAxisArray = new List<GfcAxis>();
            //初步配置，获取最多数量的参与造线轴网和基轴集合
            Dictionary<int, List<AxisGene>> axisGeneDic = new Dictionary<int, List<AxisGene>>();
            for (int i = 0; i < axis.Size(GridArrayType.eParalle); i++)
            {
                Grid gridMultiple = axis.GetAt(i, GridArrayType.eParalle);
                List<AxisGene> geneTwice = new List<AxisGene>();
                for (int j = 0; j < axis.Size(GridArrayType.eIntersection); j++)
                {
                    Grid gridBase = axis.GetAt(j, GridArrayType.eIntersection);
                    IntersectionResultArray result = new IntersectionResultArray();
                    // Here any intersection point counts, unlike the Overlap test used further on.
                    gridMultiple.Curve.Intersect(gridBase.Curve, out result);

                    if (result != null && result.Size > 0)
                    {
                        AxisGene gene = new AxisGene();
                        gene.paralleGrid = gridMultiple;
                        gene.intersectGrid = gridBase;
                        geneTwice.Add(gene);
                    }
                }
                int geneCount = geneTwice.Count;
                // An existing count gets the new pairs appended. A parallel grid that meets no
                // intersection grid creates an empty bucket, which is skipped later because its
                // grid sets are empty.
                if (axisGeneDic.Keys.Contains(geneCount))
                {
                    foreach (AxisGene gene in geneTwice)
                    {
                        axisGeneDic[geneCount].Add(gene);
                    }
                }
                else
                {
                    axisGeneDic.Add(geneTwice.Count, geneTwice);
                }
            }

            //完整配置，轴网和基轴不在相同线上，得到的结果为最大化的参与造线轴网
            //使用整理得到的结果重新配置
            int iMaxValue = 0;
            // Each bucket becomes one candidate. iMaxValue holds the grid count of the candidate
            // kept so far and dMaxLength its extent length; an iMaxValue of zero means nothing has
            // been kept yet.
            double dMaxLength = 0;
            foreach (int iKey in axisGeneDic.Keys)
            {
                List<Grid> lstGm = new List<Grid>();
                List<Grid> lstGb = new List<Grid>();

                // The bucket's distinct parallel grids and base grids are collected, matched by
                // element id.
                foreach (AxisGene gene in axisGeneDic[iKey])
                {
                    if (!lstGm.Exists(x => x.Id == gene.paralleGrid.Id))
                    {
                        lstGm.Add(gene.paralleGrid);
                    }
                    if (!lstGb.Exists(x => x.Id == gene.intersectGrid.Id))
                    {
                        lstGb.Add(gene.intersectGrid);
                    }
                }

                //移除多余的基线轴
                for (int i = lstGb.Count - 1; i >= 0; i--)
                {
                    // The loop runs backwards because it removes from lstGb. Any base grid that
                    // fails to Overlap even one of the bucket's parallel grids is dropped.
                    Grid gridB = lstGb[i];
                    for (int j = 0; j < lstGm.Count; j++)
                    {
                        Grid gridM = lstGm[j];
                        IntersectionResultArray result = new IntersectionResultArray();
                        SetComparisonResult compare = gridB.Curve.Intersect(gridM.Curve, out result);
                        if (compare != SetComparisonResult.Overlap)
                        {
                            lstGb.Remove(gridB);
                            break;
                        }
                    }
                }
                if (lstGm.Count == 0 || lstGb.Count == 0)
                {
                    continue;
                }
                //添加相交于其它基轴的参与造线轴网
                Grid firFirstGm = lstGm.First();
                Grid firFirstGb = lstGb.First();

                //获取满足条件的 参与造线轴
                foreach (Grid gridM in axis.GetParalleGrids())
                {
                    // Other straight parallel grids of the whole candidate join when they are
                    // parallel to the reference and Overlap every kept base. The Line type test
                    // skips arcs, so for a polar axis this step adds nothing.
                    Grid gridM2 = gridM;
                    if (lstGm.Contains(gridM) || gridM2.Curve.GetType() != typeof(Line))
                    {
                        continue;
                    }
                    Line lineM2 = gridM2.Curve as Line;
                    if (GeometryUtil.IsParallel(lineM2, firFirstGm.Curve, null, null, null))
                    {
                        bool crossesAll = true;
                        foreach (Grid gridB in lstGb)
                        {
                            IntersectionResultArray result = new IntersectionResultArray();
                            SetComparisonResult compare = gridB.Curve.Intersect(lineM2, out result);
                            if (compare != SetComparisonResult.Overlap)
                            {
                                crossesAll = false;
                                break;
                            }
                        }
                        if (crossesAll)
                        {
                            lstGm.Add(gridM2);
                        }
                    }
                }
                //获取满足条件的 基轴
                foreach (Grid gridB in axis.GetIntersectionGrids())
                {
                    // The same rule applies to bases: a base must be parallel to the first kept
                    // base and Overlap every grid in lstGm, including the grids just added.
                    Grid gridB2 = gridB;
                    if (lstGb.Contains(gridB) || gridB2.Curve.GetType() != typeof(Line))
                    {
                        continue;
                    }
                    Line lineB = gridB2.Curve as Line;
                    if (GeometryUtil.IsParallel(lineB, firFirstGb.Curve, null, null, null))
                    {
                        bool crossesAll = true;
                        foreach (Grid gridM in lstGm)
                        {
                            IntersectionResultArray result = new IntersectionResultArray();
                            SetComparisonResult compare = gridM.Curve.Intersect(lineB, out result);
                            if (compare != SetComparisonResult.Overlap)
                            {
                                crossesAll = false;
                                break;
                            }
                        }
                        if (crossesAll)
                        {
                            lstGb.Add(gridB);
                        }
                    }
                }

                // The rebuilt candidate is checked with the validity rule for its own axis type.
                GfcAxis newAxis = new GfcAxis(lstGm, lstGb, axis.GridType);
                bool isValid = false;
                if (newAxis.GridType == AxisType.eLineAxis)
                {
                    isValid = IsValidateLineAxis(newAxis);
                }
                else
                {
                    isValid = IsValidatePolarAxis(newAxis);
                }
                if (isValid)      // 轴线封闭匹配
                {
                    //计算距离，获取
                    XYZ startPo = null;
                    XYZ endPo = null;
                    if (newAxis.GridType == AxisType.eLineAxis)
                    {
                        // The extent is computed only for line axes. Polar candidates leave both
                        // points null and are compared by grid count alone.
                        AxisUtils.GetAxisExtent(newAxis, ref startPo, ref endPo, Transform.Identity);
                    }
                    if (iMaxValue == 0)
                    {
                        if (null != startPo && null != endPo)
                        {
                            dMaxLength = startPo.DistanceTo(endPo);
                        }

                        iMaxValue = lstGm.Count + lstGb.Count;
                        subAxisArray.Add(newAxis);
                    }
                    else
                    {
                        if (null != startPo && null != endPo)
                        {
                            // A later candidate replaces the kept one if its extent is longer, or
                            // if it is less than 0.1 shorter and has more grids. Example: kept
                            // 30.0 with 6 grids, candidate 29.95 with 7 grids; 0.05 < 0.1 and 7 >
                            // 6, so it replaces the kept one and dMaxLength becomes 29.95. Every
                            // replacement clears the list first, so the result holds at most one
                            // axis.
                            if (startPo.DistanceTo(endPo) > dMaxLength)
                            {
                                subAxisArray.Clear();
                                subAxisArray.Add(newAxis);

                                dMaxLength = startPo.DistanceTo(endPo);
                                iMaxValue = lstGm.Count + lstGb.Count;
                            }
                            else if (dMaxLength - startPo.DistanceTo(endPo) < 0.1
                                  && lstGm.Count + lstGb.Count > iMaxValue)
                            {
                                subAxisArray.Clear();
                                subAxisArray.Add(newAxis);

                                dMaxLength = startPo.DistanceTo(endPo);
                                iMaxValue = lstGm.Count + lstGb.Count;
                            }
                        }
                        else if (lstGm.Count + lstGb.Count > iMaxValue)
                        {
                            subAxisArray.Clear();
                            subAxisArray.Add(newAxis);

                            iMaxValue = lstGm.Count + lstGb.Count;
                        }
                    }

                }
            }

            return subAxisArray;
        }

        //将主基轴网和平行块轴进行分类
        private List<GfcAxis> DecomposeAxis(GfcAxis axis)
        {
            // Splits the intersection grids into families of parallel lines, comparing each grid
            // with the first member of every family. For example, a seed crossed by four
            // perpendicular lines and two diagonal ones gives two families. Each family is paired
            // with all parallel grids, then pruned, validated and passed to GetMainAxis, so one
            // candidate can yield one axis per family.
            List<GfcAxis> subAxisArray = new List<GfcAxis>();

            List<Grid> paralleList = axis.GetParalleGrids();
            List<List<Grid>> intersectionList = new List<List<Grid>>();    // 根据轴线的位置前提下归位，例如：1，1/D
            List<Grid> intGridList = axis.GetIntersectionGrids();
            foreach (Grid gridTmp in intGridList)
            {
                bool isParallel = false;
                Curve curveTmp = gridTmp.Curve;
                foreach (List<Grid> subTemp in intersectionList)
                {
                    if (subTemp.Count >= 1)
                    {
                        Grid gridSubTmp = subTemp[0];
                        if (GeometryUtil.IsParallel(gridTmp.Curve, gridSubTmp.Curve, null, null, null))
                        {
                            subTemp.Add(gridTmp);
                            isParallel = true;
                            break;
                        }
                    }
                }
                if (!isParallel)
                {
                    List<Grid> subTemp = new List<Grid>();
                    subTemp.Add(gridTmp);
                    intersectionList.Add(subTemp);
                }
            }

            GfcAxis axisTemp;
            List<GfcAxis> subAxisList;
            foreach (List<Grid> groupTmp in intersectionList)
            {
                axisTemp = new GfcAxis(paralleList, groupTmp, AxisType.eLineAxis);

                RemoveNotIntersectParallelGrid(axisTemp);   // 移除非圆点接头的轴网
                if (!IsValidateLineAxis(axisTemp))
                {
                    continue;
                }

                // An exception in GetMainAxis loses only that family; the remaining families are
                // still processed.
                try
                {
                    subAxisList = GetMainAxis(axisTemp);
                    foreach (GfcAxis axisTmp in subAxisList)
                    {
                        subAxisArray.Add(axisTmp);
                    }
                }
                catch (Exception ex)
                {
                    string ss = ex.Message;
                }
            }
            return subAxisArray;
        }

        /// <summary>
        /// Claims every grid of the accepted axes in GridBuffList, matching by element id so each
        /// grid is recorded once. Claimed grids are skipped as seeds in both passes and as partners
        /// in the line searches.
        /// </summary>
        private void SetBufferList(List<GfcAxis> axises)
        {
            foreach (GfcAxis axis in axises)
            {
                List<Grid> paralleList = axis.GetParalleGrids();
                List<Grid> intersectionList = axis.GetIntersectionGrids();

                foreach (Grid item in paralleList)
                {
                    if (!GridBuffList.Exists(x => x.Id == item.Id))
                    {
                        GridBuffList.Add(item);
                    }
                }
                foreach (Grid item in intersectionList)
                {
                    if (!GridBuffList.Exists(x => x.Id == item.Id))
                    {
                        GridBuffList.Add(item);
                    }
                }
            }
        }

        private void SetDiscardList(List<GfcAxis> subAxisList, List<Element> preList)
        {
        }

        /// <summary>
        /// 获取遗漏的非轴线
        /// </summary>
        public void GetAssistAxisList(ref List<Element> labelGrids, ref List<Element> unLabelGrids)
        {
            // Requires Analysis to have assigned GridList. labelGrids receives every grid that no
            // accepted axis claimed.
            labelGrids = new List<Element>(GridList);

            //先把没用过的轴网全部标记到标示层
            foreach (Element e in GridBuffList)
            {
                if (labelGrids.Contains(e))
                {
                    labelGrids.Remove(e);
                }
            }

            //去除已经处理过的轴网在矩形轴网范围内的直线
            {
                // Filtering works on the copy labelGrids2, and labelGrids is returned with all
                // unclaimed grids. A straight unclaimed grid is taken out of the copy when both of
                // its endpoints, converted with DUT_MILLIMETERS and using X and Y only, fall
                // inside the ParallelogramExtent of some line axis.
                List<Element> labelGrids2 = new List<Element>(labelGrids);
                for (int i = labelGrids2.Count - 1; i >= 0; i--)
                {
                    Grid gridTmpA = labelGrids2[i] as Grid;
                    if (null == gridTmpA || gridTmpA.Curve.GetType() != typeof(Line))
                    {
                        continue;
                    }

                    foreach (GfcAxis axisTmp in this.LineAxisArray)
                    {
                        // A failure while testing one axis skips only that axis.
                        try
                        {
                            BoundBlock2d boundBox = axisTmp.ParallelogramExtent;
                            if (boundBox.Contains(new Point2d(
                                UnitConverter.CovertFromAPI(gridTmpA.Curve.GetEndPoint(0).X, DisplayUnitType.DUT_MILLIMETERS),
                                UnitConverter.CovertFromAPI(gridTmpA.Curve.GetEndPoint(0).Y, DisplayUnitType.DUT_MILLIMETERS))) &&
                                boundBox.Contains(new Point2d(
                                UnitConverter.CovertFromAPI(gridTmpA.Curve.GetEndPoint(1).X, DisplayUnitType.DUT_MILLIMETERS),
                                UnitConverter.CovertFromAPI(gridTmpA.Curve.GetEndPoint(1).Y, DisplayUnitType.DUT_MILLIMETERS))))
                            {
                                labelGrids2.Remove(gridTmpA);
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // unLabelGrids is appended to, not reassigned, so the caller must pass an existing
                // list. A claimed grid that meets at least one remaining grid in the copy is added
                // once, after which the search moves on to the next claimed grid.
                if (labelGrids2.Count > 0)
                {
                    for (int i = 0; i < GridBuffList.Count; i++)
                    {
                        Grid gridTmpB = GridBuffList.ElementAt(i) as Grid;
                        if (null == gridTmpB)
                        {
                            continue;
                        }
                        for (int j = 0; j < labelGrids2.Count; j++)
                        {
                            Grid gridJ = labelGrids2[j] as Grid;
                            if (null == gridJ)
                            {
                                continue;
                            }
                            IntersectionResultArray result = new IntersectionResultArray();
                            gridJ.Curve.Intersect(gridTmpB.Curve, out result);
                            if (result != null && result.Size > 0)
                            {
                                unLabelGrids.Add(gridTmpB);
                                break;
                            }
                        }
                    }
                }

            }
        }
        #endregion
    }


}
