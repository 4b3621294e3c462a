/*
 * Sorts Revit grid elements into axis groups and exports them: polar axes of concentric arc grids
 * crossed by radial line grids, line axes of parallel line grids crossed by other line grids, and
 * leftover grids exported one by one as assist axes. m_gridList holds the grids still free and
 * m_oGridBufList the grids claimed by some group. The find, validate and split methods move grids
 * between these two lists as groups are built, split or rejected. ConvertRawDataToGFCFormat reads
 * the axis lists and both grid lists that the two Analysis methods leave behind, so its output
 * depends on that analysis having run first.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    class GfcAxisExporter
    {
        /// <summary>
        /// Truncated value of pi, used in isTowCurveParallel to fold line angles into a half-turn
        /// range.
        /// </summary>
        private const double PI = 3.1415926;
        /// <summary>
        /// Polar axis groups: arc grids are stored as paralle grids and radial line grids as
        /// intersection grids.
        /// </summary>
        private List<GfcAxis>  m_polarAxisArray      = null;
        /// <summary>
        /// Line axis groups accepted by AnalysisLineAxisGridRawData and later exported as Cartesian
        /// axes.
        /// </summary>
        private List<GfcAxis> m_lineAxisArray = null;
        /// <summary>
        /// Grids currently claimed by some axis group, matched by element Id; grids leave it again
        /// when their group is rejected.
        /// </summary>
        private List<Element> m_oGridBufList         = null;
        /// <summary>
        /// Working copy of the grids not yet placed in an axis; analysis removes claimed grids from
        /// it, rejected groups put theirs back, and whatever is left is exported as assist axes.
        /// </summary>
        private List<Element> m_gridList             = null;
        private Revit2GFCModel.RevitData curData = null;
        public GfcAxisExporter(Revit2GFCModel.RevitData data, List<Element> gridList)
        {
            m_polarAxisArray = new List<GfcAxis>();
            m_lineAxisArray = new List<GfcAxis>();
            m_oGridBufList = new List<Element>();
            // Copying the list keeps the caller's list untouched while this class removes and
            // re-adds grids.
            this.m_gridList = new List<Element>(gridList);
            curData = data;
        }
        /// <summary>
        /// Used by ReviewPolarAxis: nPos is the index of a paralle grid in its axis, and str lists
        /// the indices of the intersection grids it overlaps, each followed by a space.
        /// </summary>
        public class Inters
        {
            public string str;
            public int    nPos;
        }
        public class Intersangle
        {
            public string str;
            public double dAngle;
        }

        /*
         * Introduction:Analyse the polar axis grids in the grid list.
         */
        public void AnalysisPolarAxisGridRawData()
        {
            // Order matters: FindPolarAxisLineGrid attaches lines only to axes that
            // FindPolarAxisArcGrid has already created, and ReviewPolarAxis splits and filters
            // what those two built.
            FindPolarAxisArcGrid();
            FindPolarAxisLineGrid();
            ReviewPolarAxis();
            LetPolarAxisInconsistentDataBack();
            
        }

        /// <summary>
        /// Tries each free line grid in turn as the start of a line axis; a grid that lands in an
        /// accepted group is claimed, so later iterations skip it both as a start grid and as a
        /// candidate member.
        /// </summary>
        public void AnalysisLineAxisGridRawData()
        {
            //Line axis points(each axis show in right angle).
            for (int index = 0; index < m_gridList.Count; ++index)
            {
                Element elemTmp = m_gridList[index];
                if (m_oGridBufList.Exists(x => x.Id == elemTmp.Id))
                {
                    //Already added.
                }
                else
                {
                    /*
                     * 1) Check if this grid is start grid.
                     * 2) Find paralle curves with it and insert them
                     *    into the axis.
                     * 3) Check if the paralle curves bind with intersect 
                     *    curves.Erase the ones that do not bind with.
                     * 4) Find intersect curves with the start grid.
                     * 5) Check if the intersect curves are really intersect
                     *    with the paralle curves,
                     * 6) Return if there is no curve valid.Return the grids 
                     *    that are excluded to the grid list.
                     * 7) Decompose the valid map into array if the valid map
                     *    consist more than one group.
                     * 8) Insert valid maps into m_lineAxisArray.
                     */
                    Grid oStartGrid = elemTmp as Grid;

                    //Skip this grid if it is not a line grid.
                    if ((oStartGrid == null) || oStartGrid.Curve as Line == null)
                        continue;
                    //Find paralle curve and intersect curve.
                    GfcAxis oAxisTmp = new GfcAxis();
                    oAxisTmp.Push_Back(oStartGrid, GridArrayType.gatParalle);
                    // Intersection grids are collected and claimed before the parallel search, so
                    // FindLineAxisParallePart passes over them.
                    FindLineAxisIntersectionPart(oAxisTmp, oStartGrid);
                    FindLineAxisParallePart(oAxisTmp, oStartGrid);
                    // Paralle grids that cross none of the found intersection grids are dropped
                    // and unclaimed before validation.
                    removeNotIntersectGrid(oAxisTmp);

                    //Decompose the line axis grid array into single valid format.
                    if (isValidateAxis(oAxisTmp))
                    {
                        // The axis can split into several accepted groups; the start grid is
                        // claimed only when at least one of them survives.
                        List<GfcAxis> oAxisArray = decomposeLineTypeAxis(oAxisTmp);
                        if (oAxisArray.Count > 0)
                        {
                            for (int i = 0; i < oAxisArray.Count; ++i)
                                m_lineAxisArray.Add(oAxisArray[i]);
                            if (!m_oGridBufList.Exists(x => x.Id == elemTmp.Id))
                                m_oGridBufList.Add(elemTmp);
                        }
                    }
                }
            }
            // Claimed grids leave m_gridList only after the loop, so the index-based loop above
            // walks a list that never shrinks.
            for (int index = 0; index < m_oGridBufList.Count; ++index)
                m_gridList.Remove(m_oGridBufList[index]);
        }
        /*
         * Check if the axis is valid or not.
         * The axis MUST have at least 2 paralle axes and 2 intersection axes.
         * Let back if not.
         */
        private bool isValidateAxis(GfcAxis axis)
        {
            // On rejection every grid of the axis is handed back: re-added to m_gridList if absent
            // and dropped from m_oGridBufList. Example: 3 paralle grids and 1 intersection grid
            // fail the second test, and all 4 return.
            if ((axis.Size(GridArrayType.gatParalle) < 2) ||
                (axis.Size(GridArrayType.gatIntersection) < 2))
            {
                for (int index = 0; index < axis.Size(GridArrayType.gatParalle); ++index)
                {
                    Element oElemGrid = axis.GetAt(index, GridArrayType.gatParalle);
                    if (!m_gridList.Exists(x => x.Id == oElemGrid.Id))
                        m_gridList.Add(oElemGrid);
                    m_oGridBufList.Remove(oElemGrid);
                }
                for (int index = 0; index < axis.Size(GridArrayType.gatIntersection); ++index)
                {
                    Element oElemGrid = axis.GetAt(index, GridArrayType.gatIntersection);
                    if (!m_gridList.Exists(x => x.Id == oElemGrid.Id))
                        m_gridList.Add(oElemGrid);
                    m_oGridBufList.Remove(oElemGrid);
                }
                return false;
            }
            return true;
        }
        /*
         * It will check every paralle grid and remove the ones 
         * that are not intersected with any intersection grids
         * from the axis.
         */
        private void removeNotIntersectGrid(GfcAxis axis)
        {
            // Grids to drop are gathered first and removed after the scan, since removing during
            // the index loop over the axis would shift the indices.
            List<Element> notIntersectList = new List<Element>();
            for (int paraleIndex = 0; paraleIndex < axis.Size(GridArrayType.gatParalle); ++paraleIndex)
            {
                Element oParaleElement = axis.GetAt(paraleIndex, GridArrayType.gatParalle);
                Grid oParaleGrid = (Grid)oParaleElement;
                bool isIntersect = false;
                for (int intersectIndex = 0; intersectIndex < axis.Size(GridArrayType.gatIntersection); ++intersectIndex)
                {
                    Grid oIntersectGrid = axis.GetAt(intersectIndex, GridArrayType.gatIntersection);
                    // Only an Overlap result counts as a crossing here; any other comparison
                    // result leaves the grid unmatched.
                    if (SetComparisonResult.Overlap == oParaleGrid.Curve.Intersect(oIntersectGrid.Curve))
                    {
                        isIntersect = true;
                        break;
                    }
                }
                if (!isIntersect)
                    notIntersectList.Add(oParaleElement);
            }
            foreach (Element element in notIntersectList)
            {
                // A dropped grid is also unclaimed, so it can join another group.
                m_oGridBufList.Remove(element);
                Grid oGrid = element as Grid;
                axis.RemoveGrid(oGrid, GridArrayType.gatParalle);
            }
        }
        /// <summary>
        /// Splits an axis by how many intersection grids each paralle grid crosses. Example: A and
        /// B each cross X and Y, and C crosses only X; key 2 gives A and B with X and Y and is
        /// accepted, while key 1 gives C with X and is rejected, which hands C and X back.
        /// </summary>
        private List<GfcAxis> decomposeParalleGrids(GfcAxis axis)
        {
            List<GfcAxis> axisArray = new List<GfcAxis>();
            Dictionary<int, List<AxisGene>> oGeneKeyMap = new Dictionary<int, List<AxisGene>>();
            for (int paralleIndex = 0; paralleIndex < axis.Size(GridArrayType.gatParalle); ++paralleIndex)
            {
                Grid oParalleGrid = axis.GetAt(paralleIndex, GridArrayType.gatParalle);
                List<AxisGene> oAxisGeneArray = new List<AxisGene>();
                //Decompose the axis in gene format.
                for (int intersectIndex = 0; intersectIndex < axis.Size(GridArrayType.gatIntersection); ++intersectIndex)
                {
                    Grid oIntersectGrid = axis.GetAt(intersectIndex, GridArrayType.gatIntersection);
                    IntersectionResultArray iRst = new IntersectionResultArray();
                    // Here Intersect fills a result array, and any non-empty array counts as a
                    // crossing.
                    oParalleGrid.Curve.Intersect(oIntersectGrid.Curve, out iRst);
                    if ((iRst != null) && (iRst.Size > 0))
                    {
                        AxisGene oAxisGene;
                        oAxisGene.oParalleGrid = oParalleGrid;
                        oAxisGene.oIntersectGrid = oIntersectGrid;
                        oAxisGeneArray.Add(oAxisGene);
                    }
                }
                //Insert to 2 dimension map according to the 1st dimension key 
                //that is the size of intersection grids.
                int nSize = oAxisGeneArray.Count;
                // Grouping is by count alone, so paralle grids crossing different intersection
                // grids of equal number share one group. A grid crossing nothing contributes no
                // genes, so key 0 holds an empty list and yields an empty, rejected axis.
                if (oGeneKeyMap.Keys.Contains(nSize))
                {
                    foreach(AxisGene oAxisGene in oAxisGeneArray)
                        oGeneKeyMap[nSize].Add(oAxisGene);
                }
                else
                {
                    // The gene list itself becomes the map value, and later grids with the same
                    // count append to it.
                    oGeneKeyMap.Add(oAxisGeneArray.Count, oAxisGeneArray);
                }
            }
            //Insert into gfc axis format.
            
            foreach (KeyValuePair<int, List<AxisGene>> item in oGeneKeyMap)
            {
                List<Grid> oParalleGridArray = new List<Grid>();
                List<Grid> oIntersectGridArray = new List<Grid>();
                foreach (AxisGene oAxisGene in item.Value)
                {
                    if (!oParalleGridArray.Exists(x => x.Id == oAxisGene.oParalleGrid.Id))
                        oParalleGridArray.Add(oAxisGene.oParalleGrid);
                    if (!oIntersectGridArray.Exists(x => x.Id == oAxisGene.oIntersectGrid.Id))
                        oIntersectGridArray.Add(oAxisGene.oIntersectGrid);
                }
                //Add all grids that are paralle with this group.
                //Add all the grids into the array.
                if (oParalleGridArray.Count > 0)
                {
                    // Further members come from claimed grids parallel to the group's first grid
                    // that cross exactly as many of the group's intersection grids as the key.
                    Grid oRandomGrid = oParalleGridArray[0];
                    foreach (Element element in m_oGridBufList)
                    {
                        Grid oParaleGrid = element as Grid;
                        //Skip this grid if it is not Paralle.
                        if ((oParaleGrid == null) || (!isTowCurveParallel(oParaleGrid.Curve, oRandomGrid.Curve)))
                            continue;
                        //Skip this curve if already added.
                        if (oParalleGridArray.Exists(x => x.Id == oParaleGrid.Id))
                            continue;
                        //Check if meet the standard.
                        int nExistGridCount = 0;
                        foreach (Grid oItsmGrid in oIntersectGridArray)
                        {
                            IntersectionResultArray oInterRst = new IntersectionResultArray();
                            oParaleGrid.Curve.Intersect(oItsmGrid.Curve, out oInterRst);
                            if ((oInterRst != null) && (oInterRst.Size > 0))
                                ++nExistGridCount;
                        }
                        if (nExistGridCount == item.Key)
                            oParalleGridArray.Add(oParaleGrid);
                    }
                }

                GfcAxis oNewAxis = new GfcAxis(oParalleGridArray, oIntersectGridArray, AxisType.atNone);
                // A rejected group hands its grids back through isValidateAxis;
                // decomposeLineTypeAxis reclaims any that an accepted group still holds.
                if (isValidateAxis(oNewAxis))
                    axisArray.Add(oNewAxis);
            }
            return axisArray;
        }
        /// <summary>
        /// Returns a new, empty list for any axis.
        /// </summary>
        private List<GfcAxis> decomposeIntersectGrids(GfcAxis axis)
        {
            List<GfcAxis> axisArray = new List<GfcAxis>();
            return axisArray;
        }

        /// <summary>
        /// Splits the intersection grids into families of mutually parallel lines, pairs each
        /// family with all the paralle grids, then prunes, validates and splits each pair by
        /// crossing count. Example: a start grid crossed by two vertical and two diagonal lines
        /// gives two families, each tested as its own axis.
        /// </summary>
        private List<GfcAxis> decomposeLineTypeAxis(GfcAxis axis)
        {
            List<GfcAxis> axisArray = new List<GfcAxis>();

            //Already valid axis;
            List<Grid> paralleArray = axis.GetParalleGrids();
            //Divide the banch into array.
            List<List<Grid>> intersectDecomposeArray = new List<List<Grid>>();
            foreach (Grid oIntersectGrid in axis.GetIntersectionGrids())
            {
                // Set when the grid joins an existing family; membership is tested only against
                // each family's first grid.
                bool notMatch = false;
                Curve intersectCurve = oIntersectGrid.Curve;
                foreach (List<Grid> axisArr in intersectDecomposeArray)
                {
                    if (axisArr.Count < 1)
                        continue;
                    Grid axisMasterGird = axisArr[0];
                    if (isTowCurveParallel(oIntersectGrid.Curve, axisMasterGird.Curve))
                    {
                        axisArr.Add(oIntersectGrid);
                        notMatch = true;
                        break;
                    }
                }
                if (notMatch)
                    continue;
                List<Grid> doItscmArr = new List<Grid>();
                doItscmArr.Add(oIntersectGrid);
                intersectDecomposeArray.Add(doItscmArr);
            }
            foreach (List<Grid> axisArr in intersectDecomposeArray)
            {
                GfcAxis oNewAxis = new GfcAxis(paralleArray, axisArr, AxisType.atNone);
                // Pruning against this family alone drops paralle grids that cross none of its
                // lines.
                removeNotIntersectGrid(oNewAxis);
                if (isValidateAxis(oNewAxis))
                {
                    // An exception from decomposeParalleGrids discards only this family's results,
                    // and the remaining families are still processed.
                    try //if 中有异常抛出时，并不认为异常
                    {
                        List<GfcAxis> paralleDecomposeArray = decomposeParalleGrids(oNewAxis);
                        foreach (GfcAxis oAxis in paralleDecomposeArray)
                            axisArray.Add(oAxis);
                    }
                    catch (Exception e)
                    {
                        string strLog = e.Message;
                    }
                }
            }
            // Grids of accepted axes stay claimed, even if a rejected group gave them back.
            foreach (GfcAxis oAxis in axisArray)
            {
                foreach (Grid oGrid in oAxis.GetParalleGrids())
                    if (!m_oGridBufList.Exists(x => x.Id == oGrid.Id))
                        m_oGridBufList.Add(oGrid);
                foreach (Grid oGrid in oAxis.GetIntersectionGrids())
                    if (!m_oGridBufList.Exists(x => x.Id == oGrid.Id))
                        m_oGridBufList.Add(oGrid);
            }
            return axisArray;
        }

        /*
         * Introduction:Find the polar(arc type) paralle axes from grid array.
         * Parameter: m_gridList:Cache for the grid array obtained from revit.
         */
        public void FindPolarAxisArcGrid()
        {
            int nGridCnt = m_gridList.Count() - 1;
            int nPolarAxisArrayCnt = 0;

            Element oElemTmp = null;
            Grid oTmpGrid = null;

            int index = 0;
            index = 0;
            // Each grid whose curve is exactly an Arc joins every polar axis whose first arc
            // shares its center and has a different radius, or starts a new axis if it joins none;
            // arcs in an axis stay sorted by ascending radius.
            for (index = 0; index < m_gridList.Count(); ++index)
            {
                oElemTmp = m_gridList[index];
                oTmpGrid = oElemTmp as Grid;
                if (null == oTmpGrid)
                {
                    continue;
                }
                Curve oGridCurve = oTmpGrid.Curve;
                //Skip if this grid is not arc type.

                if (oGridCurve.GetType() != typeof(Arc))
                {
                    continue;
                }
                Arc oTmpCurve = oGridCurve as Arc;
                if (null == oTmpCurve)
                {
                    continue;
                }
                bool bAdded = false;
                nPolarAxisArrayCnt = 0;
                for (nPolarAxisArrayCnt = 0; nPolarAxisArrayCnt < m_polarAxisArray.Count(); ++nPolarAxisArrayCnt)
                {
                    GfcAxis axisTmp = m_polarAxisArray[nPolarAxisArrayCnt];
                    Grid oMasterGrid = axisTmp.GetAt(0, GridArrayType.gatParalle);
                    if (null == oMasterGrid)
                    {
                        axisTmp.Push_Back(oTmpGrid, GridArrayType.gatParalle);
                        continue;
                    }
                    Arc oMasterArc = oMasterGrid.Curve as Arc;
                    // Centers are compared with the tolerance passed to IsAlmostEqualTo, and an
                    // arc with the same radius as the axis's first arc is kept out of that axis.
                    if (oMasterArc.Center.IsAlmostEqualTo(oTmpCurve.Center, 5) &&
                        !MathUtil.IsAlmostEqual(oMasterArc.Radius, oTmpCurve.Radius, 1e-06))
                    {
                        //Find a valid position that the arc grids are not duplicated with each other.
                        int nInsertPos = 0;
                        // Inserts before the first arc whose radius is not smaller. Example: radii
                        // 10 and 20 with a new 15 insert at position 1, giving 10, 15, 20; a new
                        // 25 finds no place, so the loop ends at 2 and the arc is appended.
                        for (nInsertPos = 0; nInsertPos < axisTmp.Size(GridArrayType.gatParalle); ++nInsertPos)
                        {
                            oMasterGrid = axisTmp.GetAt(nInsertPos, GridArrayType.gatParalle);
                            oMasterArc = oMasterGrid.Curve as Arc;
                            if (MathUtil.IsLessAndEqual(oTmpCurve.Radius, oMasterArc.Radius))
                            {
                                bAdded = true;
                                axisTmp.Insert(oTmpGrid, nInsertPos, GridArrayType.gatParalle);
                                if (m_oGridBufList.Exists(x => x.Id == oElemTmp.Id))
                                    break;
                                m_oGridBufList.Add(oElemTmp);
                                break;
                            }
                        }
                        // After an insert the size has grown past nInsertPos, so this branch runs
                        // only when the loop found no place.
                        if (nInsertPos == axisTmp.Size(GridArrayType.gatParalle))
                        {
                            bAdded = true;
                            axisTmp.Push_Back(oTmpGrid, GridArrayType.gatParalle);
                            if (!m_oGridBufList.Exists(x => x.Id == oElemTmp.Id))
                                m_oGridBufList.Add(oElemTmp);
                        }
                    }
                }
                // An arc placed in no axis becomes the first arc of a new axis.
                if (!bAdded)
                {
                    GfcAxis axisTmp = new GfcAxis();
                    axisTmp.Insert(oTmpGrid, 0, GridArrayType.gatParalle);
                    m_polarAxisArray.Add(axisTmp);
                    if (!m_oGridBufList.Exists(x => x.Id == oElemTmp.Id))
                        m_oGridBufList.Add(oElemTmp);
                }
            }
            // m_gridList is pruned only after the loop, so indices stay valid during the scan.
            foreach (Element oElem in m_oGridBufList)
            {
                m_gridList.Remove(oElem);
            }
        }
        /*
         * Introduction:Find the polar(Line type) intersection axes from grid array.
         * Parameter: m_gridList:Cache for the grid array obtained from revit.
         */
        public void FindPolarAxisLineGrid()
        {
            int nGridCnt = 0;
            int nPolarAxisArrayCnt = 0;

            Element oElemTmp = null;
            Grid oTmpGrid = null;

            nGridCnt = 0;

            // Each grid whose curve is exactly a Line becomes an intersection grid of every polar
            // axis whose first arc's center lies within 0.001 of one of the line's ends and which
            // the line does not miss; one line can join several axes.
            for (nGridCnt = 0; nGridCnt < m_gridList.Count(); ++nGridCnt)
            {
                oElemTmp = m_gridList[nGridCnt];
                oTmpGrid = oElemTmp as Grid;
                if (null == oTmpGrid)
                {
                    continue;
                }
                Curve oGridCurve = oTmpGrid.Curve;
                //Skip if this grid is not line type.
                if (oGridCurve.GetType() != typeof(Line))
                {
                    continue;
                }
                if (oTmpGrid.Curve as Line == null)
                    continue;
                nPolarAxisArrayCnt = 0;
                for (nPolarAxisArrayCnt = 0; nPolarAxisArrayCnt < m_polarAxisArray.Count(); ++nPolarAxisArrayCnt)
                {
                    GfcAxis axisTmp = m_polarAxisArray[nPolarAxisArrayCnt];
                    Grid oMasterGrid = axisTmp.GetAt(0, GridArrayType.gatParalle);
                    if (null == oMasterGrid)
                    {
                        continue;
                    }
                    // At this point every polar axis was filled only by FindPolarAxisArcGrid, so
                    // its first paralle grid is an arc.
                    Arc oMasterArc = oMasterGrid.Curve as Arc;

                    //Skip if neither end of this line is at the arc center.
                    XYZ orginPt = oMasterArc.Center;
                    XYZ startPt = GeometryUtil.GetEndPoint(oGridCurve, 0);
                    XYZ endPt = GeometryUtil.GetEndPoint(oGridCurve, 1);
                    if (!(orginPt.IsAlmostEqualTo(startPt, 0.001) || orginPt.IsAlmostEqualTo(endPt, 0.001)))
                    {
                        continue;
                    }
                    SetComparisonResult oCompRst;
                    oCompRst = oMasterArc.Intersect(oGridCurve);
                    if (oCompRst != SetComparisonResult.Disjoint)
                    {
                        axisTmp.Push_Back(oTmpGrid, GridArrayType.gatIntersection);
                        if (!m_oGridBufList.Exists(x => x.Id == oElemTmp.Id))
                            m_oGridBufList.Add(oElemTmp);
                    }
                }
            }
            // Claimed lines leave the free list; arcs claimed earlier are already gone, so
            // removing them again changes nothing.
            foreach (Element oElem in m_oGridBufList)
            {
                m_gridList.Remove(oElem);
            }
        }
        /*
         * Review all the polar axes and split each one into axes whose
         * paralle grids intersect the same intersection grids.
         */
        public void ReviewPolarAxis()
        {
            // Only the axes present at the start are examined; groups appended during the loop are
            // not split again.
            int nAxisCount = m_polarAxisArray.Count;
            GfcAxis axisTmp = null;
            for (int index = 0; index < nAxisCount; ++index)
            {
                axisTmp = m_polarAxisArray[index];
                //Check intersect status for paralle ones.
                int nParalleIndex = 0;
                string sKeyInter = null;
                List<Inters> inters = new List<Inters>();

                for (nParalleIndex = 0; nParalleIndex < axisTmp.Size(GridArrayType.gatParalle);
                    ++nParalleIndex)
                {
                    //Number of intersection grids.
                    int i = 0;
                    Grid oTmpGrid = axisTmp.GetAt(nParalleIndex, GridArrayType.gatParalle);
                    Inters items = new Inters();
                    items.nPos = nParalleIndex;
                    items.str = "";

                    for (i = 0; i < axisTmp.Size(GridArrayType.gatIntersection); ++i)
                    {
                        Grid oIntersectGrid = axisTmp.GetAt(i, GridArrayType.gatIntersection);
                        if (oTmpGrid.Curve.Intersect(oIntersectGrid.Curve) == SetComparisonResult.Overlap)
                        {
                            // Example: a paralle grid overlapping intersection grids 0 and 2 gets
                            // the key "0 2 ". Indices are appended in ascending order, so equal
                            // keys mean equal sets.
                            sKeyInter = Convert.ToString(i, 10);
                            items.str = items.str + sKeyInter + " ";
                        }
                    }
                    inters.Add(items);
                }
                List<GfcAxis> oTmpAxisArray = new List<GfcAxis>();
                int nTmpIndex = 0; 
                while (inters.Count() > 0)
                {
                    Inters nItems = inters[0]; 
                    GfcAxis oNewAxis = new GfcAxis();
                    oNewAxis.Push_Back(axisTmp.GetAt(nItems.nPos, GridArrayType.gatParalle), GridArrayType.gatParalle);
                    // Walks backwards so that RemoveAt does not shift entries still to be
                    // compared; index 0 is never removed here.
                    nTmpIndex = inters.Count() - 1; 
                    while (nTmpIndex >= 1)
                    {
                        if (string.Compare(nItems.str, inters[nTmpIndex].str) == 0) 
                        {
                            oNewAxis.Push_Back(axisTmp.GetAt(inters[nTmpIndex].nPos, GridArrayType.gatParalle), GridArrayType.gatParalle);
                            inters.RemoveAt(nTmpIndex);
                        }
                        nTmpIndex--; 
                    }
                    sKeyInter = ""; 
                    // inters[0] is still nItems here. Each space ends one index, so the trailing
                    // space flushes the last one; a key of "0 2 " adds intersection grids 0 and 2.
                    for (int nIndexTmp = 0; nIndexTmp < inters[0].str.Length; ++nIndexTmp) 
                    {
                        if (inters[0].str[nIndexTmp] != ' ') 
                        {
                            sKeyInter += inters[0].str[nIndexTmp].ToString();
                        }
                        else
                        {
                            int nGridIndex = Convert.ToInt32(sKeyInter, 10); 
                            Grid oNewGrid = axisTmp.GetAt(nGridIndex, GridArrayType.gatIntersection); 
                            oNewAxis.Push_Back(oNewGrid, GridArrayType.gatIntersection); 
                            sKeyInter = "";
                        }
                    }
                    inters.RemoveAt(0);
                    oTmpAxisArray.Add(oNewAxis);
                }
                // With a single group the original axis stays as it is; with several, the first
                // group replaces it in place and the rest go to the end of the list.
                if (oTmpAxisArray.Count() > 1)
                {
                    nTmpIndex = 0; 
                    while (nTmpIndex < oTmpAxisArray.Count())
                    {
                        if (nTmpIndex == 0)
                        {
                            m_polarAxisArray.Insert(index, oTmpAxisArray[0]);
                            m_polarAxisArray.RemoveAt(index + 1);
                        }
                        else
                        {
                            m_polarAxisArray.Add(oTmpAxisArray[nTmpIndex]);
                        }
                        nTmpIndex++;
                    }
                }
            }

            //Check resault.
            List<GfcAxis> oAxisBuf = new List<GfcAxis>(m_polarAxisArray);
            m_polarAxisArray.Clear();
            foreach (GfcAxis element in oAxisBuf)
            {
                if (isValidateAxis(element))
                    m_polarAxisArray.Add(element);
            }
        }
        /*
         * Return the grids of the polar axes that have less than 2 paralle
         * or intersection grids to the grid list and drop those axes.
         */
        public void LetPolarAxisInconsistentDataBack()
        {
            Grid oGrid = null;
            GfcAxis oAxis = null;

            int polarArrCount = m_polarAxisArray.Count() - 1;
            int i = 0;
            // Walks backwards so that RemoveAt does not skip the next axis. Intersection grids and
            // then paralle grids are inserted at the front in reverse order, so m_gridList starts
            // with the paralle grids and then the intersection grids, each in axis order; this
            // neither checks for duplicates nor changes m_oGridBufList.
            for (i = polarArrCount; i >=0; --i)
            {
                oAxis = m_polarAxisArray[i];
                if ((oAxis.Size(GridArrayType.gatIntersection) <= 1)
                    || (oAxis.Size(GridArrayType.gatParalle) <= 1))
                {
                    int j = 0;
                    for (j = oAxis.Size(GridArrayType.gatIntersection) - 1;j >= 0; --j)
                    {
                        oGrid = oAxis.GetAt(j, GridArrayType.gatIntersection);
                        m_gridList.Insert(0, oGrid);
                    }
                    for (j = oAxis.Size(GridArrayType.gatParalle) - 1; j >=0 ; --j)
                    {
                        oGrid = oAxis.GetAt(j, GridArrayType.gatParalle);
                        m_gridList.Insert(0, oGrid);
                    }
                    m_polarAxisArray.RemoveAt(i);
                }
            }

        }
        public bool FindLineAxisIntersectionPart(GfcAxis axisTmp, Grid gridTmp)
        {
            // Scans free grids not yet claimed; non-Grid elements get claimed too, so later scans
            // skip them.
            for (int index = 0; index < m_gridList.Count; ++index)
            {
                Element elemSubTmp = m_gridList[index];
                Grid oTmpGrid = elemSubTmp as Grid;
                if (m_oGridBufList.Exists(x => x.Id == elemSubTmp.Id))
                {
                    continue;
                }
                if (null == oTmpGrid)
                {
                    if (!m_oGridBufList.Exists(x => x.Id == elemSubTmp.Id))
                        m_oGridBufList.Add(elemSubTmp);
                    continue;
                }
                SetComparisonResult compRst = gridTmp.Curve.Intersect(oTmpGrid.Curve);
                // These results are skipped, and only Overlap, tested next, adds the grid.
                switch (compRst)
                {
                    case SetComparisonResult.Subset:
                        continue;
                    case SetComparisonResult.Superset:
                        continue;
                    case SetComparisonResult.Equal:
                        continue;
                }
                if (SetComparisonResult.Overlap == compRst)
                {
                    axisTmp.Push_Back(oTmpGrid, GridArrayType.gatIntersection);
                    if (!m_oGridBufList.Exists(x => x.Id == elemSubTmp.Id))
                        m_oGridBufList.Add(elemSubTmp);
                }
            }
            // Returns true when the axis holds any intersection grid, including ones it held
            // before the call.
            if (axisTmp.Size(GridArrayType.gatIntersection) > 0)
                return true;
            else
                return false;
        }
        public int FindLineAxisParallePart(GfcAxis axisTmp, Grid gridTmp)
        {
            // Returns -1 on null input or a non-line grid; otherwise returns the axis's paralle
            // count after the search.
            if (null == m_gridList || null == axisTmp || null == gridTmp || null == m_oGridBufList)
            {
                return -1;
            }
            Curve oKnownCurve = gridTmp.Curve;
            //Skip if this grid is not a line.
            Line oLine = oKnownCurve as Line;
            if (null == oLine)
            {
                return -1;
            }
            // Every free, unclaimed line grid parallel to gridTmp is added as a paralle grid and
            // claimed.
            for (int index = 0; index < m_gridList.Count; ++index)
            {
                Element oElement = m_gridList[index];
                if (m_oGridBufList.Exists(x => x.Id == oElement.Id))
                {
                    continue;
                }
                Grid oGrid = oElement as Grid;
                if ((null == oGrid) || !(oGrid.Curve is Line))
                {
                    continue;
                }
                Line oTmpCurve = oGrid.Curve as Line;
                if (!isTowCurveParallel(oTmpCurve, oLine))
                {
                    continue;
                }
                axisTmp.Push_Back(oGrid, GridArrayType.gatParalle);
                if (!m_oGridBufList.Exists(x => x.Id == oGrid.Id))
                    m_oGridBufList.Add(oGrid);
            }
            return axisTmp.Size(GridArrayType.gatParalle);
        }
        /// <summary>
        /// Compares line directions modulo pi, so opposite directions count as parallel. If the
        /// second curve is not a Line, this returns false. Any source curve other than a Line
        /// returns false.
        /// </summary>
        public bool isTowCurveParallel(Curve oSrcCurve, Curve oDestCurve)
        {
            if (oSrcCurve is Line)
            {
                if (!(oDestCurve is Line))
                {
                    return false;
                }
                Line oKnownLine = oSrcCurve as Line;
                Line oTmpLine = oDestCurve as Line;
                double dKnownRotationAngle = MathUtil.GetLineRotationAngle(oKnownLine);
                double dTmpRotationAngle = MathUtil.GetLineRotationAngle(oTmpLine);
                // Angles near 0 or PI both become 0, and negative angles gain PI, so a line and
                // its reverse get the same value. Example: -1.5707963 becomes 1.5707963.
                if (MathUtil.IsAlmostEqual(dKnownRotationAngle, 0, 1e-06)
                    || MathUtil.IsAlmostEqual(dKnownRotationAngle, PI, 1e-06))
                    dKnownRotationAngle = 0;
                else if (dKnownRotationAngle < 0)
                    dKnownRotationAngle += PI;
                if (MathUtil.IsAlmostEqual(dTmpRotationAngle, 0, 1e-06)
                    || MathUtil.IsAlmostEqual(dTmpRotationAngle, PI, 1e-06))
                    dTmpRotationAngle = 0;
                else if (dTmpRotationAngle < 0)
                    dTmpRotationAngle += PI;
                return MathUtil.IsAlmostEqual(dKnownRotationAngle, dTmpRotationAngle, 1e-06);
            }
            else
                return false;
        }
        /// <summary>
        /// Exports the polar axes, then the line axes, then each free grid, plus each claimed grid
        /// that crosses one of those, as a separate assist axis.
        /// </summary>
        public void ConvertRawDataToGFCFormat()
        {
            int index = 0;

            PolarAxisGridExporter oPolarAxisExporter = new PolarAxisGridExporter();
            CartesianAxisGridExporter oLineTypeExporter = new CartesianAxisGridExporter();

            GfcAxis oTmpAxis = null;
            //Convert Polar Axis .
            for (index = 0; index < m_polarAxisArray.Count(); ++index)
            {
                oTmpAxis = m_polarAxisArray[index];
                // One exporter instance is reloaded with each axis before its Export call.
                oPolarAxisExporter.LoadData(oTmpAxis);
                oPolarAxisExporter.Export();
            }

            //Cartesian Axis.
            for (index = 0; index < m_lineAxisArray.Count(); ++index)
            {
                // A failure on one line axis is swallowed, so the remaining axes still export.
                try
                {
                    oTmpAxis = m_lineAxisArray[index];
                    oLineTypeExporter.LoadData(oTmpAxis);
                    oLineTypeExporter.Export();
                }
                catch (Exception)
                {
                }
            }

            List<Element> oGridArray = new List<Element>(m_gridList);
            foreach (Element element in m_oGridBufList)
            {
                Grid oParalleGrid = element as Grid;
                if (null == oParalleGrid)
                    continue;
                // oGridArray grows inside its own foreach, and the break right after Add ends that
                // enumeration before it continues over the changed list; claimed grids added this
                // way can then match later claimed grids.
                foreach (Element oTmpElement in oGridArray)
                {
                    Grid oIntersectGrid = oTmpElement as Grid;
                    if (null == oIntersectGrid)
                        continue;
                    IntersectionResultArray oInteRst = new IntersectionResultArray();
                    oIntersectGrid.Curve.Intersect(oParalleGrid.Curve, out oInteRst);
                    if ((oInteRst != null) && (oInteRst.Size > 0))
                    {
                        oGridArray.Add(oParalleGrid);
                        break;
                    }
                }
            }
            //Assist Axis.
            foreach (Element element in oGridArray)
            {
                GfcAssitAxisExporterFactory oAssistAxisFactory = new GfcAssitAxisExporterFactory(element);
                oAssistAxisFactory.Run();
            }
        }
    }
}
