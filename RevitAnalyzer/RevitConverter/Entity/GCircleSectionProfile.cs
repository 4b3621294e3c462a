/*
 * Circular cross-section profile that adds a radius to the base profile. It matches another circle
 * by equal radius and by testing every edge against a full circle, and it normalizes edges by
 * translation only.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Entity
{
	public class GCircleSectionProfile : GSectionProfile
	{
		public double Radius { get; set; }

		/// <summary>
		/// isSupportRotate is not read. This profile's Edges must be non-empty and start with an
		/// Arc, because that arc supplies the center, normal and radius.
		/// </summary>
		public override bool Compare(GSectionProfile circleProfile, bool isSupportRotate)
		{
			var spCircle = circleProfile as GCircleSectionProfile;
			if (spCircle == null) return false;
			if (MathUtil.CompareValue(spCircle.Radius, this.Radius) != 0) return false;
			//半径相等，需要比较轮廓是否相交。相交就暂时认定为同类型的梁
			//理论这里是完全可以采用求相交次数的方法
			//但暂时先采用笨办法
			//生成一个和目标最接近的圆，两个圆相交必然【相交】或者【相切】
			//理论上，隐藏的梁族符合这个要求
			//这个办法适用与第一个获取的轮廓必须是足够的长度。而不能是一个足够的角度
			//如果是用角度，很有可能目标轮廓相交部分拥有比较少的角度差
			Arc circle1 = (this.Edges.First()) as Arc;
			double dblStartAngle = 0, dblEndAngle = 2 * System.Math.PI;
			// Rebuilds the first arc as a full 0 to 2π circle with the same center and normal, so
			// a partial arc still tests against the whole circumference.
			Arc circle2 = circle1 = Arc.Create(new Plane(circle1.Normal, circle1.Center),
				circle1.Radius, dblStartAngle, dblEndAngle);
			foreach (var edge in spCircle.Edges)
			{
				var res = circle2.Intersect(edge);
				// Each edge of the other profile must compare at or above
				// SetComparisonResult.Subset in enum order. Any lower-ranked result rejects the
				// match at once.
				if (res < SetComparisonResult.Subset) return false;
			}
			return true;
		}

		public override List<Curve> GetBenchMarkSection(List<Curve> originalEdges)
		{
			// Unlike the base version, RotateAngle is ignored here, and only the shift of InsertPt
			// to the origin is applied.
			Transform trans = Transform.Identity;
			//1 移到绝对零点（移动到原点)
			if (!InsertPt.IsAlmostEqualTo(XYZ.Zero))
			{
				trans = Transform.CreateTranslation(XYZ.Zero - InsertPt);
			}
			if (trans.IsIdentity)
			{
				// When InsertPt is already near the origin, the caller gets the same list instance
				// back, not a copy.
				return originalEdges;
			}
			List<Curve> retEdges = new List<Curve>();
			foreach (Curve cv in originalEdges)
			{
				var transCv = cv.CreateTransformed(trans);
				retEdges.Add(transCv);
			}
			return retEdges;
		}

		public override Dictionary<string, string> Serialize()
		{
			var dic = base.Serialize();
			dic["半径"] = this.Radius.ToString();
			return dic;
		}

		public override void Deserialize(Dictionary<string, string> info)
		{
			base.Deserialize(info);
			this.Radius = GSerializer.DeserializDouble(info["半径"]);
		}
	}
}
