/*
 * Comparison methods for List.Sort over Revit grids; GfcAxis.SortAxisLines uses the radius, angle
 * and crossing-point comparers. Grids are compared by length, by where they cross a reference
 * grid, by arc centre, by angle about a shared end point, or by arc radius. All five hand the
 * numeric comparison to RevitGeometryUtil.MathUtil.CompareValue, and several return 0 for inputs
 * they cannot measure, such as null elements, non-grid elements or non-arc curves. Two comparers
 * keep a reference grid or line given in the constructor and reuse it on every call.
 */
using System;
using System.Linq;

using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
	public class SortGridByLength
	{
		/// <summary>
		/// The right grid's length is passed before the left's, the reverse of the call order; null
		/// or non-grid elements tie at 0.
		/// </summary>
		public int Compare(Autodesk.Revit.DB.Element lhsElement, Autodesk.Revit.DB.Element rhsElement)
		{
			int tempValue = 0;
			if (lhsElement != null && rhsElement != null)
			{
				var lhsGrid = lhsElement as Grid;
				var rhsGrid = rhsElement as Grid;
				if (lhsGrid != null && rhsGrid != null)
				{
					var leftUnitManager = lhsGrid.Curve.Length;
					tempValue = RevitGeometryUtil.MathUtil.CompareValue(rhsGrid.Curve.Length, leftUnitManager);
				}
			}
			return tempValue;
		}
	}
	public class SortGridByIntersectionPoint
	{
		Grid m_intersectGrid;
		int m_type;
		/// <summary>
		/// type 0 compares crossing points by X, and any other value compares them by Y.
		/// </summary>
		public SortGridByIntersectionPoint(Grid intersectGrid, int type)
		{
			m_intersectGrid = intersectGrid;
			m_type = type;
		}
		public int Compare(Grid lhsGrid, Grid rhsGrid)
		{
			int isIntersect = 0;

			// Only the end points of each curve are used, so an arc counts as its chord. All three
			// lines are made unbound, so grids that stop short of each other still cross.
			Line tLine = Line.CreateBound(m_intersectGrid.Curve.GetEndPoint(0), m_intersectGrid.Curve.GetEndPoint(1));
			tLine.MakeUnbound();

			IntersectionResultArray pResult = new IntersectionResultArray();
			var line1 = Line.CreateBound(lhsGrid.Curve.GetEndPoint(0), lhsGrid.Curve.GetEndPoint(1));
			var line2 = Line.CreateBound(rhsGrid.Curve.GetEndPoint(0), rhsGrid.Curve.GetEndPoint(1));
			line1.MakeUnbound();
			line2.MakeUnbound();
   
			try
			{
				// A parallel grid gives no intersection, so indexing pResult throws and the catch
				// below places grids without a crossing point after those that have one.
				tLine.Intersect(line1, out pResult);
				var point = pResult[0].XYZPoint;

				tLine.Intersect(line2, out pResult);
				var leftPoint = pResult[0].XYZPoint;

				//横坐标比较
				if (m_type == 0)
				{
					// A tie within CompareValue returns 0 before the strict < test, so that test
					// decides only the pairs that CompareValue finds different.
					if (RevitGeometryUtil.MathUtil.CompareValue(point.X, leftPoint.X) == 0)
						return 0;
					if (point.X < leftPoint.X)
						isIntersect = -1;
					else
						isIntersect = 1;
				}
				else
				{
					if (RevitGeometryUtil.MathUtil.CompareValue(point.Y, leftPoint.Y) == 0)
						return 0;

					if (point.Y < leftPoint.Y)
						isIntersect = -1;
					else
						isIntersect = 1;
				}
			}
			catch (Exception)
			{
				// Grids without a crossing point sort after those with one and equal to each other.
				bool lhsHit = tLine.Intersect(line1) == SetComparisonResult.Overlap;
				bool rhsHit = tLine.Intersect(line2) == SetComparisonResult.Overlap;
				// E.g. when the left grid crosses and the right is parallel the result is -1, so
				// the left grid comes first.
				isIntersect = lhsHit == rhsHit ? 0 : (lhsHit ? -1 : 1);
			}

			return isIntersect;
		}
	}
	public class SortArcByCenter
	{
		/// <summary>
		/// Orders arcs by centre: almost equal centres tie, otherwise X decides, then Y, then Z.
		/// Non-arc curves tie at 0.
		/// </summary>
		public int Compare(Autodesk.Revit.DB.Element lhsElement, Autodesk.Revit.DB.Element rhsElement)
		{
			int tempValue = 0;
			if (lhsElement != null && rhsElement != null)
			{
				var lhsCurve = (lhsElement as Grid).Curve as Arc;
				var rhsCurve = (rhsElement as Grid).Curve as Arc;
				if (null != lhsCurve && null != rhsCurve)
				{
					var lhsCenter = lhsCurve.Center;
					var rhsCenter = rhsCurve.Center;

					if (lhsCenter.IsAlmostEqualTo(rhsCenter))
					{
						tempValue = 0;
					}
					else
					{
						tempValue = RevitGeometryUtil.MathUtil.CompareValue(lhsCenter.X, rhsCenter.X);
						if (tempValue == 0)
						{
							tempValue = RevitGeometryUtil.MathUtil.CompareValue(lhsCenter.Y, rhsCenter.Y);
						}
						if (tempValue == 0)
						{
							tempValue = RevitGeometryUtil.MathUtil.CompareValue(lhsCenter.Z, rhsCenter.Z);
						}
					}
				}
			}
			return tempValue;
		}
	}
	/// <summary>
	/// Orders radial lines by angle from a fixed reference line around the end point they share.
	/// </summary>
	public class SortGridByAngle
	{
		Line m_refLine;

		public SortGridByAngle(Line line)
		{
			m_refLine = line;
		}

		/// <summary>
		/// Finds which end points of the two lines coincide within 0.001 and builds vectors
		/// pointing away from that shared point. The reference direction is also turned outward
		/// when its second end sits there. Both angles are measured about the -Z normal and
		/// compared. Lines with no shared end point, and non-line curves, tie at 0.
		/// </summary>
		public int Compare(Grid lhsGrid, Grid rhsGrid)
		{
			int resoult = 0;
			XYZ planeNomral = new XYZ(0, 0, -1);
			var lhsLine = lhsGrid.Curve as Line;
			var rhsLine = rhsGrid.Curve as Line;
			if (null != lhsLine && null != rhsLine)
			{
				var lhsLinePoint1 = lhsLine.GetEndPoint(0);
				var lhsLinePoint2 = lhsLine.GetEndPoint(1);
				var rhsLinePoint1 = rhsLine.GetEndPoint(0);
				var rhsLinePoint2 = rhsLine.GetEndPoint(1);

				if (lhsLinePoint1.IsAlmostEqualTo(rhsLinePoint1, 0.001))
				{
					var lVect1 = lhsLinePoint2 - lhsLinePoint1;
					var lVect2 = rhsLinePoint2 - rhsLinePoint1;
					var refVect = m_refLine.Direction;
					if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsLinePoint1, 0.001))
					{
						refVect = -refVect;
					}
					var tem1Angle = lVect1.AngleOnPlaneTo(refVect, planeNomral);
					// An angle within tolerance of 2π is the reference direction itself, so it is
					// set to 0 and that line sorts first rather than last.
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem1Angle), Math.PI * 2.0) == 0)
					{
						tem1Angle = 0;
					}
					var tem2Angle = lVect2.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem2Angle), Math.PI * 2.0) == 0)
					{
						tem2Angle = 0;
					}
					resoult = RevitGeometryUtil.MathUtil.CompareValue(tem1Angle, tem2Angle);
				}
				else if (lhsLinePoint1.IsAlmostEqualTo(rhsLinePoint2, 0.001))
				{
					var lVect1 = lhsLinePoint2 - lhsLinePoint1;
					var lVect2 = rhsLinePoint1 - rhsLinePoint2;
					var refVect = m_refLine.Direction;
					if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsLinePoint1, 0.001))
					{
						refVect = -refVect;
					}

					var tem1Angle = lVect1.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem1Angle), 2.0 * Math.PI) == 0)
					{
						tem1Angle = 0;
					}
					var tem2Angle = lVect2.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem2Angle), 2.0 * Math.PI) == 0)
					{
						tem2Angle = 0;
					}
					resoult = RevitGeometryUtil.MathUtil.CompareValue(tem1Angle, tem2Angle);
				}
				else if (lhsLinePoint2.IsAlmostEqualTo(rhsLinePoint2, 0.001))
				{
					var lVect1 = lhsLinePoint1 - lhsLinePoint2;
					var lVect2 = rhsLinePoint1 - rhsLinePoint2;
					var refVect = m_refLine.Direction;
					if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsLinePoint2, 0.001))
					{
						refVect = -refVect;
					}

					var tem1Angle = lVect1.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem1Angle), Math.PI * 2.0) == 0)
					{
						tem1Angle = 0;
					}
					var tem2Angle = lVect2.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem2Angle), Math.PI * 2.0) == 0)
					{
						tem2Angle = 0;
					}
					resoult = RevitGeometryUtil.MathUtil.CompareValue(tem1Angle, tem2Angle);
				}
				else if (lhsLinePoint2.IsAlmostEqualTo(rhsLinePoint1, 0.001))
				{
					var lVect1 = lhsLinePoint1 - lhsLinePoint2;
					var lVect2 = rhsLinePoint2 - rhsLinePoint1;
					var refVect = m_refLine.Direction;
					if (m_refLine.GetEndPoint(1).IsAlmostEqualTo(lhsLinePoint2, 0.001))
					{
						refVect = -refVect;
					}

					var tem1Angle = lVect1.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem1Angle), Math.PI * 2.0) == 0)
					{
						tem1Angle = 0;
					}
					var tem2Angle = lVect2.AngleOnPlaneTo(refVect, planeNomral);
					if (RevitGeometryUtil.MathUtil.CompareValue(System.Math.Abs(tem2Angle), Math.PI * 2.0) == 0)
					{
						tem2Angle = 0;
					}
					resoult = RevitGeometryUtil.MathUtil.CompareValue(tem1Angle, tem2Angle);
				}
			}
			return resoult;
		}
	}

	public class SortArcByRadius
	{
		/// <summary>
		/// As in SortGridByLength, the right radius is passed before the left, the reverse of the
		/// call order, and GfcAxis reverses the sorted list again; non-arc curves tie at 0.
		/// </summary>
		public int Compare(Autodesk.Revit.DB.Element lhsElement, Autodesk.Revit.DB.Element rhsElement)
		{
			int tempValue = 0;
			if (lhsElement != null && rhsElement != null)
			{
				var lhsCurve = (lhsElement as Grid).Curve as Arc;
				var rhsCurve = (rhsElement as Grid).Curve as Arc;
				if (null != lhsCurve && null != rhsCurve)
				{
					var leftUnitManager = lhsCurve.Radius;
					tempValue = RevitGeometryUtil.MathUtil.CompareValue(rhsCurve.Radius, leftUnitManager);
				}
			}
			return tempValue;
		}
	}
}
