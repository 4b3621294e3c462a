/*
 * Classifies a Revit column element as a regular prism or as irregular, and for regular ones
 * builds a NormalColumnData record and appends it to a shared static cache. IsAbnormality is the
 * entry point. It gathers the element's solids with the given transform applied and requires
 * exactly one non-empty solid. It then finds the two planar end faces whose normals follow the
 * axis line and checks their areas, their loop counts, and that area times the longest
 * axis-parallel edge matches the solid volume. For a regular column it picks an insertion point,
 * builds a local transform and section profile from an end face, and reuses a matching cached
 * profile for the same document, element type and Revit type id when one exists.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using GLDRevitAPI;
using RevitGeometryUtil;
using System.Linq;
using RevitAnalyzer.CommonEntity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 柱数据转换
    /// </summary>
    public class GColumnConverterHelper
    {
        /// <summary>
        /// Shared by every instance and call. It is created lazily by Instance, filled only by
        /// IsAbnormality and emptied by Clear, so records from earlier conversions stay here and
        /// are searched by getCacheSection until Clear runs.
        /// </summary>
        private static List<NormalColumnData> _cacheData;

        public GColumnConverterHelper()
        {
            
        }
        /// <summary>
        /// Returns the cached list itself rather than a copy, so Add calls on the result change the
        /// shared cache directly.
        /// </summary>
        public static List<NormalColumnData> Instance()
        {
            if (_cacheData == null)
            {
                _cacheData = new List<NormalColumnData>();
            }
            return _cacheData;
        }

        /// <summary>
        /// Although this is an instance method, it empties the static list for all users. The list
        /// object is kept, so references already obtained from Instance stay valid.
        /// </summary>
        public void Clear()
        {
            if (_cacheData != null)
            {
                _cacheData.Clear();
            }
        }
        /// <summary>
        /// Each collected solid is split into its separate volumes, so one solid made of
        /// disconnected lumps counts as several; the collected meshes are not returned.
        /// </summary>
        private static List<Solid> getGeometryObjects(Element element, Transform transform)
        {
            var solidLs = new List<Solid>();
            var solids = new List<Solid>();
            var meshes = new List<Mesh>();
            collectSolidAndMesh(element, transform, ref solids, ref meshes);
            foreach (var solid in solids)
            {
                solidLs.AddRange(SolidUtils.SplitVolumes(solid));
            }
            return solidLs;
        }
        private static void collectSolidAndMesh(Element element, Transform transform, ref List<Solid> solids, ref List<Mesh> meshes)
        {
            var op = new Options();
            op.DetailLevel = ViewDetailLevel.Fine;
            var ele = element.get_Geometry(op);
            // For family instances, the family-space original geometry moved by the instance's
            // total transform replaces the get_Geometry result.
            if (element is FamilyInstance)
            {
                var fi = element as FamilyInstance;
                ele = fi.GetOriginalGeometry(op);
                ele = ele.GetTransformed(fi.GetTotalTransform());
            }
            if (ele!= null)
            {
                // The caller's transform is applied on top of the element's own placement before
                // solids and meshes are collected.
                var geo = ele.GetTransformed(transform);
                GeometryUtil.CollectSolidAndMesh(geo, ref solids, ref meshes);
            }
        }
        private static XYZ getSectionInsertPoint(PlanarFace sectionFace, XYZ insertPt)
        {
            return GeometryUtil.GetProjectInsertPt(sectionFace, insertPt);
        }
        /// <summary>
        /// Builds a frame with its origin at sectionPt and its Z axis along the face normal,
        /// flipped to point upward. It returns the inverse, which maps world coordinates into the
        /// section's local system.
        /// </summary>
        private static Transform getTransform(PlanarFace sectionFace, XYZ sectionPt)
        {
            var normal = MultiVersionFunctions.GetPlanceFaceNormal(sectionFace).Normalize();
            var transform = Transform.Identity;
            transform.Origin = sectionPt;
            try
            {
                // A normal perpendicular to both X and Y means a horizontal face, so the world
                // axes are kept and only the origin is moved.
                if (GeometryUtil.IsPerpendicular(normal, XYZ.BasisX) && GeometryUtil.IsPerpendicular(normal, XYZ.BasisY))
                {
                    return transform.Inverse;
                }
                else if (GeometryUtil.IsParallel(normal, XYZ.BasisX, Math.PI / 60))
                {
                    // This branch covers a normal within PI/60 (3 degrees) of the X axis, where
                    // the in-face Y direction is taken from the face.
                    var v0 = GeometryUtil.GetPointSectionFaceY(sectionFace, sectionPt);
                    if (normal.Z < 0)
                    {
                        normal = -normal;
                    }
                    transform.BasisZ = normal;
                    transform.BasisY = v0;
                    // X = Y × Z completes the right-handed frame from the face's Y direction and
                    // the upward normal.
                    transform.BasisX = v0.CrossProduct(normal);
                    return transform.Inverse;
                }
                else
                {
                    var v0 = GeometryUtil.GetPointSectionFaceX(sectionFace, sectionPt);
                    if (normal.Z < 0)
                    {
                        normal = -normal;
                    }
                    transform.BasisZ = normal;
                    // Y = Z × X completes the frame when the in-face X direction is taken from the
                    // face.
                    transform.BasisY = normal.CrossProduct(v0);
                    transform.BasisX = v0;
                    return transform.Inverse;
                }
               
            }
            catch (Exception)
            {
                // If any helper above throws, the face's own two in-plane vectors become X and Y,
                // with the same upward normal.
                var vectors = MultiVersionFunctions.GetPlanarFaceVector(sectionFace);
                if (normal.Z < 0)
                {
                    normal = -normal;
                }
                transform.BasisZ = normal;
                transform.BasisY = vectors[1];
                transform.BasisX = vectors[0];
                return transform.Inverse;
            }

        }
        private static GSectionProfile createProfile(PlanarFace face, XYZ insertPt, Transform mat, double angle)
        {

            var curves = new List<Curve>();
            // Only the first edge loop is used; IsAbnormality rejects a lower end face with more
            // than one loop before calling this.
            foreach (var curve in face.GetEdgesAsCurveLoops().First())
            {
                var cur = curve.CreateTransformed(mat);
                curves.Add(cur);
            }
            // A rectangle is tested before a circle, and a shape that is neither becomes a generic
            // profile carrying the element's rotation angle.
            var isRect = GeometryUtil.IsRect(curves);
            double radius = 0;
            var isCircle = GeometryUtil.IsCircle(curves, ref radius);
            GSectionProfile profile = null;
            if (isRect)
            {
                double width = 0, height = 0, ag = 0;
                GeometryUtil.GetRectSection(curves, ref width, ref height, ref ag);
                profile = new GRectSectionProfile()
                {
                    Width = width,
                    Height = height,
                    RotateAngle = ag
                };
            }
            else if (isCircle)
            {
                //面为正圆
                profile = new GCircleSectionProfile()
                {
                    Radius = radius
                };
            }
            else
            {
                profile = new GSectionProfile();
                profile.RotateAngle = angle;
            }
            // The curves are already in the local frame whose origin is the insertion point, so
            // the profile is anchored at zero.
            profile.InsertPt = XYZ.Zero;
            profile.Edges = profile.GetBenchMarkSection(curves);
            return profile;
        }
        /// <summary>
        /// 获取缓存中与指定截面相同的数据
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="element"></param>
        /// <param name="docId"></param>
        /// <returns></returns>
        private static GSectionProfile getCacheSection(GSectionProfile profile, Element element, GElementType elementType, int docId)
        {
            // Only records from the same document, with the same element type and the same Revit
            // type id, are candidates.
            var lsData =
                Instance().Where(e => e.DocId == docId && e.elementType == elementType && e.element.GetTypeId().IntegerValue == element.GetTypeId().IntegerValue).OfType<NormalColumnData>().ToList();
            // SectionComparer collapses equal profiles, so each distinct shape is compared only
            // once.
            HashSet<GSectionProfile> set = new HashSet<GSectionProfile>(SectionComparer.Comparer);
            foreach (var data in lsData)
            {
                set.Add(data.SectionProfile);
            }
            foreach (var item in set)
            {
                // The first candidate that Compare accepts is returned and shared by reference
                // with the new record.
                if (item.Compare(profile, true))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 判断是否为常规造型柱
        /// </summary>
        /// <param name="element"></param>
        /// <param name="transform"></param>
        /// <param name="docId"></param>
        /// <returns></returns>
        public static bool IsAbnormality(Element element, Transform transform, GElementType elementType, int docId, out NormalColumnData data)
        {
            // Returns true for an irregular column, with data left null, and false for a regular
            // one, with data filled and added to the cache.
            data = null;

            var solids = getGeometryObjects(element, transform);
            // Solids with zero volume or no faces are skipped before counting.
            var listSolids = solids.Where(s => s.Volume > 0 && s.Faces.Size > 0).ToList();
            // Zero solids or several separate volumes both mark the column as irregular.
            if (listSolids.Count != 1)
            {
                return true;
            }
            bool isLineBaseCurve = false;
            Line directionLine = null;
            if (element.Location is LocationCurve)
            {
                // A curve-located column must run along a straight line; an arc or other curve
                // makes it irregular.
                var curve = (element.Location as LocationCurve).Curve;
                directionLine = curve as Line;
                if (null == directionLine)
                {
                    return true;
                }
                isLineBaseCurve = true;
            }
            else
            {
                // Point-located columns start with a vertical unit line, which the loop below
                // replaces with the longest edge parallel to it.
                directionLine = Line.CreateBound(XYZ.Zero, XYZ.BasisZ);
            }
            //用直线方向作为方向面的延伸方向
            var linePtFirst = directionLine.ComputeDerivatives(directionLine.GetEndParameter(0), false).BasisX;
            var linePtSecond = directionLine.ComputeDerivatives(directionLine.GetEndParameter(1), false).BasisX;
            //求出与直线垂直的两个面，这两个面面积形状一样的话为常规柱，否则为异形柱
            var dirFaces = new List<PlanarFace>();
            double maxLineLength = 0;
            foreach (Face face in listSolids[0].Faces)
            {
                var planeFace = face as PlanarFace;
                if (null != planeFace)
                {
                    // A face counts as an end face when its normal is within 3 degrees of the axis
                    // tangent.
                    if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(planeFace), linePtFirst, Math.PI / 60) ||
                        GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(planeFace), linePtSecond, Math.PI / 60))
                    {
                        dirFaces.Add(planeFace);
                    }
                }
                foreach (EdgeArray edgeArray in face.EdgeLoops)
                {
                    foreach (Edge edge in edgeArray)
                    {
                        var edgeCurve = edge.AsCurve();
                        // The longest axis-parallel edge gives the column length used in the
                        // volume check below.
                        if (GeometryUtil.IsParallel(edgeCurve, directionLine, null, Transform.Identity, null) && edgeCurve.Length > maxLineLength)
                        {
                            maxLineLength = edgeCurve.Length;
                            if (!isLineBaseCurve)
                            {
                                directionLine = edgeCurve as Line;
                            }
                        }
                    }
                }
            }
            // A prism has exactly two end faces along its axis; any other count is irregular.
            if (dirFaces.Count != 2)
            {
                return true;
            }

            //按Z值大小重新排序， 较小的一个为底面
            if (dirFaces[0].Origin.Z > dirFaces[1].Origin.Z)
            {
                // After the swap, index 0 is the lower face.
                dirFaces.Reverse();
            }

            //两个面面积不相同为异性
            if (!MathUtil.IsAlmostEqual(dirFaces[0].Area, dirFaces[1].Area, 0.0001))
            {
                return true;
            }
            // A lower end face with holes, meaning more than one loop, is treated as irregular.
            if (dirFaces[0].GetEdgesAsCurveLoops().Count > 1)
            {
                return true;
            }

            //立即柱顶底体积是否和体积相同(仅对于斜柱有效)
            var maybeVolume = dirFaces[0].Area * maxLineLength;
            if (!MathUtil.IsAlmostEqual(maybeVolume, listSolids[0].Volume, 0.1))
            {
                return true;
            }


            //如果直线顶底不能反过来，所以记录基线的起始点
            var ptStart = directionLine.GetEndPoint(0);
            var ptEnd = directionLine.GetEndPoint(1);
            // Orients the line from bottom to top, so StartPt is always the lower end.
            if (ptStart.Z > ptEnd.Z)
            {
                directionLine = Line.CreateBound(ptEnd, ptStart);
            }
            //计算柱子旋转角度
            double curAngle = 0;

            if (element is FamilyInstance)
            {
                var pfi = element as FamilyInstance;
                if (pfi.Location is LocationPoint)
                {
                    // LocationPoint.Rotation is in radians.
                    curAngle = (pfi.Location as LocationPoint).Rotation;
                }
                if (pfi.Mirrored)
                {

                    // For example, a rotation of 0.5 on a mirrored instance gives 0.5 − π ≈ −2.64,
                    // which the step below turns into ≈ 3.64.
                    curAngle -= Math.PI;
                }
                //将角度控制在 0 ~2PI 之间
                if (curAngle < 0)
                {
                    curAngle += Math.PI * 2;
                }
            }
            #region 柱正视图
            // Point-located columns take the section from the lower end face, perpendicular to the
            // axis.
            if (!isLineBaseCurve)
            {
                //截面垂直于直线轨迹的,如果轨迹为曲线，取直线来计算
                data = new NormalColumnData();
                data.element = element;
                data.elementType = elementType;
                data.DocId = docId;
                data.StartPt = directionLine.GetEndPoint(0);
                data.EndPt = directionLine.GetEndPoint(1);
                //判断是局部坐标系，以左下角点为起始点，否则为底面原点
                var useFace = dirFaces[0].Origin.Z < dirFaces[1].Origin.Z ? dirFaces[0] : dirFaces[1];
                bool loopIsArc = true;
                foreach (var item in useFace.GetEdgesAsCurveLoops().First())
                {
                    if (!(item is Arc))
                    {
                        loopIsArc = false;
                        break;
                    }
                }
                //弧形的,取弧形中心为截面定位点
                var curves = useFace.GetEdgesAsCurveLoops().First();
                // A loop of exactly two arcs is treated as a circle, and the first arc's center
                // becomes the insertion point.
                if (loopIsArc && curves.Count() == 2)
                {
                    data.InsertPt = (curves.First() as Arc).Center;
                    //用局部坐标系投影点来取X,Y值即截面上的相对位置
                    data.Mat = getTransform(useFace, data.InsertPt);
                }
                else if (useFace.Triangulate().Vertices.Count > 2)
                {
                    //求拉伸的正视图中点
                    List<Curve> loopCurves = new List<Curve>();
                    foreach (var item in useFace.GetEdgesAsCurveLoops().First())
                    {
                        loopCurves.Add(item);
                    }
                    // For a rectangle, the midpoint of triangulation vertices 0 and 2 is used as
                    // the insertion point.
                    var isCurRect = GeometryUtil.IsRect(loopCurves);
                    if (isCurRect)
                    {
                        //面截取弧线需要用三角形的方式来计算的
                        data.InsertPt = GeometryUtil.MidPoint(useFace.Triangulate().Vertices[0], useFace.Triangulate().Vertices[2]);
                        data.Mat = getTransform(useFace, data.InsertPt);
                    }
                    else
                    {
                        //不规则形状用包容盒
                        //最好是求外接矩形的方式
                        var outline = new Outline(useFace.Triangulate().Vertices[0], useFace.Triangulate().Vertices[1]);
                        for (int i = 2; i < useFace.Triangulate().Vertices.Count; i++)
                        {
                            outline.AddPoint(useFace.Triangulate().Vertices[i]);
                        }
                        data.InsertPt = GeometryUtil.MidPoint(outline.MaximumPoint, outline.MinimumPoint);
                        data.Mat = getTransform(useFace, data.InsertPt);
                    }
                }
                else//不是弧形的也不是多边形
                {
                    // Falls back to the base of the axis line when the triangulation has fewer
                    // than three vertices.
                    data.InsertPt = directionLine.GetEndPoint(0);
                    data.Mat = getTransform(useFace, data.InsertPt);
                }
                var profile = createProfile(useFace, data.InsertPt, data.Mat, curAngle);
                // A matching cached profile replaces the new one, so columns of the same type and
                // shape share one profile object.
                var cacheProfile = getCacheSection(profile, element, elementType, docId);
                if (null == cacheProfile)
                {
                    data.SectionProfile = profile;
                }
                else
                {
                    data.SectionProfile = cacheProfile;
                }
                // Angle is read from the newly built profile: the edge-derived angle for
                // rectangles, curAngle for generic shapes.
                data.Angle = profile.RotateAngle;
            }
            #endregion
            #region 斜柱侧视图数据
            else
            {
                //截面与轨迹成一定的角度
                var maybeSectionFace = dirFaces[0];
                foreach (var f in dirFaces)
                {
                    if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(f), directionLine.Direction, Math.PI / 60))
                    {
                        maybeSectionFace = f;
                        break;
                    }
                }
                data = new NormalColumnData();
                data.element = element;
                data.elementType = elementType;
                data.DocId = docId;
                data.StartPt = directionLine.GetEndPoint(0);
                data.EndPt = directionLine.GetEndPoint(1);
                data.InsertPt = directionLine.GetEndPoint(0);
                // The frame's origin is the base point projected onto the section face, while
                // InsertPt keeps the unprojected base point.
                data.Mat = getTransform(maybeSectionFace, getSectionInsertPoint(maybeSectionFace, data.InsertPt));
                // Records the unit direction of the bottom-to-top axis for the slanted column.
                data.ObliqueDir = directionLine.Direction;
                var profile = createProfile(maybeSectionFace, data.InsertPt, data.Mat, curAngle);
                var cacheProfile = getCacheSection(profile, element, elementType, docId);
                if (null == cacheProfile)
                {
                    data.SectionProfile = profile;
                }
                else
                {
                    data.SectionProfile = cacheProfile;
                }
                data.Angle = profile.RotateAngle;


            }
            #endregion
            // Both branches reach this point, so every regular column adds exactly one record to
            // the shared cache.
            GColumnConverterHelper.Instance().Add(data);
            return false;
        }
    }

}
