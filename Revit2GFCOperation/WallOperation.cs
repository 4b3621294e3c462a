/*
 * Derives export data for Revit walls and wall-like elements: core material and thickness, the
 * core centerline, finish and insulation surface lines, the walls that overlap a given wall, and a
 * shape class for sloped or irregular walls. Layer-based results read the wall type's
 * CompoundStructure, whose layer index 0 is on the exterior side. GetSurfaceInfo builds on
 * GetWallCoreLocation, which uses GetCoreLayersThickness and TransformCurve. Both GetHostWall
 * overloads apply one filter chain: parallel location curves, a plan gap no larger than half the
 * summed widths, then overlap along the curve and vertical overlap. IsAbnormitySectionWall reads a
 * single solid and appends WallExtend records. The WallExtend overloads use the ActualCurve and
 * Orientation of those records for elements that are not walls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
 
using RevitGeometryUtil;
using Revit2GFCModel;
using Revit2GFCCore;
using GLDRevitAPI;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Holds only static helpers, so each result depends only on the arguments and the Revit
    /// document they reference.
    /// </summary>
    public class WallOperation
    {
        /// <summary>
        /// 获取壁（壁的核心层材质名称）
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetWallMaterial(Element element)
        {
            // Any element that is not a Wall falls through to the default name string returned at
            // the end. So do a type without a compound structure, a structure with no core layer,
            // a core layer without a material, and an id that resolves to something other than a
            // Material.
            if (element is Wall)
            {
                Wall wall = element as Wall;
                WallType type = wall.WallType;
                CompoundStructure compoundStructure = type.GetCompoundStructure();

                if (compoundStructure == null)
                {
                    return "现浇混凝土";
                }

                int firstCoreIndex = compoundStructure.GetFirstCoreLayerIndex();

                if (firstCoreIndex < 0)
                {
                    return "现浇混凝土";
                }

                // GetLayers runs from the exterior side inward, so this is the outermost core
                // layer. When there are several core layers, only this one's material is reported.
                CompoundStructureLayer cscLayer = compoundStructure.GetLayers()[firstCoreIndex];

                ElementId materialId = cscLayer.MaterialId;

                if (materialId == ElementId.InvalidElementId)
                {
                    return "现浇混凝土";
                }

                Element e = element.Document.GetElement(materialId);

                if (e is Material)
                {
                    Material m = e as Material;

                    if (m != null)
                    {
                        return m.Name;
                    }
                }
            }

            return "现浇混凝土";
        }

        /// <summary>
        /// 获取核心层厚度
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static double GetCoreLayersThickness(Element elem)
        {
            // A null element is an error here rather than a zero result. The type checks below
            // return 0.0 instead, for a non-wall type, a curtain wall or a type without layers.
            if (elem == null)
            {
                throw new Exception("获取墙体厚度失败!");
            }

            double thickness = 0.0;
            // The type is resolved from the element's type id rather than through Wall.WallType.
            // Any element whose type is a WallType works, which the WallExtend paths rely on.
            WallType type = elem.Document.GetElement(elem.GetTypeId()) as WallType;

            if (type == null)
            {
                return 0.0;
            }

            if (type.Kind == WallKind.Curtain)
            {
                return 0.0;
            }

            CompoundStructure compoundStructure = type.GetCompoundStructure();

            if (compoundStructure == null)
            {
                return 0.0;
            }

            // Core layers form a contiguous index range, and the thickness is the sum of widths
            // from the first to the last inclusive. Example: widths 0.05, 0.3, 0.2, 0.05 with core
            // indices 1 to 2 give 0.5.
            int firstCoreIndex = compoundStructure.GetFirstCoreLayerIndex();
            int lastCoreIndex = compoundStructure.GetLastCoreLayerIndex();

            // An inverted core range throws instead of returning zero. A negative first index that
            // passes this test returns 0.0 a few lines below.
            if (lastCoreIndex < firstCoreIndex)
            {
                throw new InvalidOperationException("获取墙体厚度失败!");
            }

            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();

            if (layers == null)
            {
                throw new InvalidOperationException("获取墙体厚度失败!");
            }

            if (firstCoreIndex < 0)
            {
                return 0.0;
            }

            // The single-layer branch gives the same value as the loop would. Widths are in Revit
            // internal length units (feet).
            if (firstCoreIndex == lastCoreIndex)
            {
                thickness = layers[firstCoreIndex].Width;
            }
            else
            {
                for (int i = firstCoreIndex; i <= lastCoreIndex; i++)
                {
                    thickness += layers[i].Width;
                }
            }

            return thickness;
        }

        /// <summary>
        /// 获取墙核心线迹
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public static Curve GetWallCoreLocation(Wall wall)
        {
            // A wall without a curve location throws here, because this overload has no fallback
            // curve, unlike the WallExtend overload.
            if (wall == null)
            {
                throw new Exception("获取墙体迹线失败!");
            }

            Location locWall = wall.Location;
            Curve curveOri = null;

            if (locWall is LocationCurve)
            {
                curveOri = (locWall as LocationCurve).Curve;
            }

            else
            {
                throw new Exception("获取墙体迹线失败!");
            }

            // A missing type, a curtain wall or a type without layers gets the location curve back
            // unchanged, since no core offset can be computed.
            WallType type = wall.Document.GetElement(wall.GetTypeId()) as WallType;

            if (type == null)
            {
                return curveOri;
            }

            if (type.Kind == WallKind.Curtain)
            {
                return curveOri;
            }

            CompoundStructure compoundStructure = type.GetCompoundStructure();

            if (compoundStructure == null)
            {
                return curveOri;
            }

            double dOffset = 0.0;

            int firstCoreIndex = compoundStructure.GetFirstCoreLayerIndex();
            double dCoreLayerHT = GetCoreLayersThickness(wall);

            XYZ xyzOrientation = null;
            double dCenterX = 0;  //中部X坐标
            // Sums the widths of the layers before the first core layer. dCenterX is then the
            // distance from the exterior face to the core's outer boundary; with no layers before
            // the core it stays 0.
            for (int i = 0; i < firstCoreIndex; i++)
            {
                dCenterX += compoundStructure.GetLayerWidth(i);
            }

            // This is the distance from the exterior face to the middle of the core. Comparing it
            // with half the type width tells which side of the mid-plane the core centre lies on.
            // Example: exterior layer 0.1, core 0.5, interior layer 0.2, width 0.8 put the core
            // middle at 0.35 against a half width of 0.4. The else branch then shifts 0.05 along
            // Orientation.
            double dCenterParisY = dCenterX + dCoreLayerHT / 2.0;

            // A core centre past the mid-plane moves against Orientation by the excess; otherwise
            // it moves along Orientation by the shortfall. dOffset is never negative, so the
            // direction vector alone carries the sign.
            if (dCenterParisY > type.Width / 2.0)
            {
                xyzOrientation = wall.Orientation.Negate();

                dOffset = dCenterParisY - type.Width / 2.0;
            }
            else
            {
                xyzOrientation = wall.Orientation;
                dOffset = type.Width / 2.0 - dCenterParisY;
            }

            // For arcs, TransformCurve uses xyzOrientation only to choose the sign and moves the
            // points along the arc's radial directions.
            return TransformCurve(curveOri, xyzOrientation, dOffset);
        }

        /// <summary>
        /// Uses the same core-centerline arithmetic as the Wall overload; a change to one should be
        /// mirrored in the other. When the element has no curve location, extend.ActualCurve is
        /// used. When the element is not a Wall, extend.Orientation replaces Wall.Orientation, so
        /// extend must be non-null on those paths.
        /// </summary>
        public static Curve GetWallCoreLocation(Element elem, WallExtend extend)
        {
            if (elem == null)
            {
                throw new Exception("获取墙体迹线失败!");
            }

            Location locWall = elem.Location;
            Curve curveOri = null;

            if (locWall is LocationCurve)
            {
                curveOri = (locWall as LocationCurve).Curve;
            }
            else
            {
                curveOri = extend.ActualCurve;
            }

            WallType type = elem.Document.GetElement(elem.GetTypeId()) as WallType;

            if (type == null)
            {
                return curveOri;
            }

            if (type.Kind == WallKind.Curtain)
            {
                return curveOri;
            }

            CompoundStructure compoundStructure = type.GetCompoundStructure();

            if (compoundStructure == null)
            {
                return curveOri;
            }

            double dOffset = 0.0;

            int firstCoreIndex = compoundStructure.GetFirstCoreLayerIndex();
            double dCoreLayerHT = GetCoreLayersThickness(elem);

            XYZ xyzOrientation = null;
            double dCenterX = 0;  //中部X坐标
            for (int i = 0; i < firstCoreIndex; i++)
            {
                dCenterX += compoundStructure.GetLayerWidth(i);
            }

            double dCenterParisY = dCenterX + dCoreLayerHT / 2.0;

            if (dCenterParisY > type.Width / 2.0)
            {
                if (elem is Wall)
                {
                    xyzOrientation = (elem as Wall).Orientation.Negate();
                }
                else
                {
                    xyzOrientation = extend.Orientation.Negate();
                }
                
                dOffset = dCenterParisY - type.Width / 2.0;
            }
            else
            {
                if (elem is Wall)
                {
                    xyzOrientation = (elem as Wall).Orientation;
                }
                else
                {
                    xyzOrientation = extend.Orientation;
                }
                
                dOffset = type.Width / 2.0 - dCenterParisY;
            }

            return TransformCurve(curveOri, xyzOrientation, dOffset);
        }

        /// <summary>
        /// Measures how far two walls overlap vertically, using the first geometry Face found among
        /// each wall's exterior side-face references. A null wall, or a wall whose references yield
        /// no Face, gives 0.0, which the host-wall filters treat as no overlap.
        /// </summary>
        public static double GetWallVerOverlayLenght(Wall left, Wall right)
        {
            if (left == null || right == null)
            {
                return 0.0;
            }

            Face faceLeft = null;
            IList<Reference> listRef = HostObjectUtils.GetSideFaces(left, ShellLayerType.Exterior);

            foreach (Reference refer in listRef)
            {
                 GeometryObject geoObj = left.GetGeometryObjectFromReference(refer);

                 if (geoObj is Face)
                 {
                     faceLeft = geoObj as Face;
                     break;
                 }
            }

            Face faceRight = null;
            listRef = HostObjectUtils.GetSideFaces(right, ShellLayerType.Exterior);

            foreach (Reference refer in listRef)
            {
                GeometryObject geoObj = right.GetGeometryObjectFromReference(refer);

                if (geoObj is Face)
                {
                    faceRight = geoObj as Face;
                    break;
                }
            }

            if (faceLeft == null || faceRight == null)
            {
                return 0.0;
            }

            return FaceUtils.GetFaceVerticalOverlayLength(faceLeft, faceRight);
        }

        /// <summary>
        /// Finds walls in doc that run parallel to elem, touch it in plan and overlap it both along
        /// the curve and in height. elem is expected to be a Wall with a LocationCurve, because its
        /// curve, Width and exterior faces are read without checks.
        /// </summary>
        public static List<Wall> GetHostWall(Element elem, Document doc)
        {
            // Candidates are walls whose bounding box lies inside elem's model bounding box
            // (tolerance 0.05) together with walls whose box intersects it (tolerance 0.1).
            // UnionWith merges fc into fc1.
            BoundingBoxXYZ bbox = elem.get_BoundingBox(null);
            FilteredElementCollector fc = new FilteredElementCollector(doc);
            FilteredElementCollector fc1 = new FilteredElementCollector(doc);

            fc.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Walls));
            fc1.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Walls));

            Outline outLine = new Outline(bbox.Min, bbox.Max);
            BoundingBoxIsInsideFilter bboxFilter = new BoundingBoxIsInsideFilter(outLine, 0.05);

            fc.WherePasses(bboxFilter);

            BoundingBoxIntersectsFilter bbIntersFilter = new BoundingBoxIntersectsFilter(outLine, 0.1);
            fc1.WherePasses(bbIntersFilter);


            IList<Element> listParent1 = fc1.UnionWith(fc).ToElements();
            IList<Wall> parent1 = new List<Wall>();

            foreach (Element el in listParent1)
            {
                // elem itself is excluded by id. A candidate must be a Wall whose curve has the
                // same class as elem's (Line with Line, Arc with Arc) and must be parallel to it
                // in the XY plane.
                if (el.Id.IntegerValue != elem.Id.IntegerValue)
                {
                    LocationCurve lc = elem.Location as LocationCurve;
                    Curve curveLeft = lc.Curve;

                    Wall wParent = el as Wall;
                    if (wParent == null)
                    {
                        continue;
                    }
                    LocationCurve lc1 = wParent.Location as LocationCurve;
                    Curve curveRight = lc1.Curve;

                    if (curveRight.GetType() != curveLeft.GetType())
                    {
                        continue;
                    }

                    if (CurveUtils.IsParallerCurveInXYPlane(curveLeft, curveRight))
                    {
                        parent1.Add(wParent);
                    }
                }
            }
            
            //过滤就近的墙体
            List<Wall> temp = new List<Wall>();
            if (parent1.Count > 0)
            {
                foreach (Wall item in parent1)
                {
                    //墙体的间距判断，是否碰撞
                    double distance = GetDistanceBetweenWall(elem, item);
                    // A wall is dropped when the gap between the location curves exceeds half the
                    // summed widths by more than 0.001. Example: widths 0.6 and 0.4 allow a
                    // centerline distance up to 0.501; at 0.502 the wall is skipped.
                    if (distance - ((elem as Wall).Width + item.Width) / 2.0 > 0.001)
                    {
                        continue;
                    }

                    double dOverlayLength = CurveUtils.CalCurveOverlayLength((elem.Location as LocationCurve).Curve, (item.Location as LocationCurve).Curve);

                    // The two location curves must share more than 100 / MathUtil.LinearScale of
                    // length along their run. A value exactly at the limit is rejected.
                    if (dOverlayLength <= 100 / MathUtil.LinearScale)   //重叠墙厚
                    {
                        continue;
                    }

                    // Exterior faces must also overlap in height by more than 50 /
                    // MathUtil.LinearScale, which excludes parallel walls at separate levels.
                    if (GetWallVerOverlayLenght(elem as Wall, item) <= 50 / MathUtil.LinearScale)
                    {
                        continue;
                    }

                    temp.Add(item);
                }
            }

            // The list is empty when no candidate passes every check.
            return temp;
        }

        /// <summary>
        /// 计算墙体间距离
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static double GetDistanceBetweenWall(Element left, Element right)
        {
            // A missing element reports double.MaxValue, so any caller's touching test fails. Both
            // elements need a LocationCurve.
            if (left == null || right == null)
            {
                return double.MaxValue;
            }

            //坐标转换
            LocationCurve lcLeft = left.Location as LocationCurve;
            Curve curveLeft = lcLeft.Curve;

            LocationCurve lcRight = right.Location as LocationCurve;
            Curve curveRight = lcRight.Curve;

            //不平行，则返回最大数
            return CurveUtils.CalParallerCurveXYDistance(curveLeft, curveRight);
        }

        /// <summary>
        /// 墙、基础、底板文档根根据关系或者位置进行剪切
        /// </summary>
        public static List<Element> GetHostWall(Element elem, List<RevitData> listData)
        {
            // Works from RevitController parent relations instead of a document query. Wall
            // candidates pass the same parallel, distance and overlap checks as the document
            // overload, but with each location curve first moved by its element's
            // RevitData.Transform. Non-wall candidates are kept when their GLD type is one of the
            // typeWall names and GetFamilyInstanceHostWall reports contact.
            string[] typeWall = new string[] { "剪力墙", "砌体墙" };
            //开洞的ID
            IList<Element> CuttingElements = RevitController.GetParentRelation(elem, listData, typeWall);//子级关系找父级是开洞族，需要剪切的每一个构件Id

            List<Element> parent1 = new List<Element>();
            // elemData must exist for elem, because its Transform and GetGLDType are used for
            // every candidate.
            RevitData elemData = RevitController.GetRevitData(listData, elem);
            foreach (Element parentElem in CuttingElements)
            {
                if (parentElem.Id.IntegerValue != elem.Id.IntegerValue)
                {
                    // Duplicates in CuttingElements are skipped by id, so each parent appears at
                    // most once in the result.
                    if (parent1.Count(w => w.Id == parentElem.Id) == 0)//如果包含过了则不再取了
                    {
                        Wall pwallElem = parentElem as Wall;
                        if (pwallElem == null)
                        {
                            // The GLD type of the candidate is resolved through elem's RevitData,
                            // not through the candidate's own entry.
                            string type = elemData.GetGLDType(parentElem);
                            if (typeWall.Contains(type) && GetFamilyInstanceHostWall(elem, parentElem))
                            {
                                parent1.Add(parentElem);
                            }

                        }
                        else
                        {
                            RevitData pData = RevitController.GetRevitData(listData, parentElem);
                            LocationCurve lc = elem.Location as LocationCurve;
                            // Both curves are compared in their transformed positions, so pData
                            // must exist for every wall candidate.
                            Curve curveLeft = lc.Curve.CreateTransformed(elemData.Transform);

                            LocationCurve lc1 = (pwallElem.Location as LocationCurve);

                            Curve curveRight = lc1.Curve.CreateTransformed(pData.Transform);

                            if (curveRight.GetType() != curveLeft.GetType())
                            {
                                continue;
                            }
                            if (CurveUtils.IsParallerCurveInXYPlane(curveLeft, curveRight))
                            {
                                //墙体的间距值判断，是否碰撞
                                double distance = GetDistanceBetweenWall(elem, pwallElem, listData);
                                // The listData overload of GetDistanceBetweenWall applies the same
                                // transforms, so the touching test and the overlap test share one
                                // coordinate space.
                                if (distance - ((elem as Wall).Width + pwallElem.Width) / 2.0 > 0.001)
                                {
                                    continue;
                                }
                                double dOverlayLength = CurveUtils.CalCurveOverlayLength((elem.Location as LocationCurve).Curve.CreateTransformed(elemData.Transform),
                             (pwallElem.Location as LocationCurve).Curve.CreateTransformed(pData.Transform));

                                if (dOverlayLength > 100 / MathUtil.LinearScale) //重叠墙厚
                                {
                                    // For the two type names checked here, no vertical overlap is
                                    // needed. Every other type also needs more than 50 /
                                    // MathUtil.LinearScale of vertical overlap, measured on the
                                    // elements' own exterior faces.
                                    string sType = elemData.GetGLDType(elem);
                                    if (string.CompareOrdinal(sType, "踢脚") == 0 || string.CompareOrdinal(sType, "墙裙") == 0)//如果是踢脚线，不进行裁剪
                                    {
                                        parent1.Add(pwallElem);
                                    }
                                    else
                                    {
                                        if (GetWallVerOverlayLenght(elem as Wall, pwallElem) > 50 / MathUtil.LinearScale)
                                        {
                                            parent1.Add(pwallElem);
                                        }
                                    }
                                }
                            }
                        }

                    }

                }

            }


            return parent1;
        }
        /// <summary>
        /// 判断构件是否和墙位置相交
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="parentElem"></param>
        /// <returns></returns>
        public static bool GetFamilyInstanceHostWall(Element elem, Element parentElem)
        {
            // Each element must yield exactly one solid, otherwise the result is false. Every pair
            // of planar faces with equal normals is tried: eface's origin is projected onto pface.
            // A projection whose distance is at most the width of elem's WallType, with
            // IsAlmostEqual tolerance, returns true. elem must be a HostObject with a wall type
            // for any true result, and any exception becomes false.
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshs, false);
                if (solids.Count != 1)
                {
                    return false;
                }

                List<Solid> parentsolids = new List<Solid>();
                List<Mesh> parentmeshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(parentElem, ref parentsolids, ref parentmeshs, false);
                if (parentsolids.Count != 1)
                {
                    return false;
                }

                var eFaces = solids[0].Faces.Cast<Face>().ToList();
                var eplanarFaces = eFaces.Where((Face face) => face is PlanarFace).Cast<PlanarFace>().ToList();

                var pFaces = parentsolids[0].Faces.Cast<Face>().ToList();
                var pplanarFaces = pFaces.Where((Face face) => face is PlanarFace).Cast<PlanarFace>().ToList();
                foreach (PlanarFace eface in eplanarFaces)
                {
                    foreach (PlanarFace pface in pplanarFaces)
                    {
                        // Only faces with the same normal are paired, so faces pointing in
                        // opposite directions never match.
                        if (pface.GetPlanceFaceNormal().IsAlmostEqualTo(eface.GetPlanceFaceNormal()))
                        {
                            // A null projection result is skipped, and the search continues with
                            // the next pair.
                            IntersectionResult iresult = pface.Project(eface.Origin);
                            if (iresult != null && elem is HostObject)
                            {
                                WallType type = elem.Document.GetElement(elem.GetTypeId()) as WallType;

                                if (type == null)
                                {
                                    return false;
                                }

                                if (iresult.Distance < type.Width || iresult.Distance.IsAlmostEqual(type.Width))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;

            }
            catch (System.Exception)
            {
                return false;
            }
           
        }

        /// <summary>
        /// 计算墙体间距离(确保执行过转换过程中，数据都转换了)
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static double GetDistanceBetweenWall(Element left, Element right, List<RevitData> listData)
        {
            // Gives the same distance as the two-argument overload but on curves moved by each
            // element's RevitData.Transform. Both elements must have an entry in listData.
            if (left == null || right == null)
            {
                return double.MaxValue;
            }
            RevitData leftData = RevitController.GetRevitData(listData, left);
            RevitData rightData = RevitController.GetRevitData(listData, right);
            //坐标转换
            LocationCurve lcLeft = left.Location as LocationCurve;
            Curve curveLeft = lcLeft.Curve.CreateTransformed(leftData.Transform);

            LocationCurve lcRight = right.Location as LocationCurve;
            Curve curveRight = lcRight.Curve.CreateTransformed(rightData.Transform);

            //不平行，则返回最大数
            return CurveUtils.CalParallerCurveXYDistance(curveLeft, curveRight);
        }

        /// <summary>
        /// 获取墙体表面信息
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="extend"></param>
        /// <param name="bInterior"></param>
        /// <returns></returns>
        public static List<SurfaceInfo> GetSurfaceInfo(Element elem, WallExtend extend, bool bInterior = false)//扩展墙也也能获取表面信息
        {
            // Returns null for a null element or a type that is not a WallType, and an empty list
            // for a type without layers. Otherwise the list holds up to two entries from one side
            // of the core, chosen by bInterior: non-insulation layers merged into info1 and
            // insulation layers merged into info2.
            if (elem == null)
            {
                return null;
            }

            List<SurfaceInfo> result = new List<SurfaceInfo>();

            WallType type = elem.Document.GetElement(elem.GetTypeId()) as WallType;

            if (type == null)
            {
                return null;
            }

            CompoundStructure compoundStructure = type.GetCompoundStructure();

            if (compoundStructure == null)
            {
                return result;
            }

            IList<CompoundStructureLayer> cscLayerList = compoundStructure.GetLayers();

            SurfaceInfo info1 = new SurfaceInfo();//定义墙的第一围护面
            info1.Style = SurfaceType.Finish;

            SurfaceInfo info2 = new SurfaceInfo(); //定义墙的第二围护面
            info2.Style = SurfaceType.Insulation;


            // The interior side walks from the last layer back to just past the last core layer,
            // so the innermost layer is visited first and supplies the surface's name. The
            // exterior side walks from index 0 up to the first core layer.
            if (bInterior)
            {
                int lastCore = compoundStructure.GetLastCoreLayerIndex();

                for (int i = cscLayerList.Count - 1; i > lastCore; i--)
                {
                    CompoundStructureLayer cscLayer = cscLayerList[i];

                    // Insulation layers add their width to info2, and layers of any other function
                    // add to info1. Only the first layer in each group with a resolvable material
                    // sets that group's name.
                    if (cscLayer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        info2.Thickness += cscLayer.Width;

                        if (string.IsNullOrEmpty(info2.Name))
                        {
                            ElementId materialId = cscLayer.MaterialId;

                            if (materialId != ElementId.InvalidElementId)
                            {
                                Element e = elem.Document.GetElement(materialId);

                                if (e != null)
                                {
                                    info2.Name = e.Name;
                                }
                            }
                        }
                    }
                    else
                    {
                        info1.Thickness += cscLayer.Width;

                        if (string.IsNullOrEmpty(info1.Name))
                        {
                            ElementId materialId = cscLayer.MaterialId;

                            if (materialId != ElementId.InvalidElementId)
                            {
                                Element e = elem.Document.GetElement(materialId);

                                if (e != null)
                                {
                                    info1.Name = e.Name;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A negative first core index makes this loop run zero times, which leaves both
                // surfaces without thickness.
                int firstCore = compoundStructure.GetFirstCoreLayerIndex();

                for (int i = 0; i < firstCore; i++)
                {
                    CompoundStructureLayer cscLayer = cscLayerList[i];

                    if (cscLayer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        info2.Thickness += cscLayer.Width;

                        if (string.IsNullOrEmpty(info2.Name))
                        {
                            ElementId materialId = cscLayer.MaterialId;

                            if (materialId != ElementId.InvalidElementId)
                            {
                                Element e = elem.Document.GetElement(materialId);

                                if (e != null)
                                {
                                    info2.Name = e.Name;
                                }
                            }
                        }
                    }
                    else
                    {
                        info1.Thickness += cscLayer.Width;

                        if (string.IsNullOrEmpty(info1.Name))
                        {
                            ElementId materialId = cscLayer.MaterialId;

                            if (materialId != ElementId.InvalidElementId)
                            {
                                Element e = elem.Document.GetElement(materialId);

                                if (e != null)
                                {
                                    info1.Name = e.Name;
                                }
                            }
                        }
                    }
                }
            }

            // Surfaces are placed only when at least one has thickness, and both share one line.
            // That line is the core centerline shifted by half the core thickness to the requested
            // side, so it lies on the core face rather than on the finish's outer face.
            if (info1.HasThickness() || info2.HasThickness())
            {
                Curve curve = GetWallCoreLocation(elem, extend);
                // This is half the core thickness after rounding it to whole millimetres. Feet
                // times 304.8 gives millimetres, Convert.ToInt32 rounds to the nearest integer
                // (ties to even), and the half is converted back to feet. Example: 0.6562 ft is
                // 200.01 mm, which rounds to 200, halves to 100 mm and comes back as 0.32808 ft.
                double dOffset = Convert.ToInt32(GetCoreLayersThickness(elem) * 12 * 25.4) / 2.0 / (12 * 25.4);  //设计圆整误差补偿

                if (info1.HasThickness())
                {
                    if (elem is Wall)
                    {
                        // The direction comes from the Wall when there is one and from extend
                        // otherwise; info2 below follows the same rule.
                        info1.Location = TransformSurfaceCurve(curve, (elem as Wall).Orientation, dOffset, bInterior);
                    }
                    else
                    {
                        info1.Location = TransformSurfaceCurve(curve, extend.Orientation, dOffset, bInterior);
                    }
                    
                    // An unnamed surface gets the placeholder name string, so every returned entry
                    // has a non-empty Name.
                    if (string.IsNullOrEmpty(info1.Name))
                    {
                        info1.Name = "空";
                    }

                    result.Add(info1);
                }

                if (info2.HasThickness())
                {
                    if (elem is Wall)
                    {
                        info2.Location = TransformSurfaceCurve(curve, (elem as Wall).Orientation, dOffset, bInterior);
                    }
                    else
                    {
                        info2.Location = TransformSurfaceCurve(curve, extend.Orientation, dOffset, bInterior);
                    }
                    
                    if(string.IsNullOrEmpty(info2.Name))
                    {
                        info2.Name = "空";
                    }

                    result.Add(info2);
                }
            }

            return result;
        }

        /// <summary>
        /// 墙体表面曲线偏移
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="orientation"></param>
        /// <param name="offset"></param>
        /// <param name="bInterior"></param>
        /// <returns></returns>
        public static Curve TransformSurfaceCurve(Curve curve, XYZ orientation, double offset, bool bInterior = true)
        {
            // Moves a core centerline onto one of the core faces. Null inputs, and curves that are
            // neither Arc nor Line, give null.
            if (curve == null || orientation == null)
            {
                return null;
            }

            // Arcs are rebuilt rather than translated, because a single translation cannot change
            // the radius. Both endpoints and the middle tessellation point are moved radially by
            // offset.
            if (curve is Arc)
            {
                IList<XYZ> list = curve.Tessellate();
                XYZ ptEnd0 = curve.GetEndPoint(0);
                XYZ ptEnd1 = curve.GetEndPoint(1);
                XYZ ptMid = list[list.Count / 2];
                XYZ ptCenter = (curve as Arc).Center;
                // Each vector points from its curve point toward the centre. A positive offset
                // therefore shrinks the radius and a negative one grows it.
                XYZ xyzToEnd0 = (ptCenter - ptEnd0).Normalize();
                XYZ xyzToEnd1 = (ptCenter - ptEnd1).Normalize();
                XYZ xyzToMid = (ptCenter - ptMid).Normalize();

                // The offset is negated, moving the arc away from its centre, in two cases:
                // interior is requested and the start's inward direction equals orientation, or
                // exterior is requested and it equals the reversed orientation. In every other
                // case the arc moves toward its centre.
                if ((bInterior && xyzToEnd0.IsAlmostEqualTo(orientation)) ||
                    (!bInterior && xyzToEnd0.IsAlmostEqualTo(orientation.Negate())))
                {
                    offset = -offset;
                }

                ptEnd0 = Transform.CreateTranslation(xyzToEnd0 * offset).OfPoint(ptEnd0);
                ptEnd1 = Transform.CreateTranslation(xyzToEnd1 * offset).OfPoint(ptEnd1);
                ptMid = Transform.CreateTranslation(xyzToMid * offset).OfPoint(ptMid);


                return Arc.Create(ptEnd1, ptEnd0, ptMid);
            }
            else if (curve is Line)
            {
                // A line's exterior surface moves along orientation and its interior surface moves
                // against it. Example: orientation (0,1,0) with offset 0.328 moves the exterior
                // line +0.328 in Y and the interior line −0.328.
                if (bInterior)
                {
                    offset = -offset;
                }

                return curve.CreateTransformed(Transform.CreateTranslation(orientation * offset));
            }

            return null;
        }

        /// <summary>
        /// 曲线按轴线道路和朝向角度进行偏移
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="orientation"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static Curve TransformCurve(Curve curve, XYZ orientation, double offset)
        {
            // Null inputs, and curves that are neither Arc nor Line, give null.
            if (curve == null || orientation == null)
            {
                return null;
            }

            // As in TransformSurfaceCurve, the arc is rebuilt from its endpoints and middle
            // tessellation point, each moved along its own direction toward the centre.
            if (curve is Arc)
            {
                IList<XYZ> list = curve.Tessellate();
                XYZ ptEnd0 = curve.GetEndPoint(0);
                XYZ ptEnd1 = curve.GetEndPoint(1);
                XYZ ptMid = list[list.Count / 2];
                XYZ ptCenter = (curve as Arc).Center;
                XYZ xyzToEnd0 = (ptCenter - ptEnd0).Normalize();
                XYZ xyzToEnd1 = (ptCenter - ptEnd1).Normalize();
                XYZ xyzToMid = (ptCenter - ptMid).Normalize();

                // Here orientation only chooses the sign. If the start's inward direction is more
                // than π/18 (10°) from orientation, the arc moves outward by offset; otherwise it
                // moves inward. Example: an orientation equal to the inward direction gives angle
                // 0 and a smaller radius.
                if (xyzToEnd0.AngleTo(orientation) > Math.PI / 18)
                {
                    offset = -offset;
                }

                ptEnd0 = Transform.CreateTranslation(xyzToEnd0 * offset).OfPoint(ptEnd0);
                ptEnd1 = Transform.CreateTranslation(xyzToEnd1 * offset).OfPoint(ptEnd1);
                ptMid = Transform.CreateTranslation(xyzToMid * offset).OfPoint(ptMid);


                return Arc.Create(ptEnd0, ptEnd1, ptMid);
            }
            else if (curve is Line)
            {
                // A line is translated as a whole by orientation × offset, so a negative offset
                // moves it against orientation.
                return curve.CreateTransformed(Transform.CreateTranslation(orientation * offset));
            }

            return null;
        }

        /// <summary>
        /// 判断墙体是否为异形墙
        /// </summary>
        /// <param name="element"></param>
        /// <param name="extends"></param>
        /// <returns></returns>
        public static bool IsAbnormitySectionWall(Element element, ref IList<WallExtend> extends)
        {
            // The return value is true when the shape does not fit the expected pattern. That
            // covers not exactly one solid, fewer than two planar or vertical planar faces, not
            // exactly two smallest vertical faces, no top or bottom face, no bottom outline, or
            // any exception. The value is false after one WallExtend has been appended, for either
            // a tilted wall or an irregular-section wall.
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
                if (solids.Count != 1)
                {
                    return true;
                }

                Solid solid = solids.ElementAt(0);
                var faces = solid.Faces.Cast<Face>().ToList();
                if (faces.Count((Face face) => face is PlanarFace) < 2)
                {
                    return true;
                }

                // 所有平面
                var planarFaces = faces.Where((Face face) => face is PlanarFace).Cast<PlanarFace>().ToList();
                // Keeps planar faces whose normal is perpendicular to Z, that is, the vertical
                // faces.
                planarFaces = planarFaces.Where((PlanarFace face) => GeometryUtil.IsPerpendicular(face.GetPlanceFaceNormal(), XYZ.BasisZ)).ToList();
                if (planarFaces.Count() < 2)
                {
                    return true;
                } 
                
                // The end faces are the vertical faces whose area equals the smallest vertical
                // face area. Exactly two must tie, so a solid with one unique smallest face, or
                // three equal ones, is rejected.
                var sideFaces = planarFaces.Where((PlanarFace face) => face.Area.IsAlmostEqual(planarFaces.Min(planarFace => planarFace.Area))).ToList();
                if (sideFaces.Count() != 2)
                {
                    return true;
                }

                var topFace = FaceUtils.GetMaxTopFace(faces);
                var bottomFace = FaceUtils.GetMinBottomFace(faces);
                if (topFace == null || bottomFace == null)
                {
                    return true;
                }

                // The top and bottom outlines run between the points GeometryUtil gives for the
                // end faces' top or bottom edges. GetActualCurves returns at most one curve, so
                // the branches below use index 0.
                var topActualCurves = GetActualCurves(topFace, sideFaces[0], sideFaces[1], true);
                var bottomActualCurves = GetActualCurves(bottomFace, sideFaces[0], sideFaces[1]);
                if (bottomActualCurves.Count() == 0)
                {
                    return true;
                }

                // A tilted wall records its bottom and top outline ends and a thickness measured
                // across the slope. It also records its orientation from the bottom curve and a
                // signed tilt angle.
                if (IsTiltWall(faces, topActualCurves, bottomActualCurves, sideFaces[0]))
                {
                    var wallExtend = new WallExtend();
                    wallExtend.SectionType = (int)WallSectionType.TiltWall;
                    wallExtend.Wall = element;
                    wallExtend.ActualCurve = bottomActualCurves[0];

                    var xyzTopCenter = CurveUtils.GetCurveCenter(topActualCurves[0]);
                    var xyzBottomCenter = CurveUtils.GetCurveCenter(bottomActualCurves[0]);

                    wallExtend.PtStBottom = bottomActualCurves[0].GetEndPoint(0);
                    wallExtend.PtStTop = topActualCurves[0].GetEndPoint(0);
                    wallExtend.PtEndBottom = bottomActualCurves[0].GetEndPoint(1);
                    wallExtend.PtEndTop = topActualCurves[0].GetEndPoint(1);
                    wallExtend.Thickness = GetTiltWallThickness(xyzTopCenter, xyzBottomCenter, sideFaces[0]);
                    wallExtend.Orientation = GetOrientation(wallExtend.ActualCurve);
                    wallExtend.Tilt = GetTiltWallTilt(xyzTopCenter, xyzBottomCenter, wallExtend.ActualCurve);

                    extends.Add(wallExtend);
                }
                else
                {
                    // Otherwise the section is described by the first end face: its normal, origin
                    // and triangulation. The remaining vertical faces go to GetDecorateFaceInfo to
                    // fill the four corner points.
                    foreach (var curve in bottomActualCurves)
                    {
                        var wallExtend = new WallExtend();
                        wallExtend.SectionType = (int)WallSectionType.AbnormitySectionWall;
                        wallExtend.Wall = element;
                        var decorateFace = sideFaces[0];
                        wallExtend.SeFace = new SectionFace();
                        wallExtend.SeFace.Normal = decorateFace.GetPlanceFaceNormal();
                        wallExtend.SeFace.Origin = decorateFace.Origin;
                        wallExtend.SeFace.Triangulate = decorateFace.Triangulate();
                        wallExtend.ActualCurve = curve;
                        var decorateFaces = planarFaces.Except(sideFaces).ToList();
                        GetDecorateFaceInfo(decorateFaces, ref wallExtend);
                        extends.Add(wallExtend);
                    }
                }

                return false;
            }
            catch (System.Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 获取墙体朝向
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static XYZ GetOrientation(Curve curve)
        {
            // For an arc the result is the direction from the centre to the start point. For a
            // line it is the line direction rotated by π/2 through
            // GeometryUtil.CreateRotationClockwise. The curve must be an Arc or a Line.
            XYZ result = null;
            XYZ ptEnd0 = curve.GetEndPoint(0);
            XYZ ptEnd1 = curve.GetEndPoint(1);
            if (curve is Arc)
            {
                result = ptEnd0 - (curve as Arc).Center;
            }
            else if (curve is Line)
            {
                XYZ normal = (ptEnd1 - ptEnd0).Normalize();
                result = GeometryUtil.CreateRotationClockwise(normal, Math.PI/2);
            }
            return result.Normalize();
        }

        /// <summary>
        /// 获取斜墙厚度
        /// </summary>
        /// <param name="xyzTopCenter"></param>
        /// <param name="xyzBottomCenter"></param>
        /// <param name="face"></param>
        /// <returns></returns>
        public static double GetTiltWallThickness(XYZ xyzTopCenter, XYZ xyzBottomCenter, PlanarFace face)
        {
            // height / edgeLength is the cosine of the slope's angle from vertical. Multiplying
            // the face's bottom curve by it gives the thickness across the slope. Example: height
            // 3 with the top centre shifted 0.5 in plan gives an edge of 3.0414 and m of 0.9864,
            // so a 0.5 bottom curve gives 0.493.
            double dThickness = 0.0;
            double height = Math.Abs(xyzTopCenter.Z - xyzBottomCenter.Z);
            double edgeLength = xyzTopCenter.DistanceTo(xyzBottomCenter);
            double m = height / edgeLength;
            var curve = GeometryUtil.GetBottomCurve(face);
            double length = curve.Length;
            dThickness = (length *  m);
            return dThickness;
        }

        /// <summary>
        /// 获取墙的倾斜角度
        /// </summary>
        /// <param name="xyzTopCenter"></param>
        /// <param name="xyzBottomCenter"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static double GetTiltWallTilt(XYZ xyzTopCenter, XYZ xyzBottomCenter, Curve curve)
        {
            // The magnitude is the angle from vertical, acos(height / edgeLength); with the
            // figures used for the thickness it is acos(0.9864) ≈ 0.165 rad. The sign is negative
            // when the top centre's horizontal shift lies within 90° of the rotated curve
            // direction, and positive otherwise.
            double dTilt = 0.0;

            double edgeLength = xyzTopCenter.DistanceTo(xyzBottomCenter);
            double height = Math.Abs(xyzTopCenter.Z - xyzBottomCenter.Z);
            dTilt = Math.Acos(height / edgeLength);

            XYZ endPoint0 = curve.GetEndPoint(0);
            XYZ endPoint1 = curve.GetEndPoint(1);
            XYZ direction = (endPoint1 - endPoint0).Normalize();
            XYZ normal = GeometryUtil.CreateRotationClockwise(direction, Math.PI/2);
            // Both centres are flattened to Z = 0, so only the horizontal shift is compared with
            // normal.
            XYZ ptWallTop = new XYZ(xyzTopCenter.X, xyzTopCenter.Y, 0);
            XYZ ptWallBottom = new XYZ(xyzBottomCenter.X, xyzBottomCenter.Y, 0);
            XYZ xyzInc = ptWallTop - ptWallBottom;
            double dAngle = xyzInc.Normalize().AngleTo(normal);

            if (dAngle < Math.PI / 2)
            {
                dTilt = -dTilt;
            }

            return dTilt;
        }

        /// <summary>
        /// 判断墙体是否为斜墙
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="topActualCurves"></param>
        /// <param name="bottomActualCurves"></param>
        /// <param name="face"></param>
        /// <returns></returns>
        public static bool IsTiltWall(List<Face> faces, List<Curve> topActualCurves, List<Curve> bottomActualCurves, PlanarFace face)
        {
            // Accepts only a six-faced solid with one top curve and one bottom curve of the same
            // class, whose start points differ in plan. The end face's top and bottom curves must
            // also have equal length.
            if (faces.Count != 6)
            {
                return false;
            }
            if (topActualCurves.Count != 1 || bottomActualCurves.Count != 1)
            {
                return false;
            }

            Curve curveTop = topActualCurves[0];
            Curve curveBottom = bottomActualCurves[0];
            if (curveTop.GetType() != curveBottom.GetType())
            {
                return false;
            }

            // Drops the top start point to the bottom's height. If it then coincides with the
            // bottom start, the top sits straight above the bottom there and the wall is not
            // treated as tilted. Example: bottom start (0,0,0) and top start (0.5,0,3) give
            // (0.5,0,0), which differs.
            XYZ xyzTopCenter = new XYZ(curveTop.GetEndPoint(0).X, curveTop.GetEndPoint(0).Y, curveBottom.GetEndPoint(0).Z);
            if (xyzTopCenter.IsAlmostEqualTo(curveBottom.GetEndPoint(0)))
            {
                return false;
            }

            if (!GeometryUtil.GetTopCurve(face).Length.IsAlmostEqual(GeometryUtil.GetBottomCurve(face).Length))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取造型面信息
        /// </summary>
        /// <param name="decorateFaces"></param>
        /// <param name="extend"></param>
        public static void GetDecorateFaceInfo(List<PlanarFace> decorateFaces, ref WallExtend extend)
        {
            // Reads only the first decorate face, which needs a single edge loop with exactly two
            // lines within π/60 (3°) of vertical; otherwise extend is left unchanged. lines[0]
            // supplies the start pair and lines[1] the end pair, so which end counts as the start
            // follows the loop order.
            if (decorateFaces.Count == 0)
            {
                return;
            }

            IList<CurveLoop> curveLoops = decorateFaces[0].GetEdgesAsCurveLoops();
            if (curveLoops.Count != 1)
            {
                return;
            }

            var curves = curveLoops[0].ToList();
            var lines = curves.Where((Curve curve) => curve is Line).Cast<Line>().ToList();
            lines = lines.Where((Line line) => GeometryUtil.IsParallel(line.Direction, XYZ.BasisZ, Math.PI / 60)).ToList();
            if (lines.Count != 2)
            {
                return;
            }

            var line1 = lines[0];
            var line2 = lines[1];
            // For each line, the endpoint with the larger Z becomes the top point. When both ends
            // have equal Z, end 0 becomes the bottom and end 1 the top.
            extend.PtStBottom = line1.GetEndPoint(0).Z > line1.GetEndPoint(1).Z ? line1.GetEndPoint(1) : line1.GetEndPoint(0);
            extend.PtStTop = line1.GetEndPoint(0).Z > line1.GetEndPoint(1).Z ? line1.GetEndPoint(0) : line1.GetEndPoint(1);
            extend.PtEndBottom = line2.GetEndPoint(0).Z > line2.GetEndPoint(1).Z ? line2.GetEndPoint(1) : line2.GetEndPoint(0);
            extend.PtEndTop = line2.GetEndPoint(0).Z > line2.GetEndPoint(1).Z ? line2.GetEndPoint(0) : line2.GetEndPoint(1);

        }

        /// <summary>
        /// 获取面的实体线
        /// </summary>
        /// <param name="face"></param>
        /// <param name="sideFace1"></param>
        /// <param name="sideFace2"></param>
        /// <param name="isTop"></param>
        /// <returns></returns>
        public static List<Curve> GetActualCurves(Face face, PlanarFace sideFace1, PlanarFace sideFace2, bool isTop = false)
        {
            // Builds the plan outline of a top or bottom face as one curve between the two end
            // faces. The face must have a single edge loop of exactly four curves; otherwise the
            // list comes back empty.
            List<Curve> result = new List<Curve>();
            IList<CurveLoop> curveLoops = face.GetEdgesAsCurveLoops();
            if (curveLoops.Count((CurveLoop curveLoop) => true) != 1)
            {
                return result;
            }

            List<XYZ> pts = new List<XYZ>();
            List<Curve> curves = new List<Curve>();
            foreach (var curve in curveLoops[0])
            {
                curves.Add(curve);
                // GetCurveCenter points are collected only for arcs whose normal is within π/60 of
                // Z, that is, horizontal arcs.
                if (curve is Arc && GeometryUtil.IsParallel((curve as Arc).Normal, XYZ.BasisZ, Math.PI / 60))
                {
                    pts.Add(CurveUtils.GetCurveCenter(curve));
                }
            }

            if (curves.Count((Curve curve) => true) != 4)
            {
                return result;
            }
             
            XYZ ptOnFace1 = null;
            XYZ ptOnFace2 = null;
            // isTop selects the end faces' top edges for the top face and their bottom edges for
            // the bottom face, so the outline sits at that face's height.
            if (isTop)
            {
                ptOnFace1 = GeometryUtil.GetTopEdgeCenter(sideFace1);
                ptOnFace2 = GeometryUtil.GetTopEdgeCenter(sideFace2);
            }
            else
            {
                ptOnFace1 = GeometryUtil.GetBottomEdgeCenter(sideFace1);
                ptOnFace2 = GeometryUtil.GetBottomEdgeCenter(sideFace2);
            }
            if (ptOnFace1 == null || ptOnFace2 == null)
            {
                return result;
            }
            else
            {
                // With two horizontal arcs, the result is an arc through the two end points and
                // the average of the two arc points. Otherwise, end faces that are parallel but
                // not equal give a straight line. Any other case clears the list.
                if (pts.Count((XYZ pt) => true) == 2)
                {
                    Arc arc = Arc.Create(ptOnFace1, ptOnFace2, (pts[0] + pts[1]) / 2);
                    result.Add(arc);
                }
                else if(GeometryUtil.IsParallel(sideFace1.GetPlanceFaceNormal(), sideFace2.GetPlanceFaceNormal(), Math.PI / 60) && !sideFace1.GetPlanceFaceNormal().IsAlmostEqualTo(sideFace2.GetPlanceFaceNormal()))
                {
                    Line line = Line.CreateBound(ptOnFace1, ptOnFace2);
                    result.Add(line);
                }
                else
                {
                    result.Clear();
                    return result;
                }

                return result;
            }
        }
    }
}
