/*
 * Groups the Revit grids of one axis system into two lists, a parallel set and an intersection
 * set, along with an axis type and an angle. For a polar system, SortAxisLines expects arcs in the
 * parallel set and straight radial grids in the intersection set. Otherwise GetJSAxis and
 * GetKJAxis decide which list is JS and which is KJ from the angle between the first grid of each
 * list. The editing methods take a GridArrayType to pick the list, and SortAxisLines reorders both
 * lists in place. The getters return the stored lists themselves, so callers see and can change
 * the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;


namespace RevitExport.GALMEDEX
{
    public class GfcAxis
    {
        /// <summary>
        /// Only stored and returned through Angle; nothing else in this class reads it.
        /// </summary>
        private double m_dAngle;
        /// <summary>
        /// atPolarAxis switches GetJSAxis, GetKJAxis and SortAxisLines to the arc-and-radial
        /// handling; every other value uses the straight-line handling.
        /// </summary>
        private AxisType m_axisType;
        private List<Grid> m_parallelGrids;
        private List<Grid> m_IntersectionGrids;
        /// <summary>
        /// With this state both lists are empty, so GetJSAxis, GetKJAxis and the linear sort would
        /// throw on their element 0 lookups until grids are added.
        /// </summary>
        public GfcAxis()
        {
            m_axisType = AxisType.atNone;
            m_dAngle = 0;
            m_parallelGrids = new List<Grid>();
            m_IntersectionGrids = new List<Grid>();
        }
        /// <summary>
        /// Copies both lists, so later adds or removes on the caller's lists do not change this
        /// axis, though the Grid objects themselves are shared.
        /// </summary>
        public GfcAxis(List<Grid> oParallelGrids, List<Grid> oIntersectionGrids, AxisType eAxisType = AxisType.atNone)
        {
            m_axisType = eAxisType;
            m_dAngle = 0;
            m_parallelGrids = new List<Grid>(oParallelGrids);
            m_IntersectionGrids = new List<Grid>(oIntersectionGrids);
        }
        /// <summary>
        /// Changing the type only changes which branch the getters and SortAxisLines take; it does
        /// not move grids between the lists.
        /// </summary>
        public void setAxisType(AxisType axisType)
        {
            m_axisType = axisType;
        }
        public AxisType getAxisType()
        {
            return m_axisType;
        }
        public double Angle
        {
            get { return m_dAngle; }
            set { m_dAngle = value; }
        }
        /// <summary>
        /// Outside the polar case this reads element 0 of both lists, so an empty list throws
        /// ArgumentOutOfRangeException. A positive result from MathUtil.GetTwoLineAngle for the two
        /// first grids makes the parallel list JS, otherwise the intersection list is JS; when
        /// neither first grid is a Line the result is null.
        /// </summary>
        public List<Grid> GetJSAxis()  //获取JS轴线的网格，记得 JS为X轴向
        {
            if (m_axisType == AxisType.atPolarAxis) //是弧线轴网的话，没有方位轴概念
                return m_parallelGrids;

            Grid grid1 = m_parallelGrids[0];    //set KJ X为Y轴向，
            Grid grid2 = m_IntersectionGrids[0];
            Line line1 = grid1.Curve as Line;
            Line line2 = grid2.Curve as Line;
            if (line1 != null || line2 != null)
            {
                if (MathUtil.GetTwoLineAngle(line1, line2) > 0) //Set KJ放在m_IntersectionGrids ,不需要设置从小到大轴号，排序是按轴向排序
                    return m_parallelGrids; //证明相交了，那此时的leftAxis是JJ
                else
                    return m_IntersectionGrids;
            }
            return null;
        }
        public List<Grid> GetParalleGrids() //获取平行线轴列表，直线向的是平行线轴列表，弧形向的是与方位轴相交的轴列表
        {
            return m_parallelGrids;
        }
        public List<Grid> GetIntersectionGrids()//获取相交轴列表
        {
            return m_IntersectionGrids;
        }
        /// <summary>
        /// For the same state this returns whichever list GetJSAxis does not, or null in the same
        /// case; polar systems get the intersection list.
        /// </summary>
        public List<Grid> GetKJAxis()      //获取KJ轴线的网格，记得 JS为X轴向
        {
            if (m_axisType == AxisType.atPolarAxis)
            {
                return m_IntersectionGrids;
            }

            Grid grid1 = m_parallelGrids[0];    //set KJ X为Y轴向，
            Grid grid2 = m_IntersectionGrids[0];
            Line line1 = grid1.Curve as Line;
            Line line2 = grid2.Curve as Line;
            if (line1 != null || line2 != null)
            {
                if (MathUtil.GetTwoLineAngle(line1, line2) > 0) //Set KJ放在m_IntersectionGrids ,不需要设置从小到大轴号，排序是按轴向排序
                    return m_IntersectionGrids; //证明相交了，那此时的leftAxis是JJ
                else
                    return m_parallelGrids;
            }
            return null;
        }
        /// <summary>
        /// Any array type other than the two known ones gives 0.
        /// </summary>
        public int Size(GridArrayType gridArrayType) //返回轴线数量
        {
            int nVecSize = 0;
            if (gridArrayType == GridArrayType.gatParalle)
            {
                nVecSize = m_parallelGrids.Count();
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                nVecSize = m_IntersectionGrids.Count();
            }
            return nVecSize;
        }
        /// <summary>
        /// List.Remove matches by the Grid's equality rather than by Id as Push_Back does, and
        /// removes only the first match; an unknown array type returns false.
        /// </summary>
        public bool RemoveGrid(Grid oGrid, GridArrayType gridArrayType) //删除一根轴线
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                return m_parallelGrids.Remove(oGrid);
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                return m_IntersectionGrids.Remove(oGrid);
            }
            return false;
        }
        /// <summary>
        /// Out-of-range indexes and unknown array types give null instead of throwing.
        /// </summary>
        public Grid GetAt(int nIndex, GridArrayType gridArrayType) //返回指定位置轴线
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                if (nIndex >= 0 && nIndex < m_parallelGrids.Count())
                {
                    return m_parallelGrids[nIndex];
                }
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                if (nIndex >= 0 && nIndex < m_IntersectionGrids.Count())
                {
                    return m_IntersectionGrids[nIndex];
                }
            }
            return null;
        }
        public void Clear(GridArrayType gridArrayType) //删除指定类型重轴线列表
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                m_parallelGrids.Clear();
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                m_IntersectionGrids.Clear();
            }
        }
        public void ClearAll() //  删除所有轴线数量
        {
            m_parallelGrids.Clear();
            m_IntersectionGrids.Clear();
        }
        /// <summary>
        /// An out-of-range index is ignored silently, unlike a direct List.RemoveAt.
        /// </summary>
        public void ClearAt(int nIndex, GridArrayType gridArrayType)  //删除某一根轴线
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                if (nIndex >= 0 && nIndex < m_parallelGrids.Count())
                {
                    m_parallelGrids.RemoveAt(nIndex);
                }
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                if (nIndex >= 0 && nIndex < m_IntersectionGrids.Count())
                {
                    m_IntersectionGrids.RemoveAt(nIndex);
                }
            }
        }
        /// <summary>
        /// An index equal to Count appends; an index below 0 or above Count reaches List.Insert and
        /// throws ArgumentOutOfRangeException. No duplicate check is made here, unlike Push_Back.
        /// </summary>
        public void Insert(Grid grid, int nIndex, GridArrayType gridArrayType)  //指定index位置插入轴线
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                if (nIndex == m_parallelGrids.Count())
                {
                    m_parallelGrids.Add(grid);
                }
                else
                {
                    m_parallelGrids.Insert(nIndex, grid);
                }
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                if (nIndex == m_IntersectionGrids.Count())
                {
                    m_IntersectionGrids.Add(grid);
                }
                else
                {
                    m_IntersectionGrids.Insert(nIndex, grid);
                }
            }
        }
        /// <summary>
        /// Skips a grid whose Id is already in the chosen list, so adding the same grid twice keeps
        /// one copy.
        /// </summary>
        public void Push_Back(Grid grid, GridArrayType gridArrayType)  // 添加轴线
        {
            if (gridArrayType == GridArrayType.gatParalle)
            {
                if (!m_parallelGrids.Exists(x => x.Id == grid.Id))
                {
                    m_parallelGrids.Add(grid);
                }
            }
            if (gridArrayType == GridArrayType.gatIntersection)
            {
                if (!m_IntersectionGrids.Exists(x => x.Id == grid.Id))
                {
                    m_IntersectionGrids.Add(grid);
                }
            }
        }
        /// <summary>
        /// Bubble sorts both lists in place: each outer pass i carries the largest key among the
        /// first i items to position i-1. For radii 5, 3, 4 the first pass gives 3, 5, 4 and then
        /// 3, 4, 5, and the second pass finds nothing to swap.
        /// </summary>
        public void SortAxisLines() //排序轴线,如果需要的话
        {
            if (this.m_axisType == AxisType.atPolarAxis)
            {
                double pi = PI;
                XYZ center = null;

                // The center is taken from the arcs, so the radial sort below needs at least one
                // arc in the parallel set.
                int count = m_parallelGrids.Count;
                // Orders arcs by ascending radius; every parallel grid is expected to be an arc
                // here, since a non-arc curve casts to null before Radius is read.
                for (int i = count; i > 0; i--)
                {
                    for (int j = 0; j < i - 1; j++)
                    {
                        Grid grid1 = m_parallelGrids[j];
                        Grid grid2 = m_parallelGrids[j + 1];
                        Curve curve1 = grid1.Curve;
                        Curve curve2 = grid2.Curve;
                        Arc arc1 = curve1 as Arc;
                        Arc arc2 = curve2 as Arc;
                        if (arc1.Radius > arc2.Radius)
                        {
                            Grid temp = m_parallelGrids[j];
                            m_parallelGrids[j] = grid2;
                            m_parallelGrids[j + 1] = grid1;
                        }
                        // The first comparison reads the grid then at index 0, so the center comes
                        // from that arc.
                        if (center == null)
                            center = arc1.Center;
                    }
                }

                // With a single parallel grid the inner loop never runs, so the center is taken
                // here instead.
                if (center == null && m_parallelGrids.Count > 0)
                    center = (m_parallelGrids[0].Curve as Arc).Center;

                count = m_IntersectionGrids.Count;
                for (int i = count; i > 0; i--)
                {
                    for (int j = 0; j < i - 1; j++)
                    {
                        Grid grid1 = m_IntersectionGrids[j];
                        Grid grid2 = m_IntersectionGrids[j + 1];
                        Curve curve1 = grid1.Curve;
                        Curve curve2 = grid2.Curve;
                        Line line1 = curve1 as Line;
                        Line line2 = curve2 as Line;
                        // The key for each radial grid is the end lying away from the center: if
                        // end 0 is within 0.001 of the center, end 1 is used.
                        XYZ startpoint = GeometryUtil.GetEndPoint(line1, 0);
                        if (startpoint.IsAlmostEqualTo(center, 0.001))
                        {
                            startpoint = GeometryUtil.GetEndPoint(line1, 1);
                        }
                        XYZ endpoint = GeometryUtil.GetEndPoint(line2, 0);
                        if (endpoint.IsAlmostEqualTo(center, 0.001))
                        {
                            endpoint = GeometryUtil.GetEndPoint(line2, 1);
                        }

                        // Math.Atan2 returns values from -π to π. A point that lies more
                        // than 1 unit below the center has 2π added so it sorts after the others.
                        // For example, a point at (1, -2) from the center gives atan2(-2, 1) ≈ -1.107,
                        // which becomes ≈ 5.176.
                        double angle1 = Math.Atan2(startpoint.Y - center.Y, startpoint.X - center.X);
                        // For a vertical line Atan2 gives ±π/2. The
                        // case pointing downward is set to 1.5π.
                        if (MathUtil.IsAlmostEqual(startpoint.X, center.X, 1e-06))
                        {
                            // A point 3 units straight below the center gets 1.5 × 3.1415926 ≈
                            // 4.712, after the ≈ 3.14 of a point on the left. A point only 0.5
                            // below keeps its negative atan2 value: (-2, -0.5) gives ≈ -2.897 and
                            // sorts first.
                            if ((Math.Abs(center.Y - startpoint.Y) > 1) && (startpoint.Y < center.Y))     //直线和弧线不平行时
                                angle1 = 1.5 * pi;
                        }
                        else if ((Math.Abs(center.Y - startpoint.Y) > 1) && (startpoint.Y < center.Y))
                        {
                            angle1 = angle1 + pi * 2;
                        }
                        double angle2 = Math.Atan2(endpoint.Y - center.Y, endpoint.X - center.X);
                        if (MathUtil.IsAlmostEqual(endpoint.X, center.X, 1e-06))
                        {
                            if ((Math.Abs(center.Y - endpoint.Y) > 1) && (endpoint.Y < center.Y))
                                angle2 = 1.5 * pi;
                        }
                        else if ((Math.Abs(center.Y - endpoint.Y) > 1) && (endpoint.Y < center.Y))
                        {
                            angle2 = angle2 + pi * 2;
                        }
                        // Swapping on a larger angle leaves the radials in ascending order of
                        // their adjusted angle; equal angles keep their current order.
                        if (angle1 > angle2)
                        {
                            Grid temp = m_IntersectionGrids[j];
                            m_IntersectionGrids[j] = grid2;
                            m_IntersectionGrids[j + 1] = grid1;
                        }
                    }
                }
            }
            else //KJ JS 平行线轴网

            {
                // JS is sorted first, so the KJ sort then measures against the JS grid that ended
                // up first. Any exception from either call, such as a grid pair with no crossing,
                // is caught here. Sorting then stops and the lists stay as far as they got.
                try
                {
                    sortLineTypeJSGrids();
                    sortLineTypeKJGrids();
                }
                catch (Exception e)
                {
                    string message = e.Message;
                }
            }
        }
        /// <summary>
        /// The reference is the first KJ grid, extended to an unbounded line so crossings beyond
        /// its drawn ends still count.
        /// </summary>
        private void sortLineTypeJSGrids()
        {
            Grid kj = GetKJAxis()[0];
            Line lineKJ = Line.CreateBound(kj.Curve.GetEndPoint(0), kj.Curve.GetEndPoint(1));
            lineKJ.MakeUnbound();
            {
                // GetJSAxis returns the stored list itself, so the swaps below reorder the member
                // field.
                List<Grid> axis = GetJSAxis();
                int count = axis.Count;

                for (int i = count; i > 0; i--)
                {
                    for (int j = 0; j < i - 1; j++)
                    {
                        Grid grid1 = axis[j];
                        Grid grid2 = axis[j + 1];
                        Curve curve1 = grid1.Curve;
                        Curve curve2 = grid2.Curve;
                        // Each grid is rebuilt as an unbounded line through its two end points, so
                        // only the direction and position of that line matter here.
                        Line line1 = Line.CreateBound(curve1.GetEndPoint(0), curve1.GetEndPoint(1));
                        Line line2 = Line.CreateBound(curve2.GetEndPoint(0), curve2.GetEndPoint(1));
                        line1.MakeUnbound();
                        line2.MakeUnbound();
                        IntersectionResultArray itsSet = new IntersectionResultArray();
                        // Reading itsSet[0] needs a crossing; a JS grid parallel to the KJ
                        // reference yields none, and the resulting exception is caught in
                        // SortAxisLines.
                        lineKJ.Intersect(line1, out itsSet);
                        XYZ intersecPoint1 = itsSet[0].XYZPoint;
                        lineKJ.Intersect(line2, out itsSet);
                        XYZ intersecPoint2 = itsSet[0].XYZPoint;
                        // Ascending by the Y of the crossing point: crossings at Y = 10 and Y = 4
                        // are swapped so the Y = 4 grid comes first.
                        if (intersecPoint2.Y < intersecPoint1.Y)
                        {
                            Grid temp = axis[j];
                            axis[j] = grid2;
                            axis[j + 1] = grid1;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme as sortLineTypeJSGrids with roles swapped: the reference is the first JS
        /// grid after that sort, and KJ grids are ordered by the X of their crossing with it.
        /// </summary>
        private void sortLineTypeKJGrids()
        {
            Grid js = GetJSAxis()[0];
            Line lineJS = Line.CreateBound(js.Curve.GetEndPoint(0), js.Curve.GetEndPoint(1));
            lineJS.MakeUnbound();
            List<Grid> axis = GetKJAxis();
            int count = axis.Count;

            for (int i = count; i > 0; i--)
            {
                for (int j = 0; j < i - 1; j++)
                {
                    Grid grid1 = axis[j];
                    Grid grid2 = axis[j + 1];
                    IntersectionResultArray itsSet = new IntersectionResultArray();
                    Curve curve1 = grid1.Curve;
                    Curve curve2 = grid2.Curve;
                    Line line1 = Line.CreateBound(curve1.GetEndPoint(0), curve1.GetEndPoint(1));
                    Line line2 = Line.CreateBound(curve2.GetEndPoint(0), curve2.GetEndPoint(1));
                    line1.MakeUnbound();
                    line2.MakeUnbound();
                    lineJS.Intersect(line1, out itsSet);
                    XYZ intersecPoint1 = itsSet[0].XYZPoint;
                    lineJS.Intersect(line2, out itsSet);
                    XYZ intersecPoint2 = itsSet[0].XYZPoint;
                    // Ascending X; a tie keeps the current order, as the Y test does.
                    if (intersecPoint2.X < intersecPoint1.X)
                    {
                        Grid temp = axis[j];
                        axis[j] = grid2;
                        axis[j + 1] = grid1;
                    }
                }
            }
        }
        /// <summary>
        /// Seven-decimal approximation of π, used only for the 1.5π and 2π angle adjustments in the
        /// polar sort.
        /// </summary>
        private const double PI = 3.1415926;
    }
}
