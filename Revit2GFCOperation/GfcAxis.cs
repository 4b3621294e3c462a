/*
 * Keeps two lists of Revit grids for one grid system, a parallel list and an intersection list,
 * plus a transform Mat that is applied to each grid curve before any angle or intersection is
 * measured. Callers fill and edit the lists through index- and Id-based helpers, then call
 * SortAxisLines to put both lists in order in place. For a polar system the parallel list holds
 * arcs and the intersection list holds radial lines, and GetStartLine picks the radial line that
 * anchors the angular sort. Otherwise GetAxisByType decides, from the angle between the first grid
 * of each list, which list counts as vertical.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class GfcAxis
    {
        public BoundBlock2d ParallelogramExtent { get; set; }
        public AxisType GridType { get; set; }   //轴网类型

        /// <summary>
        /// Starts with empty lists, no axis type and the identity transform, so curves are used as
        /// stored until Mat is set.
        /// </summary>
        public GfcAxis()
        {
            GridType = AxisType.eNone;
            ParallelGrids = new List<Grid>();
            IntersectionGrids = new List<Grid>();
            Mat = Transform.Identity;
        }

        public GfcAxis(List<Grid> parallelGrids, List<Grid> intersectionGrids, AxisType axisType = AxisType.eNone)
        {
            GridType = axisType;
            // Copies the caller's lists so later Insert or Clear calls here leave them unchanged;
            // the Grid objects themselves are shared.
            ParallelGrids = new List<Grid>(parallelGrids);
            IntersectionGrids = new List<Grid>(intersectionGrids);
            Mat = Transform.Identity;
        }

        /// <summary>
        /// 获取轴网按索引0--跨方向，1--轴方向
        /// </summary>
        public List<Grid> GetAxisByType(int type)
        {
            // For a polar system the parallel list is returned whatever type is asked for.
            if (GridType == AxisType.ePolarAxis)
            {
                return ParallelGrids;
            }

            //跨方向轴网
            var parallelGrid = ParallelGrids[0];
            //轴方向轴网
            var interGrid = IntersectionGrids[0];

            // Both lists must be non-empty, because the first grid of each is read above. Each
            // curve is moved by Mat before the angle is taken, so the test works in the
            // transformed frame.
            var line1 = parallelGrid.Curve as Line;
            var line2 = interGrid.Curve as Line;
            if (!Mat.IsIdentity)
            {
                line1 = line1.CreateTransformed(Mat) as Line;
                line2 = line2.CreateTransformed(Mat) as Line;
            }
            if (line1 != null || line2 != null)
            {
                var angle = RevitGeometryUtil.MathUtil.GetTwoLineAngle(line1, line2);
                // A positive angle from GetTwoLineAngle makes the parallel list the vertical one;
                // zero or a negative angle swaps the roles. The list returned is the live internal
                // list, so sorting it reorders this axis.
                if (angle > 0)
                {
                    if (type == GridDirectType.eVERTICAL)
                        return ParallelGrids;
                    else
                        return IntersectionGrids;
                }
                else
                {
                    if (type == GridDirectType.eVERTICAL)
                        return IntersectionGrids;
                    else
                        return ParallelGrids;
                }
            }
            // Reached only when neither first curve is a Line.
            return null;
        }

        
        /// <summary>
        /// 获取跨方向轴网
        /// </summary>
        /// <returns></returns>
        public List<Grid> GetParalleGrids()
        {
            return ParallelGrids;
        }

        /// <summary>
        /// 获取轴方向轴网
        /// </summary>
        /// <returns></returns>
        public List<Grid> GetIntersectionGrids()
        {
            return IntersectionGrids;
        }

        /// <summary>
        /// 轴网数组大小
        /// </summary>
        /// <param name="gridArrayType"></param>
        /// <returns></returns>
        public int Size(GridArrayType gridArrayType)
        {
            // Any other array type gives 0.
            var nCount = 0;
            if (gridArrayType == GridArrayType.eParalle)
            {
                nCount = ParallelGrids.Count();
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                nCount = IntersectionGrids.Count();
            }
            return nCount;
        }

        /// <summary>
        /// 获取复制grid列表
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="gridArrayType"></param>
        /// <returns></returns>
        public Grid GetAt(int nIndex, GridArrayType gridArrayType)
        {
            // An out-of-range index or another array type returns null rather than throwing.
            if (gridArrayType == GridArrayType.eParalle && nIndex >= 0 && nIndex < ParallelGrids.Count())
            {
                return ParallelGrids[nIndex];
            }
            if (gridArrayType == GridArrayType.eIntersection && nIndex >= 0 && nIndex < IntersectionGrids.Count())
            {
                return IntersectionGrids[nIndex];
            }
            return null;
        }

        /// <summary>
        /// 插入轴线
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="nIndex"></param>
        /// <param name="gridArrayType"></param>
        public void Insert(Grid grid, int nIndex, GridArrayType gridArrayType)
        {
            if (gridArrayType == GridArrayType.eParalle)
            {
                // An index equal to Count appends. Any other index goes to List.Insert, which
                // throws when the index is negative or above Count.
                if (nIndex == ParallelGrids.Count())
                {
                    ParallelGrids.Add(grid);
                }
                else
                {
                    ParallelGrids.Insert(nIndex, grid);
                }
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                if (nIndex == IntersectionGrids.Count())
                {
                    IntersectionGrids.Add(grid);
                }
                else
                {
                    IntersectionGrids.Insert(nIndex, grid);
                }
            }
        }

        /// <summary>
        /// 判断grid在arrayType数组中是否存在，提取方法
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="gridArrayType"></param>
        public void Push_Back(Grid grid, GridArrayType gridArrayType)
        {
            if (gridArrayType == GridArrayType.eParalle)
            {
                // Duplicates are judged by element Id, so a second Grid object with the same Id is
                // not added.
                if (!ParallelGrids.Exists(x => x.Id == grid.Id))
                {
                    ParallelGrids.Add(grid);
                }
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                if (!IntersectionGrids.Exists(x => x.Id == grid.Id))
                {
                    IntersectionGrids.Add(grid);
                }
            }
        }

        /// <summary>
        /// bool GfcAxis::removeGrid(const Revit::IFCEntities::AxisEntity::GridPointer &oGrid,
        ///const Revit::IFCEntities::GridArray::GridArrayType &gridArrayType) 
        /// </summary>
        /// <param name="oGrid"></param>
        /// <param name="gridArrayType"></param>
        /// <returns></returns>
        public bool RemoveGrid(Grid oGrid, GridArrayType gridArrayType)
        {
            if (gridArrayType == GridArrayType.eParalle)
            {
                // Remove uses the list's own equality for Grid, not the Id match used by
                // Push_Back, and drops only the first match.
                if (ParallelGrids.Remove(oGrid))
                {
                    return true;
                }
                return false;
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                if (IntersectionGrids.Remove(oGrid))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 某个索引处移除external grid
        /// </summary>
        /// <param name="nIndex"></param>
        /// <param name="gridArrayType"></param>
        public void ClearAt(int nIndex, GridArrayType gridArrayType)
        {
            if (gridArrayType == GridArrayType.eParalle)
            {
                // An out-of-range index is ignored.
                if (nIndex >= 0 && nIndex < ParallelGrids.Count())
                {
                    ParallelGrids.RemoveAt(nIndex);
                }
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                if (nIndex >= 0 && nIndex < IntersectionGrids.Count())
                {
                    IntersectionGrids.RemoveAt(nIndex);
                }
            }
        }

        /// <summary>
        /// 移除所有轴线
        /// </summary>
        /// <param name="gridArrayType"></param>
        public void Clear(GridArrayType gridArrayType)
        {
            if (gridArrayType == GridArrayType.eParalle)
            {
                ParallelGrids.Clear();
            }
            if (gridArrayType == GridArrayType.eIntersection)
            {
                IntersectionGrids.Clear();
            }
        }

        /// <summary>
        /// 清除所有轴线
        /// </summary>
        public void ClearAll()
        {
            ParallelGrids.Clear();
            IntersectionGrids.Clear();
        }

        /// <summary>
        /// 柱网-轴网草图左下角跨方向（竖向轴-轴向-ParallelGrid）开始轴网线
        /// </summary>
        /// <returns></returns>
        private Line GetStartLine()
        {
            // Needs the first parallel grid to be an arc and every intersection grid to be a line.
            // Returns null when the arc tests at the end cannot decide.
            Line line = null;
            var c = ParallelGrids.First().Curve as Arc;//老版本测试用的第一根画的是arc
            if (!Mat.IsIdentity)
            {
                c = c.CreateTransformed(Mat) as Arc;
            }
            var center = c.Center;
            var v = new XYZ(0, 0, -1);
            var refX = new XYZ(1, 0, 0);
            var vDic = new Dictionary<int, double>();
            for (int i = 0; i < IntersectionGrids.Count; i++)
            {
                var grid = IntersectionGrids[i];
                var l = grid.Curve as Line;
                if (!Mat.IsIdentity)
                {
                    l = l.CreateTransformed(Mat) as Line;
                }
                var direction = l.Direction;
                // Radial lines that end at the centre are flipped, so every direction points
                // outward from it.
                if (l.GetEndPoint(1).IsAlmostEqualTo(center, 0.001))
                {
                    direction = -direction;
                }
                // AngleOnPlaneTo about the downward normal gives the outward direction's angle in
                // degrees, from 0 up to below 360. A line pointing along +Y gives 90, and one
                // along -Y gives 270.
                var dRadians = direction.AngleOnPlaneTo(refX, v);
                var dAngle = dRadians * 180 / Math.PI;
                vDic[i] = dAngle;
            }

            // Sorted from the largest angle to the smallest; the upper half, 0 to 180, is split
            // off next.
            var dOrder = vDic.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);
            var pick = dOrder.Where(pair => pair.Value <= 180);
            var dOrderPick = new Dictionary<int, double>();
            foreach (var p in pick)
            {
                dOrderPick.Add(p.Key, p.Value);
            }

            // With no line in the upper half, the line with the smallest angle is returned.
            if (dOrderPick.Count == 0)
            {
                line = IntersectionGrids[dOrder.Last().Key].Curve as Line;
                if (!Mat.IsIdentity)
                {
                    line = line.CreateTransformed(Mat) as Line;
                }
                return line;
            }
            var dOrder1 = dOrderPick.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);
            // near1 is the upper line with the largest angle and near2 the one with the smallest.
            // With angles 10, 170, 190 and 350, near1 is 170 and near2 is 10.
            var near1 = IntersectionGrids[dOrder1.First().Key].Curve as Line;
            var near2 = IntersectionGrids[dOrder1.Last().Key].Curve as Line;
            if (!Mat.IsIdentity)
            {
                near1 = near1.CreateTransformed(Mat) as Line;
                near2 = near2.CreateTransformed(Mat) as Line;
            }
            var pick2 = dOrder.Where(pair => pair.Value > 180);
            var dOrderPick2 = new Dictionary<int, double>();
            foreach (var p in pick2)
            {
                dOrderPick2.Add(p.Key, p.Value);
            }
            // With no line above 180, the smallest-angle line overall is returned, which is
            // near2's grid.
            if (dOrderPick2.Count == 0)
            {
                line = IntersectionGrids[dOrder.Last().Key].Curve as Line;
                if (!Mat.IsIdentity)
                {
                    line = line.CreateTransformed(Mat) as Line;
                }
                return line;
            }
            var dOrderPick3 = dOrderPick2.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);
            // farNear1 has the largest angle above 180 and farNear2 the smallest; in the example
            // these are 350 and 190.
            var farNear1 = IntersectionGrids[dOrderPick3.First().Key].Curve as Line;
            var farNear2 = IntersectionGrids[dOrderPick3.Last().Key].Curve as Line;
            if (!Mat.IsIdentity)
            {
                farNear1 = farNear1.CreateTransformed(Mat) as Line;
                farNear2 = farNear2.CreateTransformed(Mat) as Line;
            }

            IntersectionResultArray rs;
            // Each chosen line is cut with the reference arc and only the first hit is kept. In
            // the example p1, p2, p3 and p4 lie at 170, 10, 190 and 350 degrees.
            c.Intersect(near1, out rs);
            var p1 = rs[0].XYZPoint;
            c.Intersect(near2, out rs);
            var p2 = rs[0].XYZPoint;
            c.Intersect(farNear2, out rs);
            var p3 = rs[0].XYZPoint;
            c.Intersect(farNear1, out rs);
            var p4 = rs[0].XYZPoint;


            Arc arc = null, arc2 = null;
            // Equal pairs mean each half holds a single line. Two arcs from p4 to p1 are then
            // built, one through the ring's point at 0 degrees and one through its point at 180.
            if (p4.IsAlmostEqualTo(p3, 0.001) && p1.IsAlmostEqualTo(p2, 0.001))
            {
                arc = Arc.Create(p4, p1, c.Center + new XYZ(c.Radius, 0, 0));
                arc2 = Arc.Create(p4, p1, c.Center - new XYZ(c.Radius, 0, 0));
            }
            // When either pair differs, these branches overwrite the arcs. arc runs p1 to p3
            // through p4 (or p2), and arc2 runs p2 to p4 through p3 (or p1). In the example arc
            // goes from 170 to 190 the long way, through 350 and 0, while arc2 goes from 10 to 350
            // through 190 and 180.
            if (!p4.IsAlmostEqualTo(p3, 0.001))
            {
                arc = Arc.Create(p1, p3, p4);
            }
            else if (!p1.IsAlmostEqualTo(p2, 0.001))
            {
                arc = Arc.Create(p1, p3, p2);
            }
            if (!p4.IsAlmostEqualTo(p3, 0.001))
            {
                arc2 = Arc.Create(p2, p4, p3);
            }
            else if (!p1.IsAlmostEqualTo(p2, 0.001))
            {
                arc2 = Arc.Create(p2, p4, p1);
            }

            // An unbound line through the centre along X meets the ring. r3[0] is the reference
            // crossing and is compared with the first crossing of each test arc.
            var checkLine = Line.CreateBound(center, new XYZ(1, 0, 0) + center);
            checkLine.MakeUnbound();
            IntersectionResultArray r1, r2, r3;
            arc.Intersect(checkLine, out r1);
            arc2.Intersect(checkLine, out r2);
            c.Intersect(checkLine, out r3);

            // If only arc passes through that crossing, farNear2 is returned; if only arc2 does,
            // near2 is returned. In the example, if r3[0] is the ring point at 0 degrees, only arc
            // contains it, so the result is farNear2.
            if (r1[0].XYZPoint.IsAlmostEqualTo(r3[0].XYZPoint, 0.001) && !r2[0].XYZPoint.IsAlmostEqualTo(r3[0].XYZPoint, 0.001))
            {
                return farNear2;
            }
            if (!r1[0].XYZPoint.IsAlmostEqualTo(r3[0].XYZPoint, 0.001) && r2[0].XYZPoint.IsAlmostEqualTo(r3[0].XYZPoint, 0.001))
            {
                return near2;
            }

            // When both arcs or neither match, line is still null here.
            return line;
        }

        public void SortAxisLines()
        {
            if (GridType == AxisType.ePolarAxis)
            {
                // For a polar system the rings are ordered by SortArcByRadius and then reversed,
                // so they end up in the opposite of the comparer's order.
                var sortarc = new SortArcByRadius();
                ParallelGrids.Sort(sortarc.Compare);
                ParallelGrids.Reverse();

                // GetStartLine reads the first parallel arc, so it must run after the sort and
                // reverse above. The radial lines are then ordered against the line it returns.
                var orientPortion = new SortGridByAngle(GetStartLine(), Mat);
                IntersectionGrids.Sort(orientPortion.Compare);
                return;
            }

            try
            {
                // The angle test in GetAxisByType decides which list is horizontal. Both calls
                // hand back the internal lists, so the sorts below reorder this axis directly.
                var paraAxisGrids = GetAxisByType(GridDirectType.eHORIZONTAL);
                var paraAxisGrid = paraAxisGrids[0];//一定要先选出一个古定的参照线来

                var axisGrids = GetAxisByType(GridDirectType.eVERTICAL);
                // axisGrid is taken before axisGrids is sorted. The second sort is therefore
                // measured against the vertical list's original first grid, while the first sort
                // uses the horizontal list's first grid.
                var axisGrid = axisGrids[0];

                var sortInterStruct = new SortGridByIntersectionPoint(paraAxisGrid, Mat, 1);
                axisGrids.Sort(sortInterStruct.Compare);

                var sortPassStruct = new SortGridByIntersectionPoint(axisGrid, Mat, 0);
                paraAxisGrids.Sort(sortPassStruct.Compare);
            }
            catch (Exception ex)
            {
                // Any exception, such as one from an empty list or a null result from
                // GetAxisByType, is caught and the method returns normally. A failure in the
                // second sort leaves the first sort in place.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Created in each constructor. The accessor methods hand back these same list objects, not
        /// copies.
        /// </summary>
        private List<Grid> ParallelGrids { get; set; }
        private List<Grid> IntersectionGrids { get; set; }
        /// <summary>
        /// Whenever this is not the identity, it is applied to every grid curve before angles or
        /// intersections are computed. Both constructors set it to the identity.
        /// </summary>
        public Transform Mat { get; set; }
    }
}
