/*
 * Reads the horizontal top and bottom faces of a column cap element to classify its shape and
 * measure its sections. IsAbnormitySolid tests whether the faces fit a simple form: one or two
 * planar, level, rectangular or circular faces on each side, with all rectangles sharing one plan
 * centre. GetColumnCapType maps face counts, equal areas and arc edges to an int code from 0 to 9.
 * GetColumnCapInfo measures the largest top face, a second top face and the smallest bottom face,
 * scaling by ExportUtils.MMSCALE. GetTopFace and GetBottomFace pick a face by its origin Z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCOperation;
using GLDRevitAPI;

namespace RevitExport.FENSALIX.Slab
{
	public class ColumnCapOperation
	{
		/// <summary>
		/// The numeric values match the int codes that GetColumnCapType returns.
		/// </summary>
		public enum ColumnCapTypeEnum
		{
			ENUM_JXDQJZM = 0,
			ENUM_JXTBZM = 1,
			ENUM_JXBQJZM = 2,
			ENUM_JXQJTBZM = 3,
			ENUM_YXDQJZM = 4,
			ENUM_YXTBZM = 5,
			ENUM_YXBQJZM = 6,
			ENUM_YXQJTBZM = 7,
			ENUM_SFXYDQJZM = 8,
			ENUM_SFXYTBZM = 9,
		}

		public static ColumnCapInfo GetColumnCapInfo(Element element)
		{
			List<Face> topFaces = FaceUtils.GetTopFaces(element);
			List<Face> bottomFaces = FaceUtils.GetBottomFaces(element);
			int width = 0;
			int width2 = 0;
			int width3 = 0;
			int height = 0;
			int height2 = 0;
			int height3 = 0;
			// The height comes from the Z of the first triangulation vertex on each face, which is
			// exact only for level faces. Convert.ToInt32 rounds to the nearest value, and halves
			// go to even, so 2.5 becomes 2.
			int firstHeight = Convert.ToInt32((topFaces.First().Triangulate().Vertices.First().Z - bottomFaces.First().Triangulate().Vertices.First().Z) * ExportUtils.MMSCALE);
			// The same measure is taken for the last pair of faces. With one face on each side, it
			// equals firstHeight.
			int lastHeight = Convert.ToInt32((topFaces.Last().Triangulate().Vertices.First().Z - bottomFaces.Last().Triangulate().Vertices.First().Z) * ExportUtils.MMSCALE);
			Face maxTopFace = FaceUtils.GetMaxTopFace(topFaces);
			// With a single top face, the second section reuses the largest one, so width2 and
			// height2 repeat width and height. Otherwise it takes the first top face that is not
			// the largest.
			Face secondTopFace = ((topFaces.Count == 1) ? maxTopFace : topFaces.First((Face face) => face != maxTopFace));
			Face minBottomFace = FaceUtils.GetMinBottomFace(bottomFaces);
			Transform transform = Transform.Identity;
			if (element is FamilyInstance)
			{
				// The inverse of the instance's total transform puts the edges into the family's
				// own coordinates rather than project coordinates.
				transform = (element as FamilyInstance).GetTotalTransform().Inverse;
			}
			CurveArray curveArray = new CurveArray();
			CurveArray curveArray2 = new CurveArray();
			CurveArray curveArray3 = new CurveArray();
			foreach (Curve item in maxTopFace.GetEdgesAsCurveLoops().First())
			{
				curveArray.Append(item.CreateTransformed(transform));
			}
			foreach (Curve item2 in secondTopFace.GetEdgesAsCurveLoops().First())
			{
				curveArray2.Append(item2.CreateTransformed(transform));
			}
			foreach (Curve item3 in minBottomFace.GetEdgesAsCurveLoops().First())
			{
				curveArray3.Append(item3.CreateTransformed(transform));
			}
			// IsRect fills height and width through ref when the loop is a rectangle. Otherwise, a
			// loop whose first curve is an arc stores the radius in width and leaves height at 0.
			// Any other loop leaves both at 0. The same rule applies to the second and third
			// sections below.
			if (!GeometryUtil.IsRect(curveArray, ref height, ref width))
			{
				if (MultiVersionFunctions.GetLoopsList(maxTopFace).First().First() is Arc arc)
				{
					width = Convert.ToInt32(arc.Radius * ExportUtils.MMSCALE);
				}
			}
			if (!GeometryUtil.IsRect(curveArray2, ref height2, ref width2))
			{
				if (MultiVersionFunctions.GetLoopsList(secondTopFace).First().First() is Arc arc2)
				{
					width2 = Convert.ToInt32(arc2.Radius * ExportUtils.MMSCALE);
				}
			}
			if (!GeometryUtil.IsRect(curveArray3, ref height3, ref width3))
			{
				if (MultiVersionFunctions.GetLoopsList(minBottomFace).First().First() is Arc arc3)
				{
					width3 = Convert.ToInt32(arc3.Radius * ExportUtils.MMSCALE);
				}
			}
			return new ColumnCapInfo
			{
				SectionHeight1 = height,
				SectionHeight2 = height2,
				SectionHeight3 = height3,
				SectionWidth1 = width,
				SectionWidth2 = width2,
				SectionWidth3 = width3,
				Height1 = firstHeight,
				Height2 = lastHeight
			};
		}

		public static bool IsAbnormitySolid(Element elem)
		{
			try
			{
				List<Face> list = new List<Face>();
				List<Face> topFaces = FaceUtils.GetTopFaces(elem);
				List<Face> bottomFaces = FaceUtils.GetBottomFaces(elem);
				// A side with no faces or with more than two faces is reported as irregular.
				if (topFaces.Count == 0 || bottomFaces.Count == 0 || topFaces.Count > 2 || bottomFaces.Count > 2)
				{
					return true;
				}
				list.AddRange(topFaces.Union(bottomFaces));
				// Non-planar faces are rejected by type name before the later casts to PlanarFace.
				if (list.Any((Face face) => face.GetType().Name != "PlanarFace"))
				{
					return true;
				}
				foreach (Face item in list)
				{
					// Every face must be a rectangle or a circle. A face that is neither ends the
					// check as irregular.
					if (GeometryUtil.IsRect(item as PlanarFace))
					{
						continue;
					}
					double radius = 0.0;
					CurveArray curveArray = new CurveArray();
					foreach (Curve curve in (MultiVersionFunctions.GetLoopsList(item)).First())
					{
						curveArray.Append(curve);
					}
					if (!GeometryUtil.IsCircle(curveArray, ref radius))
					{
						return true;
					}
				}
				// Every face must be level, so the absolute value of the normal's Z must be almost
				// 1, pointing either up or down.
				if (list.OfType<PlanarFace>().Any((PlanarFace face) => !MathUtil.IsAlmostEqual(Math.Abs(MultiVersionFunctions.GetPlanceFaceNormal(face).Z), 1.0)))
				{
					return true;
				}
				// With two faces on each side, the highest bottom face must match the area of
				// either the highest top face or the lowest top face. If it matches neither, the
				// solid is irregular.
				if (list.Count == 4 && !MathUtil.IsAlmostEqual(GetTopFace(topFaces).Area, GetTopFace(bottomFaces).Area) && !MathUtil.IsAlmostEqual(GetTopFace(bottomFaces).Area, GetBottomFace(topFaces).Area))
				{
					return true;
				}
				// The centres of the rectangular faces, flattened to Z = 0, must all coincide so
				// the rectangles stack on one vertical axis. Circular faces are skipped here.
				XYZ xYZ = null;
				foreach (Face item3 in list)
				{
					if (GeometryUtil.IsRect(item3 as PlanarFace))
					{
						XYZ faceCenter = FoundationOperation.GetFaceCenter(item3 as PlanarFace);
						faceCenter = new XYZ(faceCenter.X, faceCenter.Y, 0.0);
						if (xYZ != null && !xYZ.IsAlmostEqualTo(faceCenter))
						{
							return true;
						}
						xYZ = faceCenter;
					}
				}
				return false;
			}
			catch (Exception)
			{
				// Any exception raised while reading the geometry counts as irregular.
				return true;
			}
		}

		/// <summary>
		/// Code 0 is returned when the top and bottom face counts are not both 1 or both 2. For
		/// example, one top and one bottom face of equal area, with an arc as the first top edge,
		/// give 5. Unequal areas where only the bottom starts with an arc give 8.
		/// </summary>
		public static int GetColumnCapType(Element element)
		{
			int result = 0;
			List<Face> topFaces = FaceUtils.GetTopFaces(element);
			List<Face> bottomFaces = FaceUtils.GetBottomFaces(element);
			if (topFaces.Count == 1 && bottomFaces.Count == 1)
			{
				if (MathUtil.IsAlmostEqual(topFaces[0].Area, bottomFaces[0].Area))
				{
					// This checks only the first curve of the first loop, while the two-face cases
					// below require every curve to be an arc.
					if ((MultiVersionFunctions.GetLoopsList(topFaces[0])).First().First() is Arc)
					{
						result = 5;
					}
					else
					{
						result = 1;
					}
				}
				else if ((MultiVersionFunctions.GetLoopsList(topFaces[0])).First().First() is Arc && (MultiVersionFunctions.GetLoopsList(bottomFaces[0])).First().First() is Arc)
				{
					result = 4;
				}
				else if ((MultiVersionFunctions.GetLoopsList(bottomFaces[0])).First().First() is Arc)
				{
					result = 8;
				}
				else
				{
					result = 0;
				}
			}
			else if (topFaces.Count == 2 && bottomFaces.Count == 2)
			{
				// An equal-area pair in either position selects this group. If topFaces[0] is
				// bounded only by arcs, topFaces[1] decides between 7 and 9. Otherwise, the result
				// is 3 when the highest top and highest bottom faces have matching areas, and 2
				// when they do not.
				if (MathUtil.IsAlmostEqual(topFaces[0].Area, bottomFaces[0].Area) || MathUtil.IsAlmostEqual(topFaces[1].Area, bottomFaces[1].Area))
				{
					if ((MultiVersionFunctions.GetLoopsList(topFaces[0])).First().All((Curve curve) => curve is Arc))
					{
						if ((MultiVersionFunctions.GetLoopsList(topFaces[1])).First().All((Curve curve) => curve is Arc))
						{
							result = 7;
						}
						else
						{
							result = 9;
						}
					}
					else if (MathUtil.IsAlmostEqual(GetTopFace(topFaces).Area, GetTopFace(bottomFaces).Area))
					{
						result = 3;
					}
					else
					{
						result = 2;
					}
				}
				else if ((MultiVersionFunctions.GetLoopsList(topFaces[0])).First().All((Curve curve) => curve is Arc))
				{
					result = 6;
				}
				else
				{
					result = 2;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the face whose origin has the largest Z. Ties keep the earlier face, and an
		/// empty list returns null. Every entry must be a PlanarFace, because a non-planar entry is
		/// cast to null and then dereferenced.
		/// </summary>
		public static PlanarFace GetTopFace(List<Face> faces)
		{
			PlanarFace result = null;
			double maxZ = double.MinValue;
			foreach (Face face in faces)
			{
				PlanarFace planarFace = face as PlanarFace;
				if (planarFace.Origin.Z > maxZ)
				{
					result = planarFace;
					maxZ = planarFace.Origin.Z;
				}
			}
			return result;
		}

		/// <summary>
		/// This mirrors GetTopFace but picks the smallest origin Z, with the same rules for ties,
		/// empty lists and PlanarFace entries.
		/// </summary>
		public static PlanarFace GetBottomFace(List<Face> faces)
		{
			PlanarFace result = null;
			double minZ = double.MaxValue;
			foreach (Face face in faces)
			{
				PlanarFace planarFace = face as PlanarFace;
				if (planarFace.Origin.Z < minZ)
				{
					result = planarFace;
					minZ = planarFace.Origin.Z;
				}
			}
			return result;
		}
	}
}
