/*
 * Measures and selects faces of Revit elements by elevation, and converts face and curve geometry
 * between coordinate frames for export. Most queries break each face's edge loops into tessellated
 * points, or triangulate the face, and then take Z extremes, averages or counts. GetTopFaces and
 * GetBottomFaces choose horizontal faces: host objects use HostObjectUtils, and other elements
 * filter their solid faces by normal. Thickness, elevation, overlap and containment checks build
 * on those faces, on compound-structure layer widths or on bounding boxes. All methods are static
 * and keep no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using GLDRevitAPI;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 面相关处理
    /// </summary>
    public partial class FaceUtils
    {
        /// <summary>
        /// Returns how much the vertical Z ranges of two faces overlap, using the untransformed min
        /// and max edge-point elevations of each face. For example, a left face at 0..10 and a
        /// right face at 4..15 give min(10,15) - 4 = 6. Disjoint ranges give 0, not a negative gap.
        /// </summary>
        public static double GetFaceVerticalOverlayLength(Face left, Face right)
        {
            double leftMin = GetFaceMinElev(left);
            double leftMax = GetFaceMaxElev(left);
            double rightMin = GetFaceMinElev(right);
            double rightMax = GetFaceMaxElev(right);
            double overlapFromRightMin;
            double result;
            // The branch starts from the higher of the two bottoms. Faces with equal bottoms take
            // this branch, so left 2..5 and right 2..8 give min(5,8) - 2 = 3.
            if (leftMin <= rightMin)
            {
                // The overlap ends at the lower of the two tops, so a right face lying wholly
                // inside the left face's range gives the right face's own height.
                overlapFromRightMin = Math.Min(leftMax, rightMax) - rightMin;
              
                if (!(overlapFromRightMin < 0))
                {
                    result = overlapFromRightMin;
                }
                else
                {
                    result = 0;
                }            
            }
            else
            {
                // Here the left face starts higher. Left 5..9 and right 0..3 give min(9,3) - 5 =
                // -2, which is clamped to 0 below.
                double overlapFromLeftMin = Math.Min(leftMax, rightMax) - leftMin;
                if (!(overlapFromLeftMin < 0))
                {
                    result = overlapFromLeftMin;
                }
                else
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取几何实体
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static List<Solid> GetSolids(Element elem)
        {
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshes, false);
            // 查看是否有实体包含多个物体
            List<Solid> splitSolids = new List<Solid>();
            foreach (var item in solids)
            {
                // SplitVolumes breaks a solid made of several disconnected volumes into one solid
                // per volume, so an element whose geometry holds two separate blocks in one solid
                // comes back as two entries.
                splitSolids.AddRange(SolidUtils.SplitVolumes(item));
            }
            return splitSolids;
        }

        /// <summary>
        /// 获得几何实体的最小高度
        /// </summary>
        public static double GetFaceMinElev(Element elem, Face face)
        {
            List<double> list = new List<double>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    // Tessellate includes each curve's end points, so straight edges add their two
                    // ends and curved edges add intermediate points. The minimum is therefore
                    // taken over this approximation.
                    foreach (XYZ xyz in edge.AsCurve().Tessellate())
                    {
                        list.Add(xyz.Z);
                    }
                }
            }
            // Sorting ascending puts the lowest Z first. A face with no edge points returns 0.0,
            // which cannot be told apart from a face lying at elevation 0.
            list.Sort();
            if (list.Count == 0)
            {
                return 0.0;
            }
            return list[0];
        }

        /// <summary>
        /// 获取面上的最低点
        /// </summary>
        /// <param name="face">面</param>
        public static XYZ GetFaceMinPt(Face face)
        {
            List<XYZ> list = new List<XYZ>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    foreach (XYZ item in edge.AsCurve().Tessellate())
                    {
                        list.Add(item);
                    }
                }
            }
            // OrderBy is a stable sort, so among points with equal Z the one met first in loop and
            // edge order is returned.
            list = list.OrderBy((XYZ x) => x.Z).ToList();
            if (list.Count > 0)
            {
                return list.First();
            }
            // A face whose loops yield no points gives null, and callers must check for it.
            return null;
        }

        /// <summary>
        /// 获取面上的最低点和最高点（按边的离散点的Z值）
        /// </summary>
        public static void GetFaceExtremePt(Face face, ref XYZ minPt, ref XYZ maxPt)
        {
            // Wraps the face in a one-element list so the single-face and multi-face cases share
            // one code path.
            GetFaceExtremePt(new List<Face>() { face }, ref minPt, ref maxPt);
        }

        /// <summary>
        /// 获取多个面上的最低点和最高点；没有点时不改动传入的值
        /// </summary>
        public static void GetFaceExtremePt(IEnumerable<Face> faces, ref XYZ minPt, ref XYZ maxPt)
        {
            // Points from every face are pooled, so the result is the overall lowest and highest
            // point across all faces, not per face.
            List<XYZ> list = new List<XYZ>();
            foreach (Face face in faces)
            {
                foreach (EdgeArray edgeArray in face.EdgeLoops)
                {
                    foreach (Edge edge in edgeArray)
                    {
                        list.AddRange(edge.AsCurve().Tessellate());
                    }
                }
            }
            // With no points, minPt and maxPt keep whatever the caller passed in. GetSlabFacePoint
            // relies on this by passing null and returning null.
            if (list.Count > 0)
            {
                // Both orderings are stable, so ties resolve to the first point collected, and a
                // single-point list returns the same point as both min and max.
                minPt = list.OrderBy(x => x.Z).First();
                maxPt = list.OrderByDescending(x => x.Z).First();
            }
        }

        /// <summary>
        /// 获取板顶面的最高点（bTop）或底面的最低点；找不到面时返回null
        /// </summary>
        public static XYZ GetSlabFacePoint(Element elem, bool bTop = true)
        {
            XYZ minPt = null, maxPt = null;
            // Top faces feed the highest point and bottom faces the lowest point. GetTopFaces and
            // GetBottomFaces are called with bColumnCap false, so non-host elements with faces at
            // mixed heights or with non-planar faces yield an empty list, and the method returns
            // null.
            GetFaceExtremePt(bTop ? GetTopFaces(elem) : GetBottomFaces(elem), ref minPt, ref maxPt);
            return bTop ? maxPt : minPt;
        }

        /// <summary>
        /// 获得几何实体的最小高度
        /// </summary>
        public static double GetFaceMinElev(Face face, Transform trForm = null)
        {
            List<double> list = new List<double>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Curve curve = edge.AsCurve();
                    // The optional transform is applied to each curve before tessellation, so the
                    // Z values are measured in the transformed frame. With null, the face's own
                    // coordinates are used.
                    if (trForm != null)
                    {
                        curve = curve.CreateTransformed(trForm);
                    }
                    foreach (XYZ xyz in curve.Tessellate())
                    {
                        list.Add(xyz.Z);
                    }
                }
            }
            // Ascending sort, so the first entry is the minimum. No points gives 0.0.
            list.Sort();
            if (list.Count == 0)
            {
                return 0.0;
            }
            return list[0];
        }

        /// <summary>
        /// 获得几何实体中的Z最大值
        /// </summary>
        public static double GetFaceMaxElev(Face face, Transform trForm = null)
        {
            // Mirrors GetFaceMinElev and returns the largest Z, optionally after transforming each
            // edge curve.
            List<double> list = new List<double>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Curve curve = edge.AsCurve();
                    if (trForm != null)
                    {
                        curve = curve.CreateTransformed(trForm);
                    }
                    foreach (XYZ xyz in curve.Tessellate())
                    {
                        list.Add(xyz.Z);
                    }
                }
            }
            list.Sort();
            if (list.Count == 0)
            {
                return 0.0;
            }
            // The last entry of the ascending sort is the maximum. An empty list returns 0.0.
            return list[list.Count - 1];
        }


        /// <summary>
        /// 获得几何实体的厚度属性
        /// </summary>
        public static double GetThickness(Element elem, Transform localTransform = null, bool bFaceSlab = false)
        {
            double thickness = 0.0;
            double result;
            try
            {
                // The wall width parameter is tried first, and the floor thickness parameter is
                // used only when the element has no wall width.
                Parameter parameter = elem.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM) ?? elem.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                if (parameter != null)
                {
                    if (bFaceSlab)//GetThickness重载---bFaceSlab将会受到标高变化的影响
                    {
                        // Subtracting the layers outside the core on both sides leaves the core
                        // thickness. For example, a 300 total with 20 exterior and 30 interior
                        // layers gives 250.
                        thickness = parameter.AsDouble() - GetExteriorLayersThickness(elem) - GetInteriorLayersThickness(elem);
                    }
                    else
                    {
                        thickness = parameter.AsDouble();
                    }
                }
                else
                {
                    // 通过查找顶部面和底部面的Z坐标差值来间接获取厚度
                    double topFaceZ = GetTopFaces(elem).First<Face>().Triangulate().Vertices.First<XYZ>().Z;
                    // Without either parameter, thickness is the Z of the first triangulation
                    // vertex of the first top face minus that of the first bottom face. When no
                    // top or bottom face is found, First throws, and the catch below returns the
                    // value held at that point.
                    double bottomFaceZ = GetBottomFaces(elem).First<Face>().Triangulate().Vertices.First<XYZ>().Z;
                    thickness = topFaceZ - bottomFaceZ;
                }
                bool isSlabShapeEdited = false;
                Floor floor = elem as Floor;
                if (floor != null)
                {
                    // Only a Floor whose shape editor is enabled counts as shape-edited. Other
                    // element types never take the cosine correction.
                    if (floor.SlabShapeEditor != null && floor.SlabShapeEditor.IsEnabled)
                    {
                        isSlabShapeEdited = true;
                    }
                }
                if (localTransform != null && isSlabShapeEdited)//楼板无标高Z轴厚度问题修复
                {
                    // Scales thickness by the cosine of the angle between the local Z axis and
                    // world Z. For example, a 60 degree tilt halves the value, and an untilted
                    // transform leaves it unchanged.
                    thickness = Math.Cos(localTransform.BasisZ.AngleTo(XYZ.BasisZ)) * thickness;
                }
                // Convert.ToInt32 rounds to the nearest integer, and halves go to the even
                // neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
                result = Convert.ToInt32(thickness * MathUtil.LinearScale);
            }
            catch (Exception ex)
            {
                // On any exception the raw thickness is returned without the LinearScale
                // conversion or rounding.
                result = thickness;
            }
            return result;
        }

        /// <summary>
        /// 获取面中心点
        /// </summary>
        /// <param name="face">面</param>
        public static XYZ GetFaceCenterPt(PlanarFace face)
        {
            // Averages every tessellated edge point, not the area centroid. On a square made of
            // four lines each corner is collected twice, once per adjacent edge, and the average
            // is still the square's centre.
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            List<double> zs = new List<double>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    foreach (XYZ xyz in edge.AsCurve().Tessellate())
                    {
                        xs.Add(xyz.X);
                        ys.Add(xyz.Y);
                        zs.Add(xyz.Z);
                    }
                }
            }
            double centerX = 0.0;
            foreach (double x in xs)
            {
                centerX += x;
            }
            // A face with no edge points divides 0.0 by zero, which yields NaN coordinates rather
            // than an exception.
            centerX /= xs.Count;
            double centerY = 0.0;
            foreach (double y in ys)
            {
                centerY += y;
            }
            centerY /= ys.Count;
            double centerZ = 0.0;
            foreach (double z in zs)
            {
                centerZ += z;
            }
            centerZ /= zs.Count;
            return new XYZ(centerX, centerY, centerZ);
        }

        /// <summary>
        /// Returns the upward-facing faces of an element. Floors, roofs and ceilings use Revit's
        /// host top-face references, and other elements are checked over the faces of their solids.
        /// When the faces cannot be classified as described below, an empty list is returned rather
        /// than null.
        /// </summary>
        public static List<Face> GetTopFaces(Element elem, ref Transform trForm, bool bColumnCap = false)
        {
            List<Face> list = new List<Face>();
            List<Face> result;
            try
            {
                // For these host types, faces come from references, so trForm is reset to
                // identity. In the other branch trForm keeps the caller's value, because
                // GetElementFaces does not assign it.
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    foreach (Reference reference in HostObjectUtils.GetTopFaces(elem as HostObject))
                    {
                        GeometryObject geometryObjectFromReference = elem.GetGeometryObjectFromReference(reference);
                        if (geometryObjectFromReference is Face)
                        {
                            list.Add(geometryObjectFromReference as Face);
                        }
                    }
                    trForm = Transform.Identity;
                    result = list;
                }
                else
                {
                    List<Face> elementFaces = FaceUtils.GetElementFaces(elem, ref trForm);
                    foreach (Face face in elementFaces)
                    {
                        // One non-planar face anywhere on the element, such as a cylindrical side,
                        // makes the whole result empty.
                        if (!(face is PlanarFace))
                        {
                            result = list;
                            return result;
                        }
                    }
                    List<PlanarFace> planarFaces = elementFaces.OfType<PlanarFace>().ToList<PlanarFace>();
                    // Keeps only faces whose normal Z is 1 within 1e-6, so the faces must point
                    // straight up. Sloped or downward faces are dropped.
                    planarFaces = (from face in planarFaces
                             where MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1.0, 1E-06)
                             select face).ToList<PlanarFace>();
                    // For a column cap every upward face is returned, whatever its height.
                    if (bColumnCap)
                    {
                        list.AddRange(planarFaces);
                        result = list;
                    }
                    else
                    {
                        // Otherwise all upward faces must share the first face's origin Z within
                        // 1e-4. For example, faces at 3.0 and 3.00005 pass, while a step from 3.0
                        // to 3.5 returns an empty list. A PlanarFace origin lies on the plane, so
                        // for a horizontal face its Z is the face's elevation.
                        double firstZ = 0.0;
                        int index = 0;
                        foreach (PlanarFace planarFace in planarFaces)
                        {
                            if (index < 1)
                            {
                                firstZ = planarFace.Origin.Z;
                            }
                            if (Math.Abs(planarFace.Origin.Z - firstZ) > 0.0001)
                            {
                                result = list;
                                return result;
                            }
                            index++;
                        }
                        list.AddRange(planarFaces);
                        result = list;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from geometry access give the faces collected so far, which is an
                // empty list in the non-host branch.
                result = list;
            }
            return result;
        }

        /// <summary>
        /// Same selection as the overload with a transform, except that non-planar faces are not
        /// checked first. They are simply left out by the PlanarFace filter, so a curved side does
        /// not empty the result here.
        /// </summary>
        public static List<Face> GetTopFaces(Element elem, bool bColumnCap = false)
        {
            List<Face> list = new List<Face>();
            List<Face> result;
            try
            {
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    foreach (Reference reference in HostObjectUtils.GetTopFaces(elem as HostObject))
                    {
                        GeometryObject geometryObjectFromReference = elem.GetGeometryObjectFromReference(reference);
                        if (geometryObjectFromReference is Face)
                        {
                            list.Add(geometryObjectFromReference as Face);
                        }
                    }
                    result = list;
                }
                else
                {
                    // Only planar faces are kept before the normal test.
                    List<PlanarFace> planarFaces = GetElementFaces(elem).OfType<PlanarFace>().ToList<PlanarFace>();
                    planarFaces = (from face in planarFaces
                             where MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1.0, 1E-06)
                             select face).ToList<PlanarFace>();
                    if (bColumnCap)
                    {
                        list.AddRange(planarFaces);
                        result = list;
                    }
                    else
                    {
                        double firstZ = 0.0;
                        int index = 0;
                        foreach (PlanarFace planarFace in planarFaces)
                        {
                            if (index < 1)
                            {
                                firstZ = planarFace.Origin.Z;
                            }
                            if (Math.Abs(planarFace.Origin.Z - firstZ) > 0.0001)
                            {
                                result = list;
                                return result;
                            }
                            index++;
                        }
                        list.AddRange(planarFaces); 
                        result = list;
                    }
                }
            }
            catch (Exception ex)
            {
                result = list;
            }

            return result;
        }

        /// <summary>
        /// Returns downward-facing faces, mirroring GetTopFaces. Host types use the host
        /// bottom-face references, and other elements filter their solid faces for a normal Z of
        /// -1.
        /// </summary>
        public static List<Face> GetBottomFaces(Element elem, bool bColumnCap = false)
        {
            List<Face> list = new List<Face>();
            List<Face> result;
            try
            {
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    foreach (Reference reference in HostObjectUtils.GetBottomFaces(elem as HostObject))
                    {
                        GeometryObject geometryObjectFromReference = elem.GetGeometryObjectFromReference(reference);
                        if (geometryObjectFromReference is Face)
                        {
                            list.Add(geometryObjectFromReference as Face);
                        }
                    }
                    result = list;
                }
                else
                {
                    List<Face> source = FaceUtils.GetElementFaces(elem);
                    foreach (Face face in source)
                    {
                        // A non-planar face empties the result only when bColumnCap is false. With
                        // bColumnCap, curved faces are ignored by the PlanarFace filter.
                        if (!(face is PlanarFace) && !bColumnCap)
                        {
                            result = list;
                            return result;
                        }
                    }
                    List<PlanarFace> planarFaces = source.OfType<PlanarFace>().ToList<PlanarFace>();
                    planarFaces = (from face in planarFaces
                             where MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, -1.0, 1E-06)
                             select face).ToList<PlanarFace>();
                    if (bColumnCap)
                    {
                        list.AddRange(planarFaces);
                        result = list;
                    }
                    else
                    {
                        double firstZ = 0.0;
                        int index = 0;
                        foreach (PlanarFace planarFace in planarFaces)
                        {
                            if (index < 1)
                            {
                                firstZ = planarFace.Origin.Z;
                            }
                            // Same 1e-4 single-elevation rule as for top faces. Bottom faces at
                            // two different heights give an empty list.
                            if (Math.Abs(planarFace.Origin.Z - firstZ) > 0.0001)
                            {
                                result = list;
                                return result;
                            }
                            index++;
                        }
                        list.AddRange(planarFaces);
                        result = list;
                    }
                }
            }
            catch (Exception ex)
            {
                result = list;
            }

            return result;
        }

        /// <summary>
        /// 得到最高面
        /// </summary>
        public static Face GetMaxTopFace(IEnumerable<Face> listFaces)
        {
            // Picks the face whose lowest triangulated Z is highest. Planar faces with a normal
            // perpendicular to Z, which are vertical walls, are skipped, while curved faces are
            // always considered. Returns null when no face qualifies.
            Face bestFace = null;
            double bestZ = double.MinValue;
            Face lastFace = null;
            foreach (Face curFace in listFaces)
            {
                if (!(curFace is PlanarFace) || !GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(curFace as PlanarFace), XYZ.BasisZ))
                {
                    // Triangulate is called on each use, so one face may be triangulated up to
                    // three times in a single pass.
                    double curZ = (from xyz in curFace.Triangulate().Vertices
                                   select xyz.Z).Min();
                    // When the lowest Z ties within 1e-6, the face wins only if its highest vertex
                    // beats the highest vertex of lastFace. For example, two faces bottoming at
                    // 3.0 with tops at 3.2 and 3.5 resolve to the 3.5 face when it comes second.
                    if (MathUtil.IsAlmostEqual(curZ, bestZ, 1E-06))
                    {
                        if (lastFace != null && (from xyz in curFace.Triangulate().Vertices
                                              select xyz.Z).Max() > (from xyz in lastFace.Triangulate().Vertices
                                                                     select xyz.Z).Max())
                        {
                            bestZ = curZ;
                            bestFace = curFace;
                        }
                    }
                    else
                    {
                        // Before any face is seen, bestZ is double.MinValue, so the first
                        // qualifying face always wins here.
                        if (curZ > bestZ)
                        {
                            bestZ = curZ;
                            bestFace = curFace;
                        }
                        // lastFace is updated for every non-tied face, even one that did not win, so
                        // a tie is compared against the last face seen rather than against the
                        // current best.
                        lastFace = curFace;
                    }
                }
            }
            return bestFace;
        }

        /// <summary>
        /// 得到最低面
        /// </summary>
        public static Face GetMinBottomFace(IEnumerable<Face> listFaces)
        {
            // Mirror of GetMaxTopFace: picks the face whose highest triangulated Z is lowest,
            // skipping vertical planar faces, and returns null when none qualifies.
            Face bestFace = null;
            double bestZ = double.MaxValue;
            Face lastFace = null;
            foreach (Face curFace in listFaces)
            {
                if (!(curFace is PlanarFace) || !GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(curFace as PlanarFace), XYZ.BasisZ))
                {
                    double curZ = (from xyz in curFace.Triangulate().Vertices
                                   select xyz.Z).Max();
                    // On a tie of the highest Z within 1e-6, the face wins if its lowest vertex is
                    // below the lowest vertex of lastFace.
                    if (MathUtil.IsAlmostEqual(curZ, bestZ, 1E-06))
                    {
                        if (lastFace != null && (from xyz in curFace.Triangulate().Vertices
                                              select xyz.Z).Min() < (from xyz in lastFace.Triangulate().Vertices
                                                                     select xyz.Z).Min())
                        {
                            bestZ = curZ;
                            bestFace = curFace;
                        }
                    }
                    else
                    {
                        // bestZ starts at double.MaxValue, so the first qualifying face is always
                        // taken.
                        if (curZ < bestZ)
                        {
                            bestZ = curZ;
                            bestFace = curFace;
                        }
                        // As in GetMaxTopFace, lastFace tracks the last non-tied face seen, not
                        // the current best.
                        lastFace = curFace;
                    }
                }
            }
            return bestFace;
        }

        /// <summary>
        /// 切割面厚度是否一致
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsEqualThick(Element element)
        {
            // Decides whether an element has matching top and bottom faces. All must be exactly
            // PlanarFace, their total areas must agree within 1e-4, and family instances must also
            // have one top and one bottom face with the same plan outline.
            bool result = false;
            try
            {
                List<Face> topAndBottomFaces = new List<Face>();
                List<Face> topFaces = FaceUtils.GetTopFaces(element);
                List<Face> bottomFaces = FaceUtils.GetBottomFaces(element);
                // 某些面无法应用，如单弧形筒梁,注意，当从定制面获取顶面和底面时，因为定制时，可能没有顶面或者底面，结果可能出现差异。
                if (topFaces.Count == 0 || bottomFaces.Count == 0)
                {
                    // No top or no bottom face means no comparison can be made, so the element
                    // counts as not equal.
                    return false;
                }
                // Union drops any face object that appears in both lists before the type check.
                topAndBottomFaces.AddRange(topFaces.Union(bottomFaces));
                // The test uses the exact type, so a face of any other Face subclass, curved or
                // not, fails the check.
                if (topAndBottomFaces.Any((Face face) => face.GetType() != typeof(PlanarFace)))
                {
                    result = false;
                }
                else
                {
                    double topArea = topFaces.Sum((Face face) => face.Area);
                    double bottomArea = bottomFaces.Sum((Face face) => face.Area);
                    if (element is FamilyInstance)
                    {
                        // A family instance must have exactly one top and one bottom face, and
                        // several split faces on either side give false.
                        if (topFaces.Count != 1 || bottomFaces.Count != 1)
                        {
                            return false;
                        }
                        // Top vertices are flattened to Z=0 so that only plan positions are
                        // compared. Containment is tested with SplitXYZComparer.Comparer rather
                        // than the HashSet's own equality.
                        HashSet<XYZ> topXyzs = new HashSet<XYZ>(from topXyz in topFaces[0].Triangulate().Vertices
                                                                select new XYZ(topXyz.X, topXyz.Y, 0));

                        // Any flattened bottom vertex with no matching top vertex means the
                        // outlines differ, so the result is false even when the areas match.
                        if ((from bottomXyz in new HashSet<XYZ>(from bottomXyz in bottomFaces[0].Triangulate().Vertices
                                                                select new XYZ(bottomXyz.X, bottomXyz.Y, 0))
                             where !topXyzs.Contains(bottomXyz, SplitXYZComparer.Comparer)
                             select bottomXyz).Any<XYZ>())
                        {
                            return false;
                        }
                        // 因为梁、柱轴向位移与倾斜角度的原因，通过标高无法进一步区分
                    }
                    // For example, a top of total area 12.0 and a bottom of 12.00005 count as
                    // equal, while 12.0 against 12.5 does not.
                    result = MathUtil.IsAlmostEqual(topArea, bottomArea, 0.0001);
                }
            }
            catch (Exception ex)
            {
                // Any exception during face or area access is treated as not equal thickness.
                result = false;
            }     
            return result;
        }

        /// <summary>
        /// 得到顶面的高度
        /// </summary>
        public static double GetTopElev(Element elem)
        {
            // With no top faces the result is computed from 0.
            double minTopZ = 0.0;
            List<Face> topFaces = FaceUtils.GetTopFaces(elem);
            foreach (Face face in topFaces)
            {
                // Each pass overwrites minTopZ, so the value kept is the minimum triangulated Z of
                // the last face in the list.
                minTopZ = face.Triangulate().Vertices.Min(xyz => xyz.Z);
            }
            // The elevation is converted with LinearScale, divided by 1000, then passed through
            // GetLessPrecisionValue.
            return MathUtil.GetLessPrecisionValue(minTopZ * MathUtil.LinearScale / 1000.0);
        }

        /// <summary>
        /// 根据面转内部 面转内部
        /// </summary>
        public static List<CurveLoop> GetLoopsbyFace(Face face, Element elem, Transform transform, bool bFlat = true)
        {
            // Copies each edge loop of the face into a new CurveLoop. With bFlat false, each curve
            // is first mapped into the face's own plane frame through GetLocalCoodCurve.
            List<CurveLoop> result;
            try
            {
                List<CurveLoop> list = new List<CurveLoop>();
                foreach (CurveLoop firstCurveLoop in MultiVersionFunctions.GetLoopsList(face))
                {
                    CurveLoop curveLoop = new CurveLoop();
                    using (CurveLoopIterator curveLoopIterator2 = firstCurveLoop.GetCurveLoopIterator())
                    {
                        while (curveLoopIterator2.MoveNext())
                        {
                            Curve curve = curveLoopIterator2.Current;
                            // When bFlat is true, curves keep the face's own coordinates, and
                            // transform is not used.
                            if (!bFlat)
                            {
                                curve = FaceUtils.GetLocalCoodCurve(face, curve, transform);
                            }
                            // Null curves are skipped, so a loop can come back with fewer curves
                            // than the original.
                            if (curve != null)
                            {
                                curveLoop.Append(curve);
                            }
                        }
                    }
                    list.Add(curveLoop);
                }
                result = list;
            }
            catch (Exception)
            {
                // Any failure, including a CurveLoop.Append rejection for curves that no longer
                // join, surfaces as a single Exception with a fixed message and no inner
                // exception.
                throw new Exception("面轮廓获取失败");
            }

            return result;
        }

        /// <summary>
        /// Builds a frame from the first three triangulation vertices of the face after applying
        /// curTransform, then re-expresses the curve in that frame, so a planar face's curves end
        /// up near the local XY plane.
        /// </summary>
        public static Curve GetLocalCoodCurve(Face face, Curve curve, Transform curTransform)
        {
            XYZ pt0 = curTransform.OfPoint(face.Triangulate().Vertices[0]);
            XYZ pt1 = curTransform.OfPoint(face.Triangulate().Vertices[1]);
            XYZ pt2 = curTransform.OfPoint(face.Triangulate().Vertices[2]);
            // Three collinear vertices give a zero cross product, and the check below looks for
            // the zero basis vectors that result.
            Transform transform = FaceUtils.CreateTransformByXyzs(pt0, pt1, pt2);
            // 存在点共线情况
            if (transform.BasisX.IsAlmostEqualTo(XYZ.Zero) || transform.BasisY.IsAlmostEqualTo(XYZ.Zero) || transform.BasisZ.IsAlmostEqualTo(XYZ.Zero))
            {
                // The fourth vertex is tried only once. If it is also collinear, or the mesh has
                // just three vertices, the degenerate frame is kept.
                if (face.Triangulate().Vertices.Count > 3)
                {
                    XYZ pt3 = curTransform.OfPoint(face.Triangulate().Vertices[3]);
                    transform = FaceUtils.CreateTransformByXyzs(pt0, pt1, pt3);
                }
            }

            // The combined transform applies curTransform first and then the inverse of the face
            // frame. A curve is carried into the same space as the sampled points and then into
            // face-local coordinates.
            transform = transform.Inverse.Multiply(curTransform);

            // CreateTransformed returns a new curve, and the input curve is left as it was.
            return curve.CreateTransformed(transform);
        }

        /// <summary>
        /// Returns a frame with its origin at xyz1 and a Z axis along the plane normal that points
        /// upward. Its X and Y axes lie in the plane, with Y = Z × X so the frame stays
        /// right-handed.
        /// </summary>
        public static Transform CreateTransformByXyzs(XYZ xyz1, XYZ xyz2, XYZ xyz3)
        {
            // From here on xyz2 and xyz3 are edge vectors from xyz1, not points.
            xyz2 -= xyz1;
            xyz3 -= xyz1;
            XYZ xyz4 = xyz2;
            XYZ xyz5 = xyz2.CrossProduct(xyz3);
            XYZ xyz6 = null;
            // For points (0,0,0), (1,0,0) and (0,1,0), the normal is (0,0,1) and Y = (0,0,1) ×
            // (1,0,0) = (0,1,0), which gives the identity axes at origin xyz1.
            if (xyz5.Z > 0)
            {
                xyz6 = xyz5.CrossProduct(xyz4);
                
            }
            else
            {
                // When the normal points down or lies flat, it is negated and the X axis switches
                // to the xyz1→xyz3 edge, so Y is still Z × X in the new orientation.
                xyz5 = xyz5.Negate();
                xyz4 = xyz3;
                xyz6 = xyz5.CrossProduct(xyz4);
            }
            // 计算平面到XOY平面的坐标系变换
            XYZ xyz7 = xyz1;
            Transform transform = Transform.Identity;
            transform.Origin = xyz7;
            // Normalizing makes the basis unit length. If the input points are collinear, the
            // normal is zero and the frame is degenerate, which GetLocalCoodCurve checks for.
            transform.BasisX = xyz4.Normalize();
            transform.BasisY = xyz6.Normalize();
            transform.BasisZ = xyz5.Normalize();
            return transform;
        }

        /// <summary>
        /// 弧形板弦所在矩形的坐标系：原点xyz1，X轴沿弦xyz1→xyz2，Z轴为矩形法向并朝上，Y = Z × X
        /// </summary>
        public static Transform CreateArcTransformByXyzs(XYZ xyz1, XYZ xyz2, XYZ xyz3)
        {
            XYZ xDir = (xyz2 - xyz1).Normalize();
            XYZ zDir = xDir.CrossProduct(xyz3 - xyz1).Normalize();
            // Flipping a downward normal keeps Z pointing up. A normal with Z exactly 0, as for a
            // vertical rectangle, is left as computed.
            if (zDir.Z < 0)
            {
                zDir = zDir.Negate();
            }
            Transform transform = Transform.Identity;
            transform.Origin = xyz1;
            transform.BasisX = xDir;
            // For xyz1 (0,0,0), xyz2 (2,0,0) and xyz3 (0,0,1), Z = (0,-1,0) and Y = Z × X =
            // (0,0,1), so the vertical chord rectangle gets Y pointing up.
            transform.BasisY = zDir.CrossProduct(xDir);
            transform.BasisZ = zDir;
            return transform;
        }

        /// <summary>
        /// 获取三维点对于该平面的UV坐标
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="face"></param>
        /// <returns></returns>
        public static UV ConvertXYZToUV(XYZ xyz, Face face)
        {
            // A null point or face returns null instead of throwing.
            if(xyz == null || face == null)
            {
                return null;
            }

            // The point is projected onto the face, and the parameter-space coordinates of the
            // projection are returned, not of the point itself.
            var uv = face.Project(xyz).UVPoint;

            return uv;
        }

        /// <summary>
        /// 获取三维点网格对于该平面的UV坐标
        /// </summary>
        /// <param name="xyzs"></param>
        /// <param name="face"></param>
        /// <returns></returns>
        public static List<UV> ConvertXYZToUV(IList<XYZ> xyzs, Face face)
        {
            // A null list or face returns an empty list, never null.
            List<UV> uvs = new List<UV>();
            if (xyzs == null || face == null)
            {
                return uvs;
            }

            // The output keeps input order and holds one UV per point.
            foreach (var xyz in xyzs)
            {
                var uv = face.Project(xyz).UVPoint;
                uvs.Add(uv);
            }

            return uvs;
        }

        /// <summary>
        /// 回路方向判断 逆时针为true 顺时针为false
        /// </summary>
        public static bool IsAntiClockWise(List<Curve> listCurves)
        {
            // Only each curve's start point is used, so the curves are treated as a polygon and
            // arcs count as straight chords.
            List<XYZ> points = listCurves.Select((Curve curve) => curve.GetEndPoint(0)).ToList<XYZ>();
            int count = points.Count;
            int turnBalance = 0;
            // For each consecutive triple of points the sign of the 2D cross product records a
            // left turn (+1) or a right turn (-1). Collinear triples count as 0.
            for (int i = 0; i < count; i++)
            {
                int index = (i + 1) % count;
                int index2 = (i + 2) % count;
                // For a counterclockwise square (0,0), (1,0), (1,1), (0,1), each triple gives 1*1
                // - 0*0 = 1, so all four turns are left and the balance is +4.
                double cross = (points[index].X - points[i].X) * (points[index2].Y - points[index].Y) - (points[index].Y - points[i].Y) * (points[index2].X - points[index].X);
                if (cross < 0.0)
                {
                    turnBalance--;
                }
                else if (cross > 0.0)
                {
                    turnBalance++;
                }
            }
            // A balance of zero, an empty curve list or equal left and right turns all return
            // true, meaning counterclockwise.
            return turnBalance >= 0;
        }


        /// <summary>
        /// 得到族实例的平面
        /// </summary>
        public static List<Face> GetFamilyInstanceFaces(Element fi)
        {
            // Collects planar faces only from the symbol geometry of geometry instances. Solids
            // sitting directly in the element geometry are not read, and the faces are in the
            // symbol's coordinates, with no instance transform applied.
            List<Face> list = new List<Face>();
            Options options = new Options();
            // Fine detail level is requested so the geometry is read at its most detailed level.
            options.DetailLevel = ViewDetailLevel.Fine;
            foreach (object obj in fi.get_Geometry(options))
            {
                GeometryObject geometryObject = (GeometryObject)obj;
                if (!(geometryObject == null) && geometryObject is GeometryInstance)
                {
                    foreach (Solid solid in (geometryObject as GeometryInstance).GetSymbolGeometry().OfType<Solid>())
                    {
                        list.AddRange(solid.Faces.OfType<PlanarFace>());
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 得到元素平面
        /// </summary>
        public static List<Face> GetElementFaces(Element elem, ref Transform trForm)
        {
            // Returns every face of every solid from GetSolidsAndMeshs, not only planar ones. The
            // meshes it collects are dropped, and trForm is not read or assigned.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshes, false);
            return solids.SelectMany((Solid solid) => from face in solid.Faces.Cast<Face>()
                                                    select face).ToList<Face>();
        }
        /// <summary>
        /// 得到元素平面
        /// </summary>
        public static List<Face> GetElementFaces(Element elem)
        {
            // Same as the overload taking a transform.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshes, false);
            return solids.SelectMany((Solid solid) => from face in solid.Faces.Cast<Face>()
                                                    select face).ToList<Face>();
        }
        public static double GetCoreLayersThickness(Element elem)
        {
            // An element with no type, or a type without compound structure, contributes 0.
            ElementType elementType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (elementType == null)
            {
                return 0.0;
            }
            if (!(elementType is HostObjAttributes))
            {
                return 0.0;
            }
            CompoundStructure compoundStructure = (elementType as HostObjAttributes).GetCompoundStructure();
            if (compoundStructure == null)
            {
                return 0.0;
            }
            double thickness = 0.0;
            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
            // Core layers occupy the index range first through last inclusive. The exterior and
            // interior methods below cover the layers before and after this range, so together
            // they add up every layer once.
            int firstCoreLayerIndex = compoundStructure.GetFirstCoreLayerIndex();
            int lastCoreLayerIndex = compoundStructure.GetLastCoreLayerIndex();
            // For layers of widths 10, 200, 15 with the core at index 1 only, the sum is 200.
            for (int i = firstCoreLayerIndex; i < lastCoreLayerIndex + 1; i++)
            {
                thickness += layers[i].Width;
            }
            return thickness;
        }

        /// <summary>
        /// Total compound-structure width.
        /// </summary>
        public static double GetComStructureThickness(Element elem)
        {
            ElementType elementType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (elementType == null)
            {
                return 0.0;
            }
            if (!(elementType is HostObjAttributes))
            {
                return 0.0;
            }
            // GetCompoundStructure may return null for types without layers, which gives 0.
            return (elementType as HostObjAttributes).GetCompoundStructure()?.GetWidth() ?? 0.0;
        }

        /// <summary>
        /// Sums layers with an index below the first core layer, which are the exterior side.
        /// </summary>
        public static double GetExteriorLayersThickness(Element elem)
        {
            ElementType elementType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (elementType == null)
            {
                return 0.0;
            }
            if (!(elementType is HostObjAttributes))
            {
                return 0.0;
            }
            CompoundStructure compoundStructure = (elementType as HostObjAttributes).GetCompoundStructure();
            if (compoundStructure == null)
            {
                return 0.0;
            }
            double thickness = 0.0;
            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
            int firstCoreLayerIndex = compoundStructure.GetFirstCoreLayerIndex();
            // With a first core index of 0 the loop does not run and the result is 0.
            for (int i = 0; i < firstCoreLayerIndex; i++)
            {
                thickness += layers[i].Width;
            }
            return thickness;
        }

        /// <summary>
        /// Sums layers after the last core layer, which are the interior side.
        /// </summary>
        public static double GetInteriorLayersThickness(Element elem)
        {
            ElementType elementType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (elementType == null)
            {
                return 0.0;
            }
            if (!(elementType is HostObjAttributes))
            {
                return 0.0;
            }
            CompoundStructure compoundStructure = (elementType as HostObjAttributes).GetCompoundStructure();
            if (compoundStructure == null)
            {
                return 0.0;
            }
            double thickness = 0.0;
            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
            int lastCoreLayerIndex = compoundStructure.GetLastCoreLayerIndex();
            // A last core index at the final layer leaves nothing after it, which gives 0.
            for (int i = lastCoreLayerIndex + 1; i < layers.Count; i++)
            {
                thickness += layers[i].Width;
            }
            return thickness;
        }
        /// <summary>
        /// 判断线的平行面
        /// </summary>
        public static bool CurvesIsParallerFace(CurveArray curves, PlanarFace pFace)
        {
            // A curve counts as parallel to the face when its direction is perpendicular to the
            // face normal, with a dot product under 0.001. An empty collection returns true.
            XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(pFace);
            foreach (object obj in curves)
            {
                // Each CurveArray item is cast with as, so a null entry is passed to
                // GetCurveDirection as null.
                if (!(Math.Abs(CurveUtils.GetCurveDirection(obj as Curve).DotProduct(normal)) < 0.001))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断线的平行面
        /// </summary>
        public static bool CurvesIsParallerFace(IEnumerable<Curve> curves, PlanarFace pFace)
        {
            // Same test for any enumerable of curves. It returns on the first curve that crosses
            // the plane.
            XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(pFace);
            foreach (Curve curve in curves)
            {
                if (!(Math.Abs(CurveUtils.GetCurveDirection(curve).DotProduct(normal)) < 0.001))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断当前面和楼板是否包含关系
        /// </summary>
        public static bool JudgeSurfaceAndFloorProject(Element surface, Element element)
        {
            // Only floors, slab edges, roofs and ceilings are tested. Any other surface type, or
            // null, returns false.
            if (surface != null && (surface is Floor || surface is SlabEdge
                                    || surface is RoofBase || surface is Ceiling))
            {
                BoundingBoxXYZ t0 = surface.get_BoundingBox(null);
                BoundingBoxXYZ t1 = element.get_BoundingBox(null);

                // The probe point is the XY centre of the surface's bounding box at the Z midpoint
                // of the element's box, so the Z bounds always hold and the test reduces to
                // whether that XY centre lies within the element's box footprint.
                XYZ p0 = new XYZ((t0.Min.X + t0.Max.X) / 2, (t0.Min.Y + t0.Max.Y) / 2, (t1.Min.Z + t1.Max.Z) / 2);

                if (p0.X >= t1.Min.X && p0.Y >= t1.Min.Y && t1.Min.Z >= t1.Min.Z &&
                  p0.X <= t1.Max.X && p0.Y <= t1.Max.Y && p0.Z <= t1.Max.Z)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 判断xyz是否包含在楼板边界范围内
        /// </summary>
        public static bool JudgeSurfaceAndFloorProject(Element surface, Transform surfaceTransform, Element element, Transform elemTransform)
        {
            // Same test as the overload without transforms, but each box's Min and Max corners are
            // first mapped through that object's own transform.
            if (surface != null && (surface is Floor || surface is SlabEdge
                                    || surface is RoofBase || surface is Ceiling))
            {
                BoundingBoxXYZ tBox = surface.get_BoundingBox(null);
                BoundingBoxXYZ eBox = element.get_BoundingBox(null);
                // 转换surface的节点坐标
                XYZ ftSurMax = surfaceTransform.OfPoint(tBox.Max);
                XYZ ftSurMin = surfaceTransform.OfPoint(tBox.Min);
                // 转换element的节点坐标
                XYZ ftElemMax = elemTransform.OfPoint(eBox.Max);
                XYZ ftElemMin = elemTransform.OfPoint(eBox.Min);

                // The surface box is mapped through surfaceTransform, and the element box is
                // mapped through elemTransform. Mapping only the Min and Max corners assumes the
                // transform keeps the boxes axis-aligned.
                XYZ ftPoint = new XYZ((ftSurMin.X + ftSurMax.X) / 2, (ftSurMin.Y + ftSurMax.Y) / 2, (ftElemMin.Z + ftElemMax.Z) / 2);

                // The Z of the probe is again the mid Z of the element's mapped box, so only the X
                // and Y comparisons can fail when the mapped Min lies below the mapped Max.
                if (ftPoint.X >= ftElemMin.X && ftPoint.Y >= ftElemMin.Y && ftElemMin.Z >= ftElemMin.Z &&
                  ftPoint.X <= ftElemMax.X && ftPoint.Y <= ftElemMax.Y && ftPoint.Z <= ftElemMax.Z)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否可以轮廓取材
        /// </summary>
        public static bool JudgeSurfaceAndFloorIntersect(Element elem, IList<Element> listElems)
        {
            // Checks whether any element in listElems stands over the centre of elem's box in plan
            // and overlaps elem vertically. It returns on the first match.
            bool result = false;
            // topface
            XYZ floorElemTopFacePt = GetSlabFacePoint(elem, true);
            // A missing top point leaves double.MinValue in place of the top Z.
            double floorElemTopFaceZMax = double.MinValue;
            if (floorElemTopFacePt != null)
            {
                floorElemTopFaceZMax = floorElemTopFacePt.Z;
            }

            // bottomface
            XYZ floorElemBtFacePt = GetSlabFacePoint(elem, false);
            double floorElemBtFaceZMax = double.MinValue;
            if (floorElemBtFacePt != null)
            {
                floorElemBtFaceZMax = floorElemBtFacePt.Z;
            }

            // 楼板厚度
            double floorElemThickness = floorElemTopFaceZMax - floorElemBtFaceZMax;
            // Mid-elevation of elem, taken from its highest top point and lowest bottom point.
            double floorElemZ = (floorElemTopFaceZMax + floorElemBtFaceZMax) / 2;

            // Each candidate is first filtered by the plan test, with elem as the surface whose
            // box centre must lie inside the candidate's box.
            foreach (Element el in listElems)
            {
                if (FaceUtils.JudgeSurfaceAndFloorProject(elem, el))
                {
                    // A candidate's missing face leaves double.MaxValue for that Z.
                    double floorTopFaceZMax = double.MaxValue;
                    double floorBtFaceZMax = double.MaxValue;

                    // topface
                    floorElemTopFacePt = GetSlabFacePoint(el, true);
                    if (floorElemTopFacePt != null)
                    {
                        floorTopFaceZMax = floorElemTopFacePt.Z;
                    }

                    // bottomface
                    floorElemBtFacePt = GetSlabFacePoint(el, false);
                    if (floorElemBtFacePt != null)
                    {
                        floorBtFaceZMax = floorElemBtFacePt.Z;
                    }

                    double floorThickness = floorTopFaceZMax - floorBtFaceZMax;
                    // Two vertical ranges touch or overlap when their mid-elevations differ by no
                    // more than half their summed thicknesses. For example, elem at 0..0.5 (mid
                    // 0.25, thick 0.5) and another at 0.4..1.0 (mid 0.7, thick 0.6) differ by
                    // 0.45, which is within 0.55, so they overlap.
                    double floorZ = (floorTopFaceZMax + floorBtFaceZMax) / 2;

                    // 判断当前构件是否落入边界范围
                    if (Math.Abs(floorElemZ - floorZ) <= ((floorThickness + floorElemThickness) / 2))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
