/*
 * Rectangular cross-section profile with stored width and height. Its Compare matches another
 * rectangle by equal or swapped dimensions plus outline overlap, trying quarter and half turns. On
 * a turned match it adds the matching angle to the other profile's RotateAngle, which
 * GetBenchMarkSection later undoes.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
	public class GRectSectionProfile:GSectionProfile
	{
		public double Height { get; set; }
		public double Width { get; set; }

		/// <summary>
		/// Without rotation support, any rectangle-or-not profile whose edges overlap counts as a
		/// match. With rotation support, the argument must be a GRectSectionProfile, and its
		/// RotateAngle may be changed as a side effect.
		/// </summary>
		public override bool Compare(GSectionProfile rectProfile,bool isSupportRotate)
		{
			//如果不能旋转，不考虑是否相等，只要轮廓有交集，就当成重合梁
			if (!isSupportRotate) return GeometryUtil.IsOverlap(rectProfile.Edges, Edges);
			//矩形特有比较办法
			var tarRect = rectProfile as GRectSectionProfile;
			if (tarRect == null) return false;
			if (MathUtil.CompareValue(Width, tarRect.Width) == 0
				&& MathUtil.CompareValue(Height, tarRect.Height) == 0)
			{
				// Same width and height: first try the outlines as they are, then with the other
				// outline turned 180° about Z through the origin.
				Outline thisOutLine = GeometryUtil.GetOutline(Edges);
				Outline oherOutLine = GeometryUtil.GetOutline(tarRect.Edges);
				if (GeometryUtil.IsOutlineOverlap(oherOutLine, thisOutLine))
				{
					return true;
				}
				Transform trans = Transform.CreateRotation(XYZ.BasisZ, System.Math.PI);
				oherOutLine = new Outline(trans.OfPoint(oherOutLine.MinimumPoint), trans.OfPoint(oherOutLine.MaximumPoint));
				if (GeometryUtil.IsOutlineOverlap(oherOutLine, thisOutLine))
				{
					// The angle wraps only when it is strictly above 2π. For example, 1.5π + π =
					// 2.5π becomes 0.5π, while exactly 2π is kept, which the base
					// GetBenchMarkSection treats like 0.
					tarRect.RotateAngle += System.Math.PI;
					if (tarRect.RotateAngle > System.Math.PI * 2)
					{
						tarRect.RotateAngle -= System.Math.PI * 2;
					}
					return true;
				}
			}
			// Swapped dimensions mean the other section lies a quarter turn off. A square reaches
			// this branch too when the first branch found no overlap.
			if (MathUtil.CompareValue(Width, tarRect.Height) == 0
				&& MathUtil.CompareValue(Height, tarRect.Width) == 0)
			{
				Outline thisOutLine = GeometryUtil.GetOutline(Edges);
				Outline oherOutLine = GeometryUtil.GetOutline(tarRect.Edges);
				//旋转90度
				Transform trans = Transform.CreateRotation(XYZ.BasisZ, System.Math.PI * 0.5);
				oherOutLine = new Outline(trans.OfPoint(oherOutLine.MinimumPoint), trans.OfPoint(oherOutLine.MaximumPoint));
				if (GeometryUtil.IsOutlineOverlap(oherOutLine, thisOutLine))
				{
					// A 90° turn of the other outline matched, so 1.5π, which is −90° modulo 2π,
					// is added to its angle.
					tarRect.RotateAngle += System.Math.PI * 1.5;
					if (tarRect.RotateAngle > System.Math.PI * 2)
					{
						tarRect.RotateAngle -= System.Math.PI * 2;
					}
					return true;
				}
				//旋转180
				trans = Transform.CreateRotation(XYZ.BasisZ, System.Math.PI);
				oherOutLine = new Outline(trans.OfPoint(oherOutLine.MinimumPoint), trans.OfPoint(oherOutLine.MaximumPoint));
				if (GeometryUtil.IsOutlineOverlap(oherOutLine, thisOutLine))
				{
					tarRect.RotateAngle += System.Math.PI * 0.5;
					if (tarRect.RotateAngle > System.Math.PI * 2)
					{
						tarRect.RotateAngle -= System.Math.PI * 2;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds height and width under fixed keys, which Deserialize reads back with the indexer,
		/// so both keys must be present there.
		/// </summary>
		public override Dictionary<string, string> Serialize()
		{
			var dic = base.Serialize();
			dic["高度"] = this.Height.ToString();
			dic["宽度"] = this.Width.ToString();
			return dic;
		}

		public override void Deserialize(Dictionary<string, string> info)
		{
			base.Deserialize(info);
			this.Height = GSerializer.DeserializDouble(info["高度"]);
			this.Width = GSerializer.DeserializDouble(info["宽度"]);
		}
	}
}
