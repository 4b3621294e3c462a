/*
 * Holds the two families of Revit grids that make up one axis system, a parallel set and an
 * intersecting set, and puts each set into drawing order. In a polar axis the parallel set holds
 * arcs and the intersecting set holds radial lines; otherwise both sets hold straight lines.
 * Callers fill the sets through the constructors or the index and push methods, then call
 * SortAxisLines, which sorts the live lists in place with the comparers defined alongside this
 * class. GetAxisByType and GetStartLine both read the first member of each set, so each set needs
 * at least one grid before sorting.
 */
using NORMERIXRevitAPI;
using NORMERIXRevitAPI.GQI;
using RevitGeometryUtil;
using RevitGeometryUtil.GQI;
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.AutoCAD.Geometry;

namespace Revit2GFCOperation
{
	public class GfcAxis
	{
		/// <summary>
		/// In a polar axis these are arcs; GetStartLine and SortArcByRadius read their curves as
		/// Arc.
		/// </summary>
		private List<Grid> ParallelGrids { get; set; }
		/// <summary>
		/// In a polar axis these are radial lines; GetStartLine and SortGridByAngle expect them to
		/// share an end point at the arc centre.
		/// </summary>
		private List<Grid> IntersectionGrids { get; set; }

		public BoundBlock2d ParallelogramExtent { get; set; }

		public AxisType GridType { get; set; }

		public GfcAxis()
		{
			GridType = AxisType.eNone;
			ParallelGrids = new List<Grid>();
			IntersectionGrids = new List<Grid>();
		}

		public GfcAxis(List<Grid> parallelGrids, List<Grid> intersectionGrids, AxisType axisType = AxisType.eNone)
		{
			GridType = axisType;
			// The caller's lists are copied, so later Insert, Push_Back or Sort calls do not
			// change them.
			ParallelGrids = new List<Grid>(parallelGrids);
			IntersectionGrids = new List<Grid>(intersectionGrids);
		}

		/// <summary>
		/// Picks one set by the angle between the first grid of each set. With a positive angle,
		/// type 0 gives the parallel set and any other type gives the intersecting set; otherwise
		/// the roles swap. A polar axis returns the parallel set for every type. Both sets must be
		/// non-empty. The result is the live list, so sorting it reorders this object.
		/// </summary>
		public List<Grid> GetAxisByType(int type)
		{
			if (GridType == AxisType.ePolarAxis)
				return ParallelGrids;
			else
			{
				Grid firstP = ParallelGrids[0];
				Grid firstI = IntersectionGrids[0];
				Line pLine = firstP.Curve as Line;
				Line iLine = firstI.Curve as Line;
				if (pLine != null || iLine != null)
				{
					if (RevitGeometryUtil.MathUtil.GetTwoLineAngle(pLine, iLine) > 0.0)
					{
						if (type == 0)
							return ParallelGrids;
						else
							return IntersectionGrids;
					}
					else
					{
						if (type == 0)
							return IntersectionGrids;
						else
							return ParallelGrids;
					}
				}
				// Reached when neither first grid is straight; SortAxisLines then indexes a null
				// list, and its catch ends the sort.
				return null;
			}
		}
		public List<Grid> GetParalleGrids()
		{
			return ParallelGrids;
		}
		public List<Grid> GetIntersectionGrids()
		{
			return IntersectionGrids;
		}
		/// <summary>
		/// Any other array type gives 0.
		/// </summary>
		public int Size(GridArrayType gridArrayType)
		{
			int nSize = 0;
			if (gridArrayType == GridArrayType.eParallel)
				nSize = ParallelGrids.Count();
			if (gridArrayType == GridArrayType.eIntersection)
				nSize = IntersectionGrids.Count();
			return nSize;
		}
		/// <summary>
		/// An index outside 0..Count-1 gives null instead of throwing.
		/// </summary>
		public Grid GetAt(int nIndex, GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel && nIndex >= 0 && nIndex < ParallelGrids.Count())
				return ParallelGrids[nIndex];
			if (gridArrayType == GridArrayType.eIntersection && nIndex >= 0 && nIndex < IntersectionGrids.Count())
				return IntersectionGrids[nIndex];
			return null;
		}
		public void Insert(Grid grid, int nIndex, GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel)
			{
				// An index equal to Count appends; other indexes go through List.Insert, which
				// throws outside 0..Count.
				if (nIndex == ParallelGrids.Count())
					ParallelGrids.Add(grid);
				else
					ParallelGrids.Insert(nIndex, grid);
			}

			if (gridArrayType == GridArrayType.eIntersection)
			{
				if (nIndex == IntersectionGrids.Count())
					IntersectionGrids.Add(grid);
				else
					IntersectionGrids.Insert(nIndex, grid);
			}
		}

		/// <summary>
		/// Appends only when no grid with the same element Id is already in the set, so repeated
		/// pushes of one grid keep a single entry; Insert does no such check.
		/// </summary>
		public void Push_Back(Grid grid, GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel && !ParallelGrids.Exists(x => x.Id == grid.Id))
				ParallelGrids.Add(grid);
			if (gridArrayType == GridArrayType.eIntersection && !IntersectionGrids.Exists(x => x.Id == grid.Id))
				IntersectionGrids.Add(grid);
		}

		/// <summary>
		/// Matches by the list's default equality on the Grid object, not by Id as Push_Back does,
		/// and returns false for an absent grid or any other array type.
		/// </summary>
		public bool RemoveGrid(Grid oGrid, GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel)
				return ParallelGrids.Remove(oGrid);
			if (gridArrayType == GridArrayType.eIntersection)
				return IntersectionGrids.Remove(oGrid);
			return false;
		}

		/// <summary>
		/// An out-of-range index is ignored.
		/// </summary>
		public void ClearAt(int nIndex, GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel && nIndex >= 0 && nIndex < ParallelGrids.Count())
				ParallelGrids.RemoveAt(nIndex);
			if (gridArrayType == GridArrayType.eIntersection && nIndex >= 0 && nIndex < IntersectionGrids.Count())
				IntersectionGrids.RemoveAt(nIndex);
		}

		public void Clear(GridArrayType gridArrayType)
		{
			if (gridArrayType == GridArrayType.eParallel)
				ParallelGrids.Clear();
			if (gridArrayType == GridArrayType.eIntersection)
				IntersectionGrids.Clear();
		}

		public void ClearAll()
		{
			ParallelGrids.Clear();
			IntersectionGrids.Clear();
		}

		/// <summary>
		/// Chooses the radial line that angle sorting starts from. Each radial line is pointed away
		/// from the arc centre, and its angle to the X axis about the -Z normal is taken in
		/// degrees. The lines are then split into those at or below 180 and those above. If either
		/// group is empty, the smallest-angle line is returned. Otherwise two arcs are built
		/// through the extremes of the groups, and the one that the X-axis line through the centre
		/// meets decides the result.
		/// </summary>
		private Line GetStartLine()
		{
			Line resultLine = null;
			Arc parallelArc = ParallelGrids.First().Curve as Arc;
			var arcCenter = parallelArc.Center;
			var curPlaneNormal = new XYZ(0, 0, -1);
			var refXDirection = new XYZ(1, 0, 0);

			Dictionary<int, double> angleDictionary = new Dictionary<int, double>();

			for (int i = 0; i < IntersectionGrids.Count; ++i)
			{
				var line = IntersectionGrids[i].Curve as Line;
				var lineDirection = line.Direction;
				// Flipping lines whose second end sits at the centre makes every direction point
				// outward, so each radial line gets one angle however it was drawn.
				if (line.GetEndPoint(1).IsAlmostEqualTo(arcCenter, 0.001))
				{
					lineDirection = -lineDirection;
				}
				var angle = lineDirection.AngleOnPlaneTo(refXDirection, curPlaneNormal);
				// Stored in degrees, e.g. an angle of π/2 becomes 90.
				angleDictionary[i] = angle * 180 / Math.PI;
			}

			//向下找
			//排序
			var sortedDictrecord = angleDictionary.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);
			var bottom180Record = sortedDictrecord.Where(pair => pair.Value <= 180.0);
			Dictionary<int, double> bottom180dict = new Dictionary<int, double>();
			foreach (var k in bottom180Record)
			{
				bottom180dict.Add(k.Key, k.Value);
			}
			if (bottom180dict.Count == 0)
			{
				// No line at or below 180: the smallest-angle line, last in the descending order,
				// is returned.
				return IntersectionGrids[sortedDictrecord.Last().Key].Curve as Line;
			}
			else
			{
				var bottom180dictSort = bottom180dict.OrderByDescending(s => s.Value)
					.ToDictionary(s => s.Key, s => s.Value);

				//比较两个点
				var lineBegin = IntersectionGrids[bottom180dictSort.First().Key].Curve as Line;
				var lineEnd = IntersectionGrids[bottom180dictSort.Last().Key].Curve as Line;

				IntersectionResultArray pResult;

				var sortedDictrecord2 = sortedDictrecord.Where(pair => pair.Value > 180.0);
				Dictionary<int, double> upper180dict = new Dictionary<int, double>();
				foreach (var k in sortedDictrecord2)
				{
					upper180dict.Add(k.Key, k.Value);
				}
				if (upper180dict.Count == 0)
				{
					return IntersectionGrids[sortedDictrecord.Last().Key].Curve as Line;
				}
				else
				{
					var upper180dictSort = upper180dict.OrderByDescending(s => s.Value)
						.ToDictionary(s => s.Key, s => s.Value);

					//比较两个点
					var up180dictBeginline = IntersectionGrids[upper180dictSort.First().Key].Curve as Line;
					var up180dictEndline = IntersectionGrids[upper180dictSort.Last().Key].Curve as Line;

					// An empty intersection result throws when indexed; in the polar branch of
					// SortAxisLines this call is outside the try, so the exception reaches the
					// caller.
					parallelArc.Intersect(lineBegin, out pResult);
					XYZ pointBegin = pResult[0].XYZPoint;

					parallelArc.Intersect(lineEnd, out pResult);
					XYZ pointEnd = pResult[0].XYZPoint;

					parallelArc.Intersect(up180dictEndline, out pResult);
					XYZ pointUp180End = pResult[0].XYZPoint;
					parallelArc.Intersect(up180dictBeginline, out pResult);
					XYZ pointUp180Begin = pResult[0].XYZPoint;

					Arc upperArc = null;
					Arc lowerArc = null;
					// When each group meets the arc at a single point, the two arcs are closed
					// through the circle's points at +X and -X from the centre, giving one upper
					// and one lower arc.
					if (pointUp180Begin.IsAlmostEqualTo(pointUp180End, 0.001)
						&& pointBegin.IsAlmostEqualTo(pointEnd, 0.001))
					{
						upperArc = Arc.Create(pointUp180Begin, pointBegin, parallelArc.Center + new XYZ(parallelArc.Radius, 0, 0));
						lowerArc = Arc.Create(pointUp180Begin, pointBegin, parallelArc.Center - new XYZ(parallelArc.Radius, 0, 0));
					}
					// Otherwise the third point of Arc.Create, which the arc must pass through,
					// comes from whichever group has two distinct points.
					if (!pointUp180Begin.IsAlmostEqualTo(pointUp180End, 0.001))
					{
						upperArc = Arc.Create(pointBegin, pointUp180End, pointUp180Begin);
					}
					else if (!pointBegin.IsAlmostEqualTo(pointEnd, 0.001))
					{
						upperArc = Arc.Create(pointBegin, pointUp180End, pointEnd);
					}
					if (!pointUp180Begin.IsAlmostEqualTo(pointUp180End, 0.001))
					{
						lowerArc = Arc.Create(pointEnd, pointUp180Begin, pointUp180End);
					}
					else if (!pointBegin.IsAlmostEqualTo(pointEnd, 0.001))
					{
						lowerArc = Arc.Create(pointEnd, pointUp180Begin, pointBegin);
					}

					// Unbound line along X through the centre; its crossing with the full arc is
					// the point that tells which partial arc holds the zero direction.
					Line CenterPointToLenther = Line.CreateBound(arcCenter,
						refXDirection + arcCenter);
					CenterPointToLenther.MakeUnbound();

					IntersectionResultArray upperResult;
					upperArc.Intersect(CenterPointToLenther, out upperResult);
					IntersectionResultArray lowerResult;
					lowerArc.Intersect(CenterPointToLenther, out lowerResult);
					IntersectionResultArray arcResult;
					parallelArc.Intersect(CenterPointToLenther, out arcResult);

					// If only upperArc passes that crossing, the smallest-angle line above 180 is
					// the start; if only lowerArc does, the smallest-angle line at or below 180
					// is.
					if (upperResult[0].XYZPoint.IsAlmostEqualTo(arcResult[0].XYZPoint, 0.001)
						&& !lowerResult[0].XYZPoint.IsAlmostEqualTo(arcResult[0].XYZPoint, 0.001))
					{
						resultLine = up180dictEndline;
					}
					else if (!upperResult[0].XYZPoint.IsAlmostEqualTo(arcResult[0].XYZPoint, 0.001)
						&& lowerResult[0].XYZPoint.IsAlmostEqualTo(arcResult[0].XYZPoint, 0.001))
					{
						resultLine = lineEnd;
					}
					// Null when both arcs or neither pass the crossing, and SortGridByAngle then
					// holds a null reference line.
					return resultLine;
				}
			}
		}

		/// <summary>
		/// Sorts both sets in place, so it belongs after the sets are complete; grids added later
		/// are not ordered.
		/// </summary>
		public void SortAxisLines()
		{
			//Sort ArcGrids
			if (GridType == AxisType.ePolarAxis)
			{
				SortArcByRadius arcRedius = new SortArcByRadius();
				// The comparer passes the radii in swapped order and the list is then reversed, so
				// the final order is the reverse of what SortArcByRadius alone gives.
				ParallelGrids.Sort(arcRedius.Compare);

				ParallelGrids.Reverse();

				// The start line becomes the zero direction for every angle comparison of the
				// radial lines.
				SortGridByAngle sortByAngle = new SortGridByAngle(GetStartLine());
				IntersectionGrids.Sort(sortByAngle.Compare);

				return;
			}

			try
			{
				var pAxis = GetAxisByType(1);
				Grid refGrid = pAxis[0];
				var iAxis = GetAxisByType(0);
				// Both reference grids are taken before either sort, so intersectionRefGrid is the
				// first grid of iAxis as it was stored, not after sorting.
				Grid intersectionRefGrid = iAxis[0];

				// iAxis grids are ordered by the Y of where they cross refGrid, and pAxis grids by
				// the X of where they cross intersectionRefGrid.
				SortGridByIntersectionPoint pSgip = new SortGridByIntersectionPoint(refGrid, 1);
				iAxis.Sort(pSgip.Compare);

				SortGridByIntersectionPoint iSgip = new SortGridByIntersectionPoint(intersectionRefGrid, 0);
				pAxis.Sort(iSgip.Compare);
			}
			catch (Exception ex)
			{
				// Any exception, such as from an empty set or a null list, stops sorting and is
				// discarded, so a list already sorted before the failure stays sorted.
				string str = ex.Message;
			}
		}
	}
}
