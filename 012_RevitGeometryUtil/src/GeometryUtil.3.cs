/*
 * Static Revit geometry helpers that test whether one face lies on another, build boxes and
 * projections from points, and sort an element's faces by how their normals sit against the Z
 * axis, mostly within a 5 degree tolerance. Most element-based methods first gather geometry
 * through CollectSolidMeshGeometry into solid and mesh lists. They then use only the first solid's
 * faces when the count rule in GetSolid and GetSolidFaces accepts the result. Inward- or
 * outward-facing faces are found by casting a short line from each face and intersecting it with
 * the solid. GetSolidTopAndBottomFaces then uses that result to decide which horizontal faces
 * count as top or bottom.
 */
namespace RevitGeometryUtil
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Autodesk.Revit.DB;


	using NORMERIXRevitAPI;
	using System.Runtime.Remoting.Contexts;

	public partial class GeometryUtil
	{

		//判断是否两个面重合
		public static bool IsIncluded(Autodesk.Revit.DB.Face fChild, Autodesk.Revit.DB.Face fParent)
		{

			//类型不同肯定不是包含关系
			if (fChild.GetType() != fParent.GetType()) return false;
			//L型墙上开门，遇到5边形情况
			EdgeArrayArray arrAry = fChild.EdgeLoops;
			// iInclusNum counts child edges judged to lie on the parent face; the verdict needs 2
			// of them for a planar child and 3 for a cylindrical child.
			int iInclusNum = 0;
			int iEdgeNum = 0;
			if (arrAry.Size == 1)
			{
				EdgeArray firaryItem = arrAry.get_Item(0);

				// For the four-edge loop accepted below this is 3, the number of matched edges at
				// which an arc edge returns true early.
				iEdgeNum = firaryItem.Size - 1;
				// Only a single outer loop with exactly four edges is tested; any other loop count
				// or edge count gives false.
				if (firaryItem.Size != 4)
				{
					return false;
				}
				foreach (Autodesk.Revit.DB.Edge linefi in firaryItem)
				{
					Curve curEdge = linefi.AsCurve();
					if (curEdge is Line)
					{
						// Checked before each line edge is sampled, so once enough earlier edges
						// matched, the remaining edges are skipped.
						if (iInclusNum >= 2 && fChild is PlanarFace)
						{
							return true;
						}
						else if (iInclusNum >= 3 && fChild is CylindricalFace)
						{
							return true;
						}

						int iTmp = 0;
						XYZ ptNew = new XYZ();
						IntersectionResult iresTmp = null;

						// Ten additions of 0.1 give 0.9999999999999999, so the loop takes 11
						// samples; db = 0 gives the end point and the last sample is essentially
						// the start point.
						for (double db = 0.00; db <= 1.00; db += 0.1)
						{
							ptNew = new XYZ(GetEndPoint(curEdge, 0).X * db + GetEndPoint(curEdge, 1).X * (1 - db),
													 GetEndPoint(curEdge, 0).Y * db + GetEndPoint(curEdge, 1).Y * (1 - db),
													 GetEndPoint(curEdge, 0).Z * db + GetEndPoint(curEdge, 1).Z * (1 - db));

							// A sample counts as on the parent only when its projection comes back
							// to the same point within Revit's tolerance; a null result is a miss.
							iresTmp = fParent.Project(ptNew);
							if (iresTmp != null && iresTmp.XYZPoint.IsAlmostEqualTo(ptNew))
							{
								iTmp++;

							}
							// Three hits mark the edge as lying on the parent; for example, hits
							// at db 0.0, 0.1 and 0.2 stop the sampling after the third sample.
							if (iTmp > 2)
							{
								iInclusNum += 1;
								break;
							}
						}
					}
					else if (curEdge is Arc)
					{
						if (iInclusNum >= iEdgeNum)
						{
							return true;
						}

						int icnt = 0;
						IntersectionResult iresTmp = null;
						// Arc edges are sampled at their tessellation points instead of fixed
						// fractions, and two hits are enough.
						IList<XYZ> tblist = curEdge.Tessellate();

						for (int m = 0; m < tblist.Count; m++)
						{
							iresTmp = fParent.Project(tblist[m]);
							if (iresTmp != null && iresTmp.XYZPoint.IsAlmostEqualTo(tblist[m]))
							{
								icnt++;
							}

							if (icnt >= 2)
							{
								iInclusNum += 1;
								break;
							}
						}

					}

				}

			}
			else
			{
				return false;
			}
			// Same thresholds as the early exits, applied once all edges of the loop have been
			// visited.
			if (iInclusNum >= 2 && fChild is PlanarFace)
			{
				return true;
			}
			else if (iInclusNum >= 3 && fChild is CylindricalFace)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		//通过列表获取一个大致的包围盒
		public static BoundingBoxXYZ GetLoopBox3D(List<XYZ> loop)
		{
			// The first point seeds both min and max, so no sentinel values are needed; the list
			// must hold at least one point.
			XYZ vt = loop[0];
			double min_x = vt.X;
			double min_y = vt.Y;
			double min_z = vt.Z;
			double max_x = vt.X;
			double max_y = vt.Y;
			double max_z = vt.Z;

			for (int i = 1; i < loop.Count(); i++)
			{
				XYZ vtTemp = loop[i];
				if (vtTemp.X > max_x) max_x = vtTemp.X;
				if (vtTemp.X < min_x) min_x = vtTemp.X;
				if (vtTemp.Y > max_y) max_y = vtTemp.Y;
				if (vtTemp.Y < min_y) min_y = vtTemp.Y;
				if (vtTemp.Z > max_z) max_z = vtTemp.Z;
				if (vtTemp.Z < min_z) min_z = vtTemp.Z;
			}

			return new BoundingBoxXYZ
			{
				Min = new XYZ(min_x, min_y, min_z),
				Max = new XYZ(max_x, max_y, max_z)
			};
		}

		//通过列表获取一个大致的包围盒
		public static BoundingBoxXYZ GetLoopBox3D(List<Pt3D> loop)
		{
			// Same scan as the XYZ overload; the box is still built from XYZ corners, and at least
			// one point is required.
			Pt3D vt = loop[0];
			double min_x = vt.X;
			double min_y = vt.Y;
			double min_z = vt.Z;
			double max_x = vt.X;
			double max_y = vt.Y;
			double max_z = vt.Z;

			for (int i = 1; i < loop.Count(); i++)
			{
				Pt3D vtTemp = loop[i];
				if (vtTemp.X > max_x) max_x = vtTemp.X;
				if (vtTemp.X < min_x) min_x = vtTemp.X;
				if (vtTemp.Y > max_y) max_y = vtTemp.Y;
				if (vtTemp.Y < min_y) min_y = vtTemp.Y;
				if (vtTemp.Z > max_z) max_z = vtTemp.Z;
				if (vtTemp.Z < min_z) min_z = vtTemp.Z;
			}

			return new BoundingBoxXYZ
			{
				Min = new XYZ(min_x, min_y, min_z),
				Max = new XYZ(max_x, max_y, max_z)
			};
		}

		public static void GetCurveEndPoints(Autodesk.Revit.DB.Curve curve, ref XYZ startPt, ref XYZ endPt)
		{
			// Both ref outputs are overwritten and become null when the curve is null.
			startPt = GetEndPoint(curve, 0);
			endPt = GetEndPoint(curve, 1);
		}

		public static void GetLineEndPoints(Autodesk.Revit.DB.Line line, ref XYZ startPt, ref XYZ endPt)
		{
			GetCurveEndPoints(line, ref startPt, ref endPt);
		}

		//获取曲线起始点
		public static XYZ GetEndPoint(Curve cv, int index)
		{
			// Index 0 is the start and 1 the end; a null curve or any other index returns null
			// instead of throwing.
			if (null == cv || index < 0 || index > 1) return null;
			return cv.GetEndPoint(index);
		}

		public static Face GetFace(Edge edge, int index)
		{
			// Same guard as GetEndPoint, applied to the two faces an edge borders.
			if (null == edge || index < 0 || index > 1) return null;
			return edge.GetFace(index);
		}

		//获取投影点
		public static XYZ GetProjectivePoint(Autodesk.Revit.DB.Line lineAB, XYZ ptO)
		{
			XYZ ptA = null;
			XYZ ptB = null;

			GetLineEndPoints(lineAB, ref ptA, ref ptB);

			XYZ ptoa = ptO - ptA;
			XYZ pab = ptB - ptA;

			// ptotal is the scalar projection of AO onto AB, so the result is A plus ptotal along
			// unit AB; with A=(0,0,0), B=(2,0,0), O=(1,5,0): dot 2, length 2, ptotal 1, result
			// (1,0,0), and the result is not clamped to the segment.
			double ptotal = (ptoa.X * pab.X + ptoa.Y * pab.Y + ptoa.Z * pab.Z) / pab.GetLength();

			return ptA + ptotal * pab.Normalize();
		}

		//判断上下是否平
		public static bool IsUpAndDownFlat(Options op, Autodesk.Revit.DB.Wall wall)
		{
			// Faces come only from the first solid accepted by GetSolidFaces.
			FaceArray farr = GetSolidFaces(wall, op);
			if (farr == null) return false;
			List<Autodesk.Revit.DB.PlanarFace> plfLst = new List<PlanarFace>();
			foreach (Autodesk.Revit.DB.Face f in farr)
			{
				PlanarFace pl = f as PlanarFace;
				if (pl != null)
				{
					XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(pl);
					// Normals pointing up or down are both accepted, so the list holds every
					// horizontal planar face.
					if (normal.Normalize().IsAlmostEqualTo(XYZ.BasisZ) || normal.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisZ))
					{
						plfLst.Add(pl);
					}
				}
			}

			var box3d = wall.get_BoundingBox(null);
			if (plfLst.Count == 2 && box3d != null)
			{
				XYZ box3dmin = box3d.Min;
				XYZ box3dmax = box3d.Max;

				// The higher face must sit at the box top and the lower one at the box bottom; for
				// faces at Z 0 and 3 with a box from 0 to 3 the result is true, while a sloped top
				// leaves one horizontal face and gives false.
				var unionFace = plfLst[0].Origin.Z > plfLst[1].Origin.Z ? plfLst[0] : plfLst[1];
				var littleFace = plfLst[0].Origin.Z > plfLst[1].Origin.Z ? plfLst[1] : plfLst[0];

				if (MathUtil.IsAlmostEqual(unionFace.Origin.Z, box3dmax.Z) && MathUtil.IsAlmostEqual(littleFace.Origin.Z, box3dmin.Z))
				{
					return true;
				}
			}

			return false;

		}

		//获取元素表面方向向上的面
		public static List<PlanarFace> GetTopFaces(Options ro, Solid solid, List<Autodesk.Revit.DB.Face> errFaces)
		{
			if (null == solid) return null;
			FaceArray fArry = solid.Faces;
			if (fArry == null) return null;
			List<PlanarFace> PlfLst = new List<PlanarFace>();

			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					// The normal is taken from the first triangle of the triangulation as
					// (v2-v1)×(v0-v1), so its sign follows that triangle's vertex order; faces
					// within 5 degrees of +Z are kept.
					MeshTriangle mth = pl.Triangulate(1).get_Triangle(0);
					if (mth.get_Vertex(2).Subtract(mth.get_Vertex(1)).CrossProduct(mth.get_Vertex(0).Subtract(mth.get_Vertex(1)))
										.AngleTo(XYZ.BasisZ) < 5 * Math.PI / 180)
					{
						PlfLst.Add(pl);
					}
				}
			}

			// With no upward faces found, planar faces from errFaces whose normal is within 5
			// degrees of −Z are used instead, and null is returned if there are still none.
			int iface = PlfLst.Count();
			if (iface == 0)
			{
				foreach (Autodesk.Revit.DB.Face f in errFaces)
				{
					if (f is PlanarFace)
					{
						PlanarFace pl = f as PlanarFace;
						if (MultiVersionFunctions.GetPlanceFaceNormal(pl).AngleTo(XYZ.BasisZ.Negate()) < 5 * Math.PI / 180)
						{
							PlfLst.Add(pl);

						}
					}
				}
				if (PlfLst.Count == 0) return null;
				return PlfLst;
			}
			else
			{
				// Otherwise each planar errFace whose hash code matches a listed face removes that
				// face, and an unmatched one within 5 degrees of −Z is added; Remove(null) with no
				// match leaves the list unchanged.
				bool isIn = false;
				foreach (Autodesk.Revit.DB.Face f in errFaces)
				{
					isIn = false;
					if (f is PlanarFace)
					{
						PlanarFace pl = f as PlanarFace;

						PlanarFace deplfc = null;
						for (int i = PlfLst.Count - 1; i >= 0; i--)
						{


							if (PlfLst[i].GetHashCode() == pl.GetHashCode())
							{
								isIn = true;
								deplfc = PlfLst[i];
								break;
							}
						}
						PlfLst.Remove(deplfc);
						if (!isIn && MultiVersionFunctions.GetPlanceFaceNormal(pl).AngleTo(XYZ.BasisZ.Negate()) < 5 * Math.PI / 180)
						{
							PlfLst.Add(pl);

						}
					}
				}
				return PlfLst;
			}
		}

		/// <summary>
		/// Keeps planar faces within 5 degrees of either +Z or −Z, so both upper and lower
		/// horizontal faces are returned; null when none qualify.
		/// </summary>
		public static FaceArray GetBottomFaces(Options op, Element elem)
		{
			FaceArray fArry = GetSolidFaces(elem, op);
			if (fArry == null) return null;
			FaceArray fArryBottom = new FaceArray();

			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					double anglez = (MultiVersionFunctions.GetPlanceFaceNormal(pl).AngleTo(XYZ.BasisZ));
					double anglezneg = (MultiVersionFunctions.GetPlanceFaceNormal(pl)).AngleTo(XYZ.BasisZ.Negate());
					if (anglez < 5 * Math.PI / 180 || anglezneg < 5 * Math.PI / 180)
					{
						fArryBottom.Append(pl);
					}
				}
			}
			if (fArryBottom.Size == 0) return null;
			return fArryBottom;
		}

		/// <summary>
		/// Same up-or-down filter as the element overload, applied directly to a given solid.
		/// </summary>
		public static FaceArray GetBottomFaces(Solid solid)
		{
			if (null == solid) return null;
			FaceArray fArry = solid.Faces;
			if (fArry == null) return null;
			FaceArray fArryBottom = new FaceArray();

			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					double anglez = (MultiVersionFunctions.GetPlanceFaceNormal(pl).AngleTo(XYZ.BasisZ));
					double anglezneg = (MultiVersionFunctions.GetPlanceFaceNormal(pl)).AngleTo(XYZ.BasisZ.Negate());
					if (anglez < 5 * Math.PI / 180 || anglezneg < 5 * Math.PI / 180)
					{
						fArryBottom.Append(pl);
					}
				}
			}
			if (fArryBottom.Size == 0) return null;
			return fArryBottom;
		}

		/// <summary>
		/// Keeps only planar faces whose normal is within 5 degrees of −Z; null when none qualify.
		/// </summary>
		public static FaceArray GetStrictBottomFaces(Options op, Element elem)
		{
			FaceArray fArry = GetSolidFaces(elem, op);
			if (fArry == null) return null;
			FaceArray fArryBottom = new FaceArray();

			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					if ((MultiVersionFunctions.GetPlanceFaceNormal(pl)).AngleTo(XYZ.BasisZ.Negate()) < 5 * Math.PI / 180)
					{
						fArryBottom.Append(pl);
					}
				}
			}
			if (fArryBottom.Size == 0) return null;
			return fArryBottom;
		}

		/// <summary>
		/// Same −Z filter applied directly to a given solid.
		/// </summary>
		public static FaceArray GetStrictBottomFaces(Solid solid)
		{
			if (null == solid) return null;
			FaceArray fArry = solid.Faces;
			if (fArry == null) return null;
			FaceArray fArryBottom = new FaceArray();

			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					if ((MultiVersionFunctions.GetPlanceFaceNormal(pl)).AngleTo(XYZ.BasisZ.Negate()) < 5 * Math.PI / 180)
					{
						fArryBottom.Append(pl);
					}
				}
			}
			if (fArryBottom.Size == 0) return null;
			return fArryBottom;
		}




		//获取此构件最低的平面
		public static PlanarFace GetLowestFace(List<PlanarFace> tbface)
		{
			// dmin is seeded from the first line edge found. Later faces replace fmin only
			// when strictly lower, so on a tie the earlier face wins.
			double dmin = 0.00;
			int fmin = 0;
			int iEdge = 0;
			bool bSeeded = false;

			for (int i = 0; i < tbface.Count(); i++)
			{
				EdgeArrayArray earr = tbface[i].EdgeLoops;
				for (int j = 0; j < earr.Size; j++)
				{

					iEdge = 0;
					foreach (Autodesk.Revit.DB.Edge linefi in earr.get_Item(j))
					{
						Curve curEdge = linefi.AsCurve();
						if (curEdge != null && curEdge is Line)
						{

							double dTmp = 0.00;
							XYZ ptStart = GetEndPoint(curEdge, 0);
							XYZ ptEnd = GetEndPoint(curEdge, 1);
							// Each line edge contributes the Z of its lower endpoint; arcs and
							// other curves are ignored.
							if (ptEnd.Z > ptStart.Z)
							{
								dTmp = ptStart.Z;
							}
							else
							{
								dTmp = ptEnd.Z;
							}


							if (!bSeeded)
							{
								dmin = dTmp;
								fmin = i;
								bSeeded = true;
							}
							else if (i == 0)
							{
								// Lower values on face 0 only lower dmin, since fmin already
								// points at face 0.
								if (dmin > dTmp)
								{
									dmin = dTmp;
								}

							}
							else
							{
								if (dmin > dTmp)
								{
									dmin = dTmp;
									fmin = i;
								}

							}
						}
						iEdge++;
					}
				}
			}

			// For faces whose lowest line Z is 2.0, 0.5 and 0.5, fmin ends at 1; if no face has
			// line edges, face 0 is returned, and the list must not be empty.
			return tbface[fmin];
		}


		//仅获取Element的solid
		public static Solid GetSolid(Element elem, Options op)
		{//仅取第一个solid
			List<Solid> tbSolids = new List<Solid>();
			List<Mesh> tbMeshs = new List<Mesh>();
			List<GeometryElement> tbGeomElements = new List<GeometryElement>();
			CollectSolidMeshGeometry(elem.get_Geometry(op),
																tbSolids,
																tbMeshs,
																tbGeomElements,
																false,
																true);

			// Returns null when there is no solid, or when there are several solids and no mesh;
			// for example, 2 solids with 0 meshes give null, and 2 solids with 1 mesh give the
			// first solid.
			if (tbSolids.Count == 0 || (tbSolids.Count != 1 && tbMeshs.Count == 0))
			{
				return null;
			}
			return tbSolids[0];
		}


		//获取元素的solid的
		public static FaceArray GetSolidFaces(Element elem, Options op)
		{
			List<Solid> tbSolids = new List<Solid>();
			List<Mesh> tbMeshs = new List<Mesh>();
			List<GeometryElement> tbGeomElements = new List<GeometryElement>();
			CollectSolidMeshGeometry(elem.get_Geometry(op),
			tbSolids,
			tbMeshs,
			tbGeomElements,
			false,
			true);

			// Same acceptance rule as GetSolid, returning the first solid's face array.
			if (tbSolids.Count == 0 || (tbSolids.Count != 1 && tbMeshs.Count == 0))
			{
				return null;
			}
			return tbSolids[0].Faces;
		}

		//通过族类型获取轮廓的高宽
		public static void GetProfilefromFamSym(FamilySymbol famSym, ref int width, ref int height)
		{
			if (famSym != null)
			{
				var gSet = new Autodesk.Revit.DB.Options();
				// Fine detail level is requested so the symbol's geometry includes its profile
				// lines.
				gSet.DetailLevel = ViewDetailLevel.Fine;

				GeometryElement geoElm = famSym.get_Geometry(gSet);

				if (null == geoElm) return;

				// Only top-level Line objects are read; lines in other directions leave width and
				// height unchanged.
				foreach (GeometryObject gpMeter in geoElm)
				{
					if (gpMeter != null && gpMeter is Line)
					{
						Line line = gpMeter as Line;

						if (line.Direction.Normalize().IsAlmostEqualTo(XYZ.BasisX) || line.Direction.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisX))
						{
							// Length in feet times 304.8 gives millimetres, rounded; for example,
							// 0.5 ft gives 152.4 and then 152, and a later X-aligned line
							// overwrites an earlier one.
							width = (int)Math.Round(line.Length * 304.8, 0);
						}
						else if (line.Direction.Normalize().IsAlmostEqualTo(XYZ.BasisY) || line.Direction.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisY))
						{
							height = (int)Math.Round(line.Length * 304.8, 0);
						}
					}

				}
			}
		}

		public static bool IsRectProfileFamily(Element profileFamily, ref int width, ref int height)
		{
			if (profileFamily != null)
			{
				// A non-null element that is not a FamilySymbol returns false and leaves width and
				// height unchanged.
				FamilySymbol ps = profileFamily as FamilySymbol;
				if (ps != null)
				{
					int iw = 0;
					int ih = 0;
					GetProfilefromFamSym(ps, ref iw, ref ih);

					// True only when both an X line and a Y line were found with a length that
					// rounds to at least 1 mm; then the ref width and height get the sizes.
					if (iw != 0 && ih != 0)
					{
						width = iw;
						height = ih;
						return true;
					}
				}
			}

			return false;
		}

		public static void GetElementFacesByDirToSolid(List<Autodesk.Revit.DB.Face> errorFaces, Element elem, Options op, bool bDirToSolid = false)
		{
			//找到现实的层面,从Solid里面触发一跟直线，判断个数碰撞
			List<Solid> tbSolids = new List<Solid>();
			List<Mesh> tbMeshs = new List<Mesh>();
			List<GeometryElement> tbGeomElements = new List<GeometryElement>();
			CollectSolidMeshGeometry(elem.get_Geometry(op),
															tbSolids,
															tbMeshs,
															tbGeomElements,
															false,
															true);
			// Faces from every collected solid are appended to errorFaces, which is never cleared
			// here.
			for (int i = 0; i < tbSolids.Count; i++)
			{
				GetSolidFacesByDirToSolid(errorFaces, tbSolids[i], op, bDirToSolid);
			}
		}

		public static void GetSolidFacesByDirToSolid(List<Autodesk.Revit.DB.Face> errorFaces, Solid solid, Options op, bool bDirToSolid = false)
		{
			//找到现实的层面,从Solid里面触发一跟直线，判断个数碰撞

			if ((GeometryObject)solid == (GeometryObject)(null)) return;
			SolidCurveIntersectionOptions cvOption = new SolidCurveIntersectionOptions();
			// This result type returns the parts of the line that lie inside the solid, so a
			// nonzero count means the line entered it.
			cvOption.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
			foreach (Autodesk.Revit.DB.Face f in solid.Faces)
			{
				// The start point is the midpoint of the first triangle's v0–v2 edge, and the
				// normal's sign follows that triangle's vertex order.
				MeshTriangle mth = f.Triangulate().get_Triangle(0);
				XYZ center = new XYZ((mth.get_Vertex(0).X + mth.get_Vertex(2).X) * 0.5,
					(mth.get_Vertex(0).Y + mth.get_Vertex(2).Y) * 0.5,
					(mth.get_Vertex(0).Z + mth.get_Vertex(2).Z) * 0.5);
				XYZ normal = mth.get_Vertex(2).Subtract(mth.get_Vertex(1)).CrossProduct(mth.get_Vertex(0).Subtract(mth.get_Vertex(1)));

				Autodesk.Revit.DB.Line l = null;

				try
				{
					// The direction is scaled by 1524 / 1000 / 0.3048 = 5, giving a 5 foot line,
					// which is 1.524 m in Revit's internal feet.
					l = Line.CreateBound(new XYZ(center.X, center.Y, center.Z), new XYZ(center.X + normal.Normalize().Multiply(1000 * 1.524).X / 1000 / 0.3048,
								center.Y + normal.Normalize().Multiply(1000 * 1.524).Y / 1000 / 0.3048, center.Z + normal.Normalize().Multiply(1000 * 1.524).Z / 1000 / 0.3048));
				}
				catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException e)
				{
					// Faces for which CreateBound rejects the two points are skipped.
					continue; //Line isBound is false
				}

				try
				{
					var sslf = solid.IntersectWithCurve(l, cvOption);

					// With bDirToSolid false, faces whose line enters the solid are collected;
					// with true, faces whose line stays outside are collected.
					if (sslf.SegmentCount != 0)
					{
						if (!bDirToSolid)
						{
							errorFaces.Add(f);
						}
					}
					else
					{
						if (bDirToSolid)
							errorFaces.Add(f);


					}
				}
				catch (Autodesk.Revit.Exceptions.ArgumentException e)
				{
					// Any ArgumentException from the intersection is rethrown as a plain Exception
					// with a fixed message, so callers can only catch the base type.
					throw new Exception("体数据不闭合！");
				}
			}
		}



		//获取元素的Solid所有的面
		public static List<Autodesk.Revit.DB.Face> GetAllSolidFaces(Element elem, Options op)
		{
			List<Solid> tbSolids = new List<Solid>();
			List<Mesh> tbMeshs = new List<Mesh>();
			List<GeometryElement> tbGeomElements = new List<GeometryElement>();
			CollectSolidMeshGeometry(elem.get_Geometry(op),
															tbSolids,
															tbMeshs,
															tbGeomElements,
															false,
															true);
			// Unlike GetSolidFaces, faces of every collected solid are included with no count
			// rule; the list is empty when there is no solid.
			List<Autodesk.Revit.DB.Face> Solidfaces = new List<Autodesk.Revit.DB.Face>();
			for (int i = 0; i < tbSolids.Count; i++)
			{
				for (int j = 0; j < tbSolids[i].Faces.Size; j++)
				{
					Solidfaces.Add(tbSolids[i].Faces.get_Item(j));
				}
			}
			return Solidfaces;
		}

		public static void GetSolidTopAndBottomFaces(List<PlanarFace> vecTopFaces, List<PlanarFace> vecBottomFaces, Element elem)
		{
			// Both lists are only appended to, never cleared.
			if (vecTopFaces == null || vecBottomFaces == null)
				return;
			//首先从Geo中获取向上的层面                 
			List<Autodesk.Revit.DB.Face> errNormalUpFaces = new List<Autodesk.Revit.DB.Face>();
			// Default Options are passed to get_Geometry; the faces found are those whose
			// triangle normal points into the solid.
			GetElementFacesByDirToSolid(errNormalUpFaces, elem, new Options());
			//结合Geo中的方向向上的面和Solid中的面



			bool bisfind = false;



			// Geometry is read a second time with fresh default Options, and only the first
			// accepted solid's faces are classified.
			Options op = new Options();
			FaceArray fArry = GetSolidFaces(elem, op);
			if (fArry == null) return;
			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				if (f is PlanarFace)
				{
					PlanarFace pl = f as PlanarFace;
					// anglez near 0 means the normal points up (+Z), and near π means it points
					// down (−Z).
					double anglez = (MultiVersionFunctions.GetPlanceFaceNormal(pl)).AngleTo(XYZ.BasisZ);
					bisfind = false;

					// A face counts as found when some collected face has an equal normal and an
					// equal origin.
					foreach (PlanarFace plfc in errNormalUpFaces.OfType<PlanarFace>())
					{
						if (MultiVersionFunctions.GetPlanceFaceNormal(plfc).IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(pl)) && plfc.Origin.IsAlmostEqualTo(pl.Origin))
						{
							bisfind = true;
							break;
						}
					}

					if (bisfind)
					{
						// For found faces the roles are swapped: an angle above 175 degrees makes
						// a top face and below 5 degrees a bottom face, while faces in between go
						// to neither list.
						if (MathUtil.IsGreater(anglez, Math.PI - 5 * Math.PI / 180))
						{
							vecTopFaces.Add(pl);
						}
						if (MathUtil.IsLess(anglez, 5 * Math.PI / 180))
						{
							vecBottomFaces.Add(pl);
						}
					}
					else
					{
						// For unfound faces an angle of 0 makes a top face and about 180 degrees a
						// bottom face.
						if (MathUtil.IsGreater(anglez, Math.PI - 5 * Math.PI / 180))
						{
							vecBottomFaces.Add(pl);
						}
						if (MathUtil.IsLess(anglez, 5 * Math.PI / 180))
						{
							vecTopFaces.Add(pl);
						}
					}
				}
			}

		}

		//通过某个面获取其所有和他有公共边的面
		public static void GetSolidFacesByOneFace(List<Autodesk.Revit.DB.Face> faces, Autodesk.Revit.DB.Face face)
		{
			// The starting face and every face reached through shared edges are appended to the
			// caller's list.
			FindFace(faces, face);
		}

		//递归函数，通过一个面(递归部分的公共边获取face)获取其所有共边的面
		public static void FindFace(List<Autodesk.Revit.DB.Face> faces, Autodesk.Revit.DB.Face curFace)
		{
			///找到共边的face***********************
			//首先确定edge   				
			EdgeArray edgeArr = curFace.EdgeLoops.get_Item(0);
			//通过edge得到相邻的face

			Autodesk.Revit.DB.Face newFace = null;
			int iArrSize = 0;
			int j = 0;
			bool bIsNewFace = true;
			// curFace is added before its neighbours are visited, so the duplicate scan stops the
			// recursion from coming back to it.
			faces.Add(curFace);
			foreach (Edge curEdge in edgeArr)
			{
				bIsNewFace = true;
				// Each edge borders two faces; whichever one is not curFace is taken as the
				// neighbour.
				newFace = GetFace(curEdge, 0);

				if (curFace.Equals(newFace))
				{
					newFace = GetFace(curEdge, 1);
				}
				iArrSize = faces.Count;
				// Linear scan over every face collected so far, so the total cost grows with the
				// square of the face count.
				for (j = 0; j < iArrSize; j++)
				{
					if (newFace.Equals(faces[j]))
					{
						bIsNewFace = false;
					}
				}
				//新面未被添加过时，递归查找其共边的面
				if (bIsNewFace)
				{
					// Depth-first recursion that walks only each face's first edge loop, so its
					// depth can reach the number of connected faces.
					FindFace(faces, newFace);
				}
			}
		}

		//获取构件的底部和顶部高度
		public static bool GetBottomAndTop(Options op, Element wall, ref double dBottom, ref double dTop)
		{
			FaceArray fArry = GetSolidFaces(wall, op);
			if (fArry == null) return false;
			// The first tessellated point seeds both bounds; the scan covers only the first solid
			// accepted by GetSolidFaces.
			bool isFirstVertex = true;
			foreach (Autodesk.Revit.DB.Face f in fArry)
			{
				foreach (EdgeArray earr in f.EdgeLoops)
				{
					foreach (Autodesk.Revit.DB.Edge e in earr)
					{

						IList<XYZ> pts = e.Tessellate();
						foreach (XYZ v in pts)
						{

							if (isFirstVertex)
							{
								dBottom = dTop = v.Z;
								isFirstVertex = false;
							}
							else
							{
								// For points at Z 0, 3 and -0.2, dTop ends at 3 and dBottom at
								// -0.2.
								if (MathUtil.IsLess(dTop, v.Z))
								{
									dTop = v.Z;
								}
								if (MathUtil.IsGreater(dBottom, v.Z))
								{
									dBottom = v.Z;
								}
							}
						}
					}
				}
			}
			// Returns false with both ref values unchanged when no point was found.
			if (isFirstVertex)
			{
				return false;
			}
			return true;
		}

	}
}
