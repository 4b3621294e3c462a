/*
 * Cross-section profile holding edge curves, an insertion point and a rotation angle. It can
 * mirror itself across the YZ plane and measure its X and Y extents. GetBenchMarkSection moves the
 * edges back to the origin and undoes RotateAngle. Compare tests overlap and, when allowed, a 180°
 * turn; on that match it records the turn in the other profile's RotateAngle, so Compare should
 * run before GetBenchMarkSection. Serialize and Deserialize share fixed keys for the point, edges
 * and angle.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.RevitConverter.Entity
{
	public class GSectionProfile : GObject
	{
		private List<Curve> _edges = new List<Curve>();
		private XYZ _insertPt = XYZ.Zero;
		private double _rotateAngle = 0.0;

		public List<Curve> Edges
		{
			get { return _edges; }
			set { _edges = value; }
		}

		public XYZ InsertPt 
		{
			get { return _insertPt; }
			set { _insertPt = value; }
		}

		public double RotateAngle
		{
			get { return _rotateAngle; }
			set { _rotateAngle = value; }
		}

		/// <summary>
		/// Mirrors across the YZ plane by negating X only.
		/// </summary>
		private XYZ mirror(XYZ pt)
		{
			return new XYZ(-1 * pt.X, pt.Y, pt.Z);
		}

		private Line mirror(Line line)
		{
			XYZ startPnt = line.GetEndPoint(0), endPnt = line.GetEndPoint(1);
			return Line.CreateBound(mirror(startPnt), mirror(endPnt));
		}

		/// <summary>
		/// Rebuilds the arc through its mirrored start, end and a middle tessellation point, at
		/// index Count/2, so the arc's sweep is preserved on the other side.
		/// </summary>
		private Arc mirror(Arc arc)
		{
			IList<XYZ> ptList = arc.Tessellate();
			XYZ startPnt = ptList[0], endPnt = ptList[ptList.Count - 1], midPnt = ptList[ptList.Count / 2];
			return Arc.Create(mirror(startPnt), mirror(endPnt), mirror(midPnt));
		}

		/// <summary>
		/// Any curve that is neither a line nor an arc becomes a chain of mirrored line segments
		/// between consecutive tessellation points. N points give N−1 lines.
		/// </summary>
		private IList<Line> mirror(Curve cv)
		{
			IList<Line> lineList = new List<Line>();
			IList<XYZ> ptList = cv.Tessellate();
			for (int i = 0, size = ptList.Count; i < size - 1; i++)
			{
				XYZ ptA = mirror(ptList[i]), ptB = mirror(ptList[i + 1]);// 求镜像点
				lineList.Add(Line.CreateBound(ptA, ptB));
			}
			return lineList;
		}

		/// <summary>
		/// Returns a plain GSectionProfile even for subclasses. RotateAngle stays 0, and data such
		/// as Radius or Width is not carried over.
		/// </summary>
		public GSectionProfile Mirror()
		{
			GSectionProfile retProf = new GSectionProfile();
			//插入点进行镜像
			retProf.InsertPt = new XYZ((-1 * _insertPt.X), _insertPt.Y, _insertPt.Z);

			foreach (Curve curv in Edges)
			{
				if (curv is Line) retProf.Edges.Add(mirror(curv as Line));
				else if (curv is Arc) retProf.Edges.Add(mirror(curv as Arc));
				else retProf.Edges.AddRange(mirror(curv));
			}
			return retProf;
		}

		/// <summary>
		/// Width is the span between the smallest and largest X over all tessellated points. Edges
		/// must hold at least one curve, or Last() throws.
		/// </summary>
		public double SectionWidth()
		{
			List<double> xDatas = new List<double>();
			foreach (var cureve in Edges)
			{
				var pts = cureve.Tessellate();
				foreach (var pt in pts)
				{
					xDatas.Add(pt.X);
				}
			}
			xDatas.Sort();
			return System.Math.Abs(xDatas.Last() - xDatas.First());
		}

		/// <summary>
		/// Same approach as SectionWidth, using Y values.
		/// </summary>
		public double SectionHeight()
		{
			List<double> yDatas = new List<double>();
			foreach (var cureve in Edges)
			{
				var pts = cureve.Tessellate();
				foreach (var pt in pts)
				{
					yDatas.Add(pt.Y);
				}
			}
			yDatas.Sort();
			return System.Math.Abs(yDatas.Last() - yDatas.First());
		}
		/// <summary>
		/// 归总点的位置
		/// </summary>
		/// <param name="orginalEdges"></param>
		/// <returns></returns>
		public virtual List<Curve> GetBenchMarkSection(List<Curve> orginalEdges)
		{
			// Undoes the insertion offset, then the rotation. For example, with InsertPt (5,0,0)
			// and RotateAngle π/2, the point (5,1,0) moves to (0,1,0) and then rotates by −90° to
			// (1,0,0).
			Transform trans = Transform.Identity;
			//1 移到绝对零点（移动到原点）
			if (!InsertPt.IsAlmostEqualTo(XYZ.Zero))
			{
				trans = Transform.CreateTranslation(XYZ.Zero - InsertPt);
			}
			Transform transRotate = Transform.Identity;
			//2 还原旋转角
			if (MathUtil.CompareValue(RotateAngle, 0) != 0
				&& MathUtil.CompareValue(RotateAngle, 2 * System.Math.PI) != 0)
			{
				transRotate = Transform.CreateRotation(XYZ.BasisZ, RotateAngle);
				transRotate = transRotate.Inverse;
			}
			//3 如果有平移动过，需要执行以下操作
			if (!trans.IsIdentity)
			{
				// Multiply applies trans first and the inverse rotation second, so translation
				// must precede rotation in this product.
				transRotate = transRotate.Multiply(trans);
			}
			if (transRotate.IsIdentity)
			{
				// With no offset and no rotation, the input list itself is returned, not a copy.
				return orginalEdges;
			}
			List<Curve> retEdges = new List<Curve>();
			foreach (Curve cv in orginalEdges)
			{
				var transCv = cv.CreateTransformed(transRotate);
				retEdges.Add(transCv);
			}
			return retEdges;
		}

		/// <summary>
		/// Without rotation support, the result is plain edge overlap. With it, a failed overlap is
		/// retried with the other profile's edges turned 180° about Z through the origin.
		/// </summary>
		public virtual bool Compare(GSectionProfile cmpProfile, bool isSupportRotate)
		{
			bool res = GeometryUtil.IsOverlap(cmpProfile.Edges, Edges);
			if (!isSupportRotate) return res;
			if (!res )
			{
				List<Curve> sectionLoop = new List<Curve>();
				Transform trans = Transform.CreateRotation(XYZ.BasisZ, System.Math.PI);
				foreach (var geo in cmpProfile.Edges)
				{
					Curve newCurve = geo.CreateTransformed(trans);
					sectionLoop.Add(newCurve);
				}
				res = GeometryUtil.IsOverlap(sectionLoop, Edges);
				if (res)
				{
					// Records the half turn on the argument, not on this profile, wrapping values
					// above 2π.
					cmpProfile.RotateAngle += System.Math.PI;
					if (cmpProfile.RotateAngle > System.Math.PI*2)
					{
						cmpProfile.RotateAngle -= System.Math.PI*2;
					}
				}
			}
			return res;
		}

		public override Dictionary<string, string> Serialize()
		{
			var dic = base.Serialize();
			dic["插入点"] = GeometrySerializer.SerializePoint(this.InsertPt);
			dic["轮廓迹线"] = GeometrySerializer.SerializeCurveList(this.Edges);
			dic["旋转角度"] = this.RotateAngle.ToString();
			return dic;
		}

		public override void Deserialize(Dictionary<string, string> info)
		{
			base.Deserialize(info);
			// Each key is read with the indexer, so a dictionary missing any of them throws
			// KeyNotFoundException.
			this.InsertPt = GeometrySerializer.DeserializePoint(info["插入点"]);
			this.Edges = GeometrySerializer.DeserializeCurveList(info["轮廓迹线"]);
			this.RotateAngle = GSerializer.DeserializDouble(info["旋转角度"]);
		}
	}
}
