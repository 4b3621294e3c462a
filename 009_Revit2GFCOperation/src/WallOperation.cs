/*
 * Static helpers that read Revit walls and their layered structure and turn them into curves,
 * thicknesses, material names and surface records for conversion. Several helpers build on one
 * another. GetSurfaceInfo needs the core trace from GetWallCoreLocation, which needs the core
 * thickness from GetCoreLayersThickness and shifts curves with TransformCurve. The two GetHostWall
 * overloads find the walls a thin wall or finish is attached to, filtering by curve type,
 * parallelism, plan distance, plan overlap and vertical face overlap. IsAbnormitySectionWall reads
 * a wall's single solid, classifies it as tilted or irregular, and fills WallExtend records with
 * help from GetActualCurves, IsTiltWall and the tilt helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCModel;
using Revit2GFCCore;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Holds no state. Every member is static and reads elements and geometry without changing the
    /// document.
    /// </summary>
    public class WallOperation
    {
        /// <summary>
        /// 获取表面特征的编辑方向
        /// </summary>
        /// <param name="left">左边墙</param>
        /// <param name="right">右边墙</param>
        /// <returns>沿左边墙右边墙法线方向的单位向量</returns>
        public static XYZ GetSurfaceMoveDirection(Curve left, Curve right)
        {
            // A null curve on either side throws a bare Exception rather than returning a default
            // direction.
            if (null == left || null == right)
            {
                throw new Exception();
            }
            // Projects the start of right onto left, then projects that point back onto right, and
            // returns the unit vector from the right point to the left point. Example: left along
            // y=0 and right along y=1, both running in x. Right's start (0,1,0) projects to
            // (0,0,0) on left and back to (0,1,0) on right, giving (0,-1,0).
            XYZ rightEnd = right.GetEndPoint(0);
            var projectLeftRight = left.Project(rightEnd);
            var projectRightLeft = right.Project(projectLeftRight.XYZPoint).XYZPoint;
            return (projectLeftRight.XYZPoint - projectRightLeft).Normalize();
        }

        /// <summary>
        /// 获取墙体中的材质,找不到时为空
        /// </summary>
        /// <param name="element">墙体</param>
        /// <returns>材质的名字</returns>
        public static string GetWallMaterial(Element element)
        {
            // Only a Wall whose first core layer has a valid material id that resolves to a
            // Material returns that material's name. Every other path, including non-Wall
            // elements, returns the same fixed default name.
            if (element is Wall w)
            {
                CompoundStructure cs = w.WallType.GetCompoundStructure();
                if (cs == null)
                    return "现浇混凝土";
                // A negative index means the compound structure has no core layers.
                int coreLayersStart = cs.GetFirstCoreLayerIndex();
                if (coreLayersStart < 0)
                    return "现浇混凝土";
                IList<CompoundStructureLayer> layers = cs.GetLayers();
                ElementId materialId = layers[coreLayersStart].MaterialId;
                if (materialId == ElementId.InvalidElementId)
                {
                    return "现浇混凝土";
                }
                var materialElem = element.Document.GetElement(materialId);
                if (materialElem is Material material)
                {
                    return material.Name;
                }
            }
            return "现浇混凝土";
        }

        /// <summary>
        /// 获取墙体核心层厚度
        /// </summary>
        /// <param name="elem">墙体元素</param>
        /// <returns>墙体核心层厚度</returns>
        public static double GetCoreLayersThickness(Element elem)
        {
            if (elem == null)
            {
                throw new Exception("获取墙体厚度失败!");
            }
            double coreThickness = 0.0;
            // Elements whose type is not a WallType, curtain walls and types without a layered
            // core (such as stacked walls) report a thickness of zero rather than failing.
            if (!(elem.Document.GetElement(elem.GetTypeId()) is WallType wallType))
            {
                return 0.0;
            }
            if (wallType.Kind == WallKind.Curtain)
            {
                return 0.0;
            }
            var cs = wallType.GetCompoundStructure();
            if (cs == null || cs.GetFirstCoreLayerIndex() < 0)
            {
                return 0.0;
            }
            // Sums the widths of the core layers from first to last, inclusive. Example: layers of
            // 20, 100, 100 and 10 with core indices 1 to 2 give 200. Values are in Revit internal
            // units (feet).
            int iStIndex = cs.GetFirstCoreLayerIndex();
            int iEndIndex = cs.GetLastCoreLayerIndex();
            // A last core index below the first is treated as a broken structure and throws
            // instead of returning zero.
            if (iEndIndex < iStIndex)
            {
                throw new InvalidOperationException("获取墙体厚度失败!");
            }
            var layers = cs.GetLayers();
            if (layers == null)
            {
                throw new InvalidOperationException("获取墙体厚度失败!");
            }
            if (iStIndex == iEndIndex)
            {
                coreThickness = layers[iStIndex].Width;
            }
            else
            {
                for (int i = iStIndex; i <= iEndIndex; i++)
                {
                    coreThickness += layers[i].Width;
                }
            }
            return coreThickness;
        }

        /// <summary>
        /// 获取墙体核心层迹线
        /// </summary>
        /// <param name="elem">墙体元素</param>
        /// <param name="extend">延伸造型</param>
        /// <returns>墙体核心层迹线</returns>
        public static Curve GetWallCoreLocation(Element elem, WallExtend extend)
        {
            if (elem == null)
            {
                throw new Exception("获取墙体迹线失败!");
            }
            // Elements without a LocationCurve take their trace from extend.ActualCurve, so extend
            // must be non-null for them.
            var location = elem.Location;
            Curve orig = null;
            if (location is LocationCurve lc)
            {
                orig = lc.Curve;
            }
            else
            {
                orig = extend.ActualCurve;
            }
            // Non-wall types, curtain walls and types without a compound structure return the
            // unshifted trace.
            if (!(elem.Document.GetElement(elem.GetTypeId()) is WallType wallType))
            {
                return orig;
            }
            if (wallType.Kind == WallKind.Curtain)
            {
                return orig;
            }
            var cs = wallType.GetCompoundStructure();
            if (cs == null)
            {
                return orig;
            }
            // The loop adds the widths of all layers before the first core layer, which are the
            // exterior-side layers. If there is no core, the index is -1, the loop does not run
            // and coreThickness is 0, so the trace shifts by half the type width.
            var shift = 0.0;
            int iStIndex = cs.GetFirstCoreLayerIndex();
            double coreThickness = WallOperation.GetCoreLayersThickness(elem);
            XYZ direction = null;
            double sumWidth = 0.0;
            for (int i = 0; i < iStIndex; i++)
            {
                sumWidth += cs.GetLayerWidth(i);
            }
            // Measured from the first layer, coreTotalWidth is the distance to the core's centre
            // and wallType.Width / 2 is the distance to the trace, which is assumed to sit at half
            // the type width. Example in mm: a 20 finish, a 200 core and a 10 inner layer give a
            // width of 230 and a core centre of 120. The trace sits at 115, so the trace moves 5
            // against the orientation.
            double coreTotalWidth = sumWidth + coreThickness / 2;
            // When the core centre lies deeper than the trace, the shift goes against the wall's
            // Orientation (away from the exterior). Otherwise it goes along it. An exactly centred
            // core takes the else branch with a shift of zero.
            if (coreTotalWidth > wallType.Width / 2)
            {
                if (elem is Wall w)
                {
                    direction = w.Orientation.Negate();
                }
                else
                {
                    direction = extend.Orientation.Negate();
                }
                shift = coreTotalWidth - wallType.Width / 2;
            }
            else
            {
                if (elem is Wall w)
                {
                    direction = w.Orientation;
                }
                else
                {
                    direction = extend.Orientation;
                }
                shift = wallType.Width / 2 - coreTotalWidth;
            }
            // Lines are translated by direction * shift. Arcs are rebuilt by TransformCurve, which
            // moves each point radially.
            return WallOperation.TransformCurve(orig, direction, shift);
        }

        /// <summary>
        /// 竖直方向上重叠高度
        /// </summary>
        /// <param name="left">左边墙</param>
        /// <param name="right">右边墙</param>
        /// <returns>墙面竖直方向的重叠长度</returns>
        public static double GetWallVerOverlayLenght(Wall left, Wall right)
        {
            if (null == left || null == right)
            {
                return 0;
            }
            // Uses only the first Face found among each wall's exterior side-face references. A
            // missing face on either side yields 0, which the GetHostWall callers then reject.
            Face leftFace = null;
            var leftFaces = HostObjectUtils.GetSideFaces(left, ShellLayerType.Exterior);
            foreach (var reference in leftFaces)
            {
                var obj = left.GetGeometryObjectFromReference(reference);
                if (obj is Face)
                {
                    leftFace = obj as Face;
                    break;
                }
            }
            Face rightFace = null;
            var rightFaces = HostObjectUtils.GetSideFaces(right, ShellLayerType.Exterior);
            foreach (var reference in rightFaces)
            {
                var obj = right.GetGeometryObjectFromReference(reference);
                if (obj is Face)
                {
                    rightFace = obj as Face;
                    break;
                }
            }
            if (null == leftFace || null == rightFace)
            {
                return 0;
            }
            // The overlap measure itself comes from the GetFaceVerticalOverlayLength extension.
            return leftFace.GetFaceVerticalOverlayLength(rightFace);
        }

        /// <summary>
        /// 获取墙面的立面
        /// </summary>
        /// <param name="elem">墙面</param>
        /// <param name="doc">文档信息</param>
        /// <returns>墙体立面列表</returns>
        public static List<Wall> GetHostWall(Element elem, Document doc)
        {
            // The element's model bounding box becomes the search outline. Candidates are walls
            // lying inside it (0.05 tolerance) or intersecting it (0.1 tolerance), in feet.
            var bbox = elem.get_BoundingBox(null);
            var collector1 = new FilteredElementCollector(doc);
            var collector2 = new FilteredElementCollector(doc);
            collector1.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Walls));
            collector2.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Walls));
            var outline = new Outline(bbox.Min, bbox.Max);
            var filter1 = new BoundingBoxIsInsideFilter(outline, 0.05);
            collector1.WherePasses(filter1);
            var filter2 = new BoundingBoxIntersectsFilter(outline, 0.1);
            collector2.WherePasses(filter2);
            // UnionWith merges the two collectors, so a wall matching both filters appears only
            // once.
            var eles1 = collector2.UnionWith(collector1).ToElements();
            var parentWalls = new List<Wall>();
            foreach (var ele in eles1)
            {
                // Skip the element itself and any candidate that is not a Wall, such as an
                // in-place wall. Every Wall must have a LocationCurve, or the cast below throws.
                if (ele.Id.IntegerValue == elem.Id.IntegerValue)
                {
                    continue;
                }
                var elemCurve = (elem.Location as LocationCurve).Curve;
                var wall = ele as Wall;
                if (wall == null)
                {
                    continue;
                }
                var wallCurve = (wall.Location as LocationCurve).Curve;
                // A candidate survives only if its location curve has the same runtime type as the
                // element's (Line with Line, Arc with Arc) and is parallel to it in plan.
                if (wallCurve.GetType() != elemCurve.GetType())
                {
                    continue;
                }
                if (!wallCurve.IsParallerCurveInXYPlane(elemCurve))
                {
                    continue;
                }
                parentWalls.Add(wall);
            }
            var destWalls = new List<Wall>();
            if (parentWalls.Count > 0)
            {
                foreach (var w in parentWalls)
                {
                    //获取距离判断
                    double distance = WallOperation.GetDistanceBetweenWall(elem, w);
                    // The walls must touch or overlap in plan: the centreline distance may not
                    // exceed the sum of half widths by more than 0.001 ft. Example in mm: a 20
                    // finish and a 200 wall with centrelines 110 apart give 110 - (10 + 100) = 0,
                    // which is kept. This path expects elem to be a Wall; otherwise the cast
                    // yields null and Width throws.
                    var thickness = (elem as Wall).Width / 2.0 + w.Width / 2.0;
                    if (distance - thickness > 0.001)
                    {
                        continue;
                    }
                    //重叠距离判断
                    var elemCurve = (elem.Location as LocationCurve).Curve;
                    var wallCurve = (w.Location as LocationCurve).Curve;
                    var overlayLenght = elemCurve.CalCurveOverlayLength(wallCurve);
                    // 304.8 mm make one foot, so this requires more than 100 mm of plan overlap,
                    // expressed in feet.
                    if (overlayLenght <= 100 / 304.8)
                    {
                        continue;
                    }
                    //墙体立面垂直方向长度判断
                    if (WallOperation.GetWallVerOverlayLenght(elem as Wall, w) <= 50 / 304.8)
                    {
                        continue;
                    }
                    destWalls.Add(w);
                }
            }
            return destWalls;
        }

        /// <summary>
        /// 获取两个墙体之间的距离
        /// </summary>
        /// <param name="left">一个墙体</param>
        /// <param name="right">另一个墙体</param>
        /// <returns>两个墙体之间的距离</returns>
        public static double GetDistanceBetweenWall(Element left, Element right)
        {
            if (null == left || null == right)
            {
                // double.MaxValue makes any later distance-minus-width check fail, so a null pair
                // is never treated as adjacent.
                return double.MaxValue;
            }
            // Both elements must have a LocationCurve. The distance comes from the
            // CalParallerCurveXYDistance extension and is only meaningful for the parallel curves
            // the callers have already filtered.
            var p1 = (left.Location as LocationCurve).Curve;
            var p2 = (right.Location as LocationCurve).Curve;
            return p1.CalParallerCurveXYDistance(p2);
        }

        /// <summary>
        /// 获取墙面的立面
        /// </summary>
        /// <param name="elem">墙面</param>
        /// <param name="listData">Revit元素列表</param>
        /// <returns>墙体立面列表</returns>
        public static List<Element> GetHostWall(Element elem, List<RevitData> listData)
        {
            // Candidates come from RevitController.GetParentRelation limited to these two GLD type
            // names, not from a geometric search of the document.
            string[] parentTypes = { "剪力墙", "砌体墙" };
            var parentElements = RevitController.GetParentRelation(elem, listData, parentTypes);
            var destWalls = new List<Element>();
            var elemRevitData = RevitController.GetRevitData(listData, elem);
            foreach (var parentElem in parentElements)
            {
                if (parentElem.Id.IntegerValue == elem.Id.IntegerValue)
                {
                    continue;
                }
                //避免重复
                int total = destWalls.Count(w => { return w.Id == parentElem.Id; });
                if (total > 0)
                {
                    continue;
                }
                // A non-Wall parent is accepted only when its GLD type, as seen through the
                // element's RevitData, is one of the two names and GetFamilyInstanceHostWall finds
                // a flush face pair. A non-Wall parent never reaches the curve checks.
                var comWall = parentElem as Wall;
                if (null == comWall)
                {
                    var parentType = elemRevitData.GetGLDType(parentElem);
                    if (parentTypes.Contains(parentType) && WallOperation.GetFamilyInstanceHostWall(elem, parentElem))
                    {
                        destWalls.Add(parentElem);
                    }
                    continue;
                }
                var parentRevitData = RevitController.GetRevitData(listData, parentElem);
                // Each curve is moved by its own RevitData.Transform before comparing, so both
                // curves are compared after their transforms are applied. GetDistanceBetweenWall
                // with listData applies the same transforms.
                var elemCurve = ((elem.Location as LocationCurve).Curve).CreateTransformed(elemRevitData.Transform);
                var wallCurve = ((comWall.Location as LocationCurve).Curve).CreateTransformed(parentRevitData.Transform);
                if (wallCurve.GetType() != elemCurve.GetType())
                {
                    continue;
                }
                if (!wallCurve.IsParallerCurveInXYPlane(elemCurve))
                {
                    continue;
                }
                //两个墙体之间的距离
                var wallDistance = WallOperation.GetDistanceBetweenWall(elem, comWall, listData);
                var width = (elem as Wall).Width / 2.0 + comWall.Width / 2.0;
                // Same adjacency test as the document-based overload: centreline distance no more
                // than the half-width sum plus 0.001 ft.
                if (wallDistance - width > 0.001)
                {
                    continue;
                }
                //墙之间的重叠长度
                var overlayLenght = elemCurve.CalCurveOverlayLength(wallCurve);
                if (overlayLenght <= 100 / 304.8)
                {
                    continue;
                }
                //水平完全重合，相应的优先级高
                string elemType = elemRevitData.GetGLDType(elem);
                // For an element of either of these two GLD finish types, plan overlap is enough
                // and the vertical face overlap test below is skipped.
                if (string.CompareOrdinal(elemType, "踢脚") == 0 || string.CompareOrdinal(elemType, "墙裙") == 0)
                {
                    destWalls.Add(comWall);
                    continue;
                }
                //墙体立面垂直方向长度判断
                if (GetWallVerOverlayLenght(elem as Wall, comWall) <= 50 / 304.8)
                {
                    continue;
                }
                destWalls.Add(comWall);
            }
            return destWalls;
        }

        /// <summary>
        /// 判断族实例与宿主墙体之间是否是平贴的
        /// </summary>
        /// <param name="elem">类型为族实例</param>
        /// <param name="parentElem">类型为墙体</param>
        /// <returns>族实例是否是平贴在墙体上</returns>
        public static bool GetFamilyInstanceHostWall(Element elem, Element parentElem)
        {
            try
            {
                // Each element must yield exactly one solid; otherwise the result is false. Any
                // exception thrown in the block also produces false.
                var solids1 = new List<Solid>();
                var meshs1 = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(elem, ref solids1, ref meshs1);
                if (solids1.Count != 1)
                {
                    return false;
                }
                var solids2 = new List<Solid>();
                var meshs2 = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(parentElem, ref solids2, ref meshs2);
                if (solids2.Count != 1)
                {
                    return false;
                }
                // Only planar faces are compared. Every pair whose normals are almost equal is
                // tried, and the first pair that qualifies returns true.
                var faces1 = solids1[0].Faces.Cast<Face>().ToList().Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                var faces2 = solids2[0].Faces.Cast<Face>().ToList().Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                foreach (var f1 in faces1)
                {
                    foreach (var f2 in faces2)
                    {
                        if (MultiVersionFunctions.GetPlanceFaceNormal(f2).IsAlmostEqualTo(MultiVersionFunctions.GetPlanceFaceNormal(f1)))
                        {
                            // Projects the origin of elem's face onto the parent's face. The
                            // projection's distance measures how far apart the two parallel faces
                            // are.
                            var intersectionResult = f2.Project(f1.Origin);
                            // True can only come when elem itself is a HostObject whose type is a
                            // WallType. For such an element, a type that is not a WallType ends
                            // the search with false.
                            if (null != intersectionResult && elem is HostObject)
                            {
                                if (!(elem.Document.GetElement(elem.GetTypeId()) is WallType wallType))
                                {
                                    return false;
                                }
                                // Accepts when the face gap is no larger than elem's type width,
                                // using MathUtil.IsAlmostEqual for the boundary. Example: a 0.066
                                // ft finish wall whose matching faces are 0.066 ft apart is
                                // accepted.
                                if (intersectionResult.Distance < wallType.Width || MathUtil.IsAlmostEqual(intersectionResult.Distance, wallType.Width))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取两个墙体之间的距离
        /// </summary>
        /// <param name="left">一个墙体</param>
        /// <param name="right">另一个墙体</param>
        /// <param name="listData">revit元素列表</param>
        /// <returns>两个墙体之间的距离</returns>
        public static double GetDistanceBetweenWall(Element left, Element right, List<RevitData> listData)
        {
            if (null == left || null == right)
            {
                return double.MaxValue;
            }
            RevitData revitData1 = RevitController.GetRevitData(listData, left);
            RevitData revitData2 = RevitController.GetRevitData(listData, right);
            // Same as the overload without listData, except each location curve is first moved by
            // its element's RevitData.Transform. Both elements must have a LocationCurve and an
            // entry in listData.
            var p1 = ((left.Location as LocationCurve).Curve).CreateTransformed(revitData1.Transform);
            var p2 = ((right.Location as LocationCurve).Curve).CreateTransformed(revitData2.Transform);
            return p1.CalParallerCurveXYDistance(p2);
        }

        /// <summary>
        /// 获取表面信息集合，默认墙内部表面,
        /// 包括有装饰层（墙体外部顶面），装饰层厚度为0表示没有装饰层
        /// 包括有保温层（墙体外部顶面），保温层厚度为0表示没有保温层
        /// 若在墙体中存在装饰层或保温层，也将墙体信息添加到表面附加信息结构体中
        /// </summary>
        /// <param name="elem">墙体</param>
        /// <param name="extend">墙体延伸信息</param>
        /// <param name="bInterior">默认墙内部表面</param>
        /// <returns>墙体表面信息集合</returns>
        public static List<SurfaceInfo> GetSurfaceInfo(Element elem, WallExtend extend, bool bInterior = false)
        {
            // Returns null for a null element or a type that is not a WallType, but an empty list
            // for a WallType without a compound structure, so callers must handle both.
            if (null == elem)
            {
                return null;
            }
            var surfaceInfos = new List<SurfaceInfo>();
            if (!(elem.Document.GetElement(elem.GetTypeId()) is WallType wallType))
            {
                return null;
            }
            var cs = wallType.GetCompoundStructure();
            if (null == cs)
            {
                return surfaceInfos;
            }
            var layers = cs.GetLayers();
            var decorateSurfaceInfo = new SurfaceInfo();
            decorateSurfaceInfo.Style = SurfaceType.Finish;
            var thermalSurfaceInfo = new SurfaceInfo();
            thermalSurfaceInfo.Style = SurfaceType.Insulation;
            // The interior side walks from the last layer down to just after the last core layer,
            // and the exterior side walks from layer 0 up to just before the first core layer.
            // Membrane layers add to the insulation record and all other layers to the finish
            // record. Each record takes its name from the first layer met with a valid material.
            if (bInterior)
            {
                int iEndIndex = cs.GetLastCoreLayerIndex();
                for (int i = layers.Count - 1; i > iEndIndex; i--)
                {
                    CompoundStructureLayer layer = layers[i];
                    var function = layer.Function;
                    if (function == MaterialFunctionAssignment.Membrane)
                    {
                        thermalSurfaceInfo.Thickness += layer.Width;
                        if (String.IsNullOrEmpty(thermalSurfaceInfo.Name))
                        {
                            ElementId layerMaterialId = layer.MaterialId;
                            if (layerMaterialId != ElementId.InvalidElementId)
                            {
                                var materialElem = elem.Document.GetElement(layerMaterialId);
                                if (null != materialElem)
                                {
                                    thermalSurfaceInfo.Name = materialElem.Name;
                                }
                            }
                        }
                    }
                    else
                    {
                        decorateSurfaceInfo.Thickness += layer.Width;
                        if (String.IsNullOrEmpty(decorateSurfaceInfo.Name))
                        {
                            ElementId layerMaterialId = layer.MaterialId;
                            if (layerMaterialId != ElementId.InvalidElementId)
                            {
                                var materialElem = elem.Document.GetElement(layerMaterialId);
                                if (null != materialElem)
                                {
                                    decorateSurfaceInfo.Name = materialElem.Name;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no core, the first core index is -1 and this loop does not run. The
                // interior branch uses the last core index in the same way as its lower bound.
                int iStIndex = cs.GetFirstCoreLayerIndex();
                for (int i = 0; i < iStIndex; i++)
                {
                    CompoundStructureLayer layer = layers[i];
                    var function = layer.Function;
                    if (function == MaterialFunctionAssignment.Membrane)
                    {
                        thermalSurfaceInfo.Thickness += layer.Width;
                        if (String.IsNullOrEmpty(thermalSurfaceInfo.Name))
                        {
                            ElementId layerMaterialId = layer.MaterialId;
                            if (layerMaterialId != ElementId.InvalidElementId)
                            {
                                var materialElem = elem.Document.GetElement(layerMaterialId);
                                if (null != materialElem)
                                {
                                    thermalSurfaceInfo.Name = materialElem.Name;
                                }
                            }
                        }
                    }
                    else
                    {
                        decorateSurfaceInfo.Thickness += layer.Width;
                        if (String.IsNullOrEmpty(decorateSurfaceInfo.Name))
                        {
                            ElementId layerMaterialId = layer.MaterialId;
                            if (layerMaterialId != ElementId.InvalidElementId)
                            {
                                var materialElem = elem.Document.GetElement(layerMaterialId);
                                if (null != materialElem)
                                {
                                    decorateSurfaceInfo.Name = materialElem.Name;
                                }
                            }
                        }
                    }
                }
            }
            // A record is added only when its Invalid() returns true. When neither record does,
            // the empty list is returned before any geometry work.
            if (!decorateSurfaceInfo.Invalid() && !thermalSurfaceInfo.Invalid())
            {
                return surfaceInfos;
            }
            Curve orig = GetWallCoreLocation(elem, extend);
            //偏移距离为封顶常规造型到核心层外部表面的距离
            //因为封顶几何的表面实际上是没有厚度的，但在造型中核心层外部表面实际上是有厚度，也就是说封顶尺寸在造型上比实际大
            //所以要保证在Ｇｘｍ模型中、Ｉｆｃ模型中标题层厚度和封顶核心层外部表面的距离为真实的距离
            double coreThickness = WallOperation.GetCoreLayersThickness(elem);
            // Half the core thickness, rounded to whole millimetres before halving. Example: a
            // core of 200.4 mm rounds to 200, giving 100 mm, converted back to feet as 100 / 304.8
            // ≈ 0.328. Convert.ToInt32 rounds to the nearest integer, with ties going to the even
            // value.
            double shift = System.Convert.ToInt32(coreThickness * 304.8) / 2.0 / 304.8;
            // Both records use the core trace offset by the same half core thickness. The side is
            // chosen by bInterior inside TransformSurfaceCurve, using the Wall's Orientation or,
            // for non-Wall elements, extend.Orientation.
            if (decorateSurfaceInfo.Invalid())
            {
                if (elem is Wall wall)
                {
                    decorateSurfaceInfo.Location = TransformSurfaceCurve(orig, wall.Orientation, shift, bInterior);
                }
                else
                {
                    decorateSurfaceInfo.Location = TransformSurfaceCurve(orig, extend.Orientation, shift, bInterior);
                }
                if (string.IsNullOrEmpty(decorateSurfaceInfo.Name))
                {
                    // A record without a resolved material name gets the fixed placeholder name
                    // before it is added.
                    decorateSurfaceInfo.Name = "空";
                }
                surfaceInfos.Add(decorateSurfaceInfo);
            }
            if (thermalSurfaceInfo.Invalid())
            {
                if (elem is Wall wall)
                {
                    thermalSurfaceInfo.Location = TransformSurfaceCurve(orig, wall.Orientation, shift, bInterior);
                }
                else
                {
                    thermalSurfaceInfo.Location = TransformSurfaceCurve(orig, extend.Orientation, shift, bInterior);
                }
                if (String.IsNullOrEmpty(thermalSurfaceInfo.Name))
                {
                    thermalSurfaceInfo.Name = "空";
                }
                surfaceInfos.Add(thermalSurfaceInfo);
            }
            return surfaceInfos;
        }

        /// <summary>
        /// 根据偏移方向和距离偏移线段
        /// </summary>
        /// <param name="curve">迹线线段</param>
        /// <param name="orientation">偏移方向</param>
        /// <param name="offset">偏移距离</param>
        /// <param name="bInterior">默认墙内部表面</param>
        /// <returns>偏移后的Curve</returns>
        public static Curve TransformSurfaceCurve(Curve curve, XYZ orientation, double offset, bool bInterior = true)
        {
            // Only Arc and Line inputs produce a curve. Null arguments and any other curve type
            // return null.
            if (null == curve || null == orientation)
            {
                return null;
            }
            // For an arc, each of three points (both ends and the middle tessellation point) is
            // moved along its own unit vector toward the centre. A positive offset therefore
            // shrinks the radius and a negative one grows it.
            if (curve is Arc arc)
            {
                var arcPoints = curve.Tessellate();
                var pt1 = curve.GetEndPoint(0);
                var pt2 = curve.GetEndPoint(1);
                var pt = arcPoints[arcPoints.Count / 2];
                var arcCenter = arc.Center;
                var direction1 = (arcCenter - pt1).Normalize();
                var direction2 = (arcCenter - pt2).Normalize();
                var direction = (arcCenter - pt).Normalize();
                // The offset is flipped when the inward radial direction at the start point
                // matches orientation on the interior side, or matches its negation on the
                // exterior side.
                if ((bInterior && direction1.IsAlmostEqualTo(orientation)) || (!bInterior && direction1.IsAlmostEqualTo(orientation.Negate())))
                {
                    offset = -offset;
                }
                pt1 = Transform.CreateTranslation(direction1 * offset).OfPoint(pt1);
                pt2 = Transform.CreateTranslation(direction2 * offset).OfPoint(pt2);
                pt = Transform.CreateTranslation(direction * offset).OfPoint(pt);
                // The new arc is built with pt2 as its first end and pt1 as its second, so its end
                // order is the reverse of the input's.
                return Arc.Create(pt2, pt1, pt);
            }
            else if (curve is Line)
            {
                // For a line on the interior side the translation goes against orientation, and on
                // the exterior side along it.
                if (bInterior)
                {
                    offset = -offset;
                }
                return curve.CreateTransformed(Transform.CreateTranslation(orientation * offset));
            }
            return null;
        }

        /// <summary>
        /// 根据偏移方向和距离偏移线段
        /// </summary>
        /// <param name="curve">迹线线段</param>
        /// <param name="orientation">偏移方向</param>
        /// <param name="offset">偏移距离</param>
        /// <returns>偏移后的Curve</returns>
        public static Curve TransformCurve(Curve curve, XYZ orientation, double offset)
        {
            if (null == curve || null == orientation)
            {
                return null;
            }
            if (curve is Arc arc)
            {
                var arcPoints = curve.Tessellate();
                var pt1 = curve.GetEndPoint(0);
                var pt2 = curve.GetEndPoint(1);
                var pt = arcPoints[arcPoints.Count / 2];
                var arcCenter = arc.Center;
                var direction1 = (arcCenter - pt1).Normalize();
                var direction2 = (arcCenter - pt2).Normalize();
                var direction = (arcCenter - pt).Normalize();
                // The radial vectors point from the arc toward its centre. The offset is negated
                // when orientation differs from the start point's inward radial by more than π/18
                // radians (10 degrees), so the arc then grows rather than shrinks.
                if (direction1.AngleTo(orientation) > 0.17453292519943295)
                {
                    offset = -offset;
                }
                pt1 = Transform.CreateTranslation(direction1 * offset).OfPoint(pt1);
                pt2 = Transform.CreateTranslation(direction2 * offset).OfPoint(pt2);
                pt = Transform.CreateTranslation(direction * offset).OfPoint(pt);
                // Unlike TransformSurfaceCurve, the end order of the input arc is kept.
                return Arc.Create(pt1, pt2, pt);
            }
            else if (curve is Line)
            {
                // A line is translated rigidly by orientation * offset, so offset may be negative
                // to move the other way.
                return curve.CreateTransformed(Transform.CreateTranslation(orientation * offset));
            }
            return null;
        }

        /// <summary>
        /// 是否为异形截面造型
        /// </summary>
        /// <param name="element">墙体元素</param>
        /// <param name="extends">作为输出参数,异形截面造型集合</param>
        /// <returns>是否为异形截面造型</returns>
        public static bool IsAbnormitySectionWall(Element element, ref IList<WallExtend> extends)
        {
            // Returns true when the solid cannot be read into WallExtend records, and false after
            // adding records to extends. Exceptions, including one from a null extends, also give
            // true.
            try
            {
                var solids = new List<Solid>();
                var meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs);
                if (solids.Count != 1)
                {
                    return true;
                }
                var faces = solids.ElementAt(0).Faces.Cast<Face>().ToList();
                if (faces.Count(face => face is PlanarFace) < 2)
                {
                    return true;
                }
                var planarFaces = faces.Where(face => face is PlanarFace).Cast<PlanarFace>().ToList();
                // Keeps planar faces whose normals are perpendicular to Z, which are the vertical
                // faces. At least two are needed.
                planarFaces = planarFaces.Where(face => GeometryUtil.IsPerpendicular(face.GetPlanceFaceNormal(), XYZ.BasisZ)).ToList();
                if (planarFaces.Count() < 2)
                {
                    return true;
                }
                // The vertical faces whose area matches the smallest one within 1e-6 are taken as
                // the two end (section) faces. Anything other than exactly two aborts.
                var panelFacesWith2Edges = planarFaces.Where(face => (face as Face).Area.IsAlmostEqual(planarFaces.Min(planarFace => (planarFace as Face).Area), 1e-06)).ToList();
                if (panelFacesWith2Edges.Count() != 2)
                {
                    return true;
                }
                // Top and bottom faces come from the GetMaxTopFace and GetMinBottomFace
                // extensions. The two end faces supply the edge centres that GetActualCurves joins
                // into a trace.
                Face top = faces.GetMaxTopFace();
                Face bottom = faces.GetMinBottomFace();
                if (null == top || null == bottom)
                {
                    return true;
                }
                var topActualCurves = GetActualCurves(top, panelFacesWith2Edges[0], panelFacesWith2Edges[1], true);
                var bottomActualCurves = GetActualCurves(bottom, panelFacesWith2Edges[0], panelFacesWith2Edges[1]);
                if (bottomActualCurves.Count == 0)
                {
                    return true;
                }
                // A tilted wall produces a single Tilt record. Its trace is the bottom curve, its
                // corner points are the ends of the top and bottom curves, and its thickness and
                // angle come from the top and bottom curve centres.
                if (IsTiltWall(faces, topActualCurves, bottomActualCurves, panelFacesWith2Edges[0]))
                {
                    WallExtend extend = new WallExtend();
                    extend.SectionType = EWallExtendType.Tilt;
                    extend.Wall = element;
                    extend.ActualCurve = bottomActualCurves[0];
                    XYZ xyzTop = topActualCurves[0].GetCurveCenter();
                    XYZ xyzBottom = bottomActualCurves[0].GetCurveCenter();
                    extend.PtStBottom = bottomActualCurves[0].GetEndPoint(0);
                    extend.PtStTop = topActualCurves[0].GetEndPoint(0);
                    extend.PtEndBottom = bottomActualCurves[0].GetEndPoint(1);
                    extend.PtEndTop = topActualCurves[0].GetEndPoint(1);
                    extend.Thickness = WallOperation.GetTiltWallThickness(xyzTop, xyzBottom, panelFacesWith2Edges[0]);
                    extend.Orientation = WallOperation.GetOrientation(extend.ActualCurve);
                    extend.Tilt = WallOperation.GetTiltWallTilt(xyzTop, xyzBottom, extend.ActualCurve);
                    extends.Add(extend);
                    return false;
                }
                // GetActualCurves returns at most one curve, so this loop adds at most one
                // Abnormity record. The record carries the first end face's normal, origin and
                // triangulation as its section.
                foreach (Curve bottomCurve in bottomActualCurves)
                {
                    WallExtend extend = new WallExtend();
                    extend.SectionType = EWallExtendType.Abnormity;
                    extend.Wall = element;
                    var sideFace1 = panelFacesWith2Edges[0];
                    extend.SeFace = new SectionFace();
                    extend.SeFace.Normal = MultiVersionFunctions.GetPlanceFaceNormal(sideFace1);
                    extend.SeFace.Origin = sideFace1.Origin;
                    extend.SeFace.Triangulate = sideFace1.Triangulate();
                    extend.ActualCurve = bottomCurve;
                    // The corner points come from the remaining vertical faces, excluding the two
                    // end faces.
                    WallOperation.GetDecorateFaceInfo(planarFaces.Except(panelFacesWith2Edges).ToList(), ref extend);
                    extends.Add(extend);
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 获取曲线的法向
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <returns>曲线的法向</returns>
        public static XYZ GetOrientation(Curve curve)
        {
            XYZ orientation = null;
            XYZ pt1 = curve.GetEndPoint(0);
            XYZ pt2 = curve.GetEndPoint(1);
            if (curve is Arc arc)
            {
                // For an arc, the result is the unit vector from the centre to the start point,
                // which points radially outward.
                orientation = pt1 - arc.Center;
            }
            else if (curve is Line)
            {
                // For a line, the unit direction is rotated by π/2 using the
                // CreateRotationClockwise extension. Any other curve type leaves orientation null,
                // so the final Normalize call throws.
                orientation = (pt2 - pt1).Normalize().CreateRotationClockwise(Math.PI / 2.0);
            }
            return orientation.Normalize();
        }

        /// <summary>
        /// 获取倾斜墙的厚度
        /// </summary>
        /// <param name="xyzTopCenter">顶部曲线的中心点</param>
        /// <param name="xyzBottomCenter">底部曲线的中心点</param>
        /// <param name="face">参考墙体截面</param>
        /// <returns>倾斜墙的厚度</returns>
        public static double GetTiltWallThickness(XYZ xyzTopCenter, XYZ xyzBottomCenter, PlanarFace face)
        {
            // ratio is the vertical rise over the slant distance between the top and bottom
            // centres, which is the cosine of the lean from vertical. Multiplying it by the end
            // face's horizontal bottom edge gives the perpendicular thickness. Example: a rise of
            // 4 and a slant of 5 give 0.8, so a 250 mm bottom edge yields 200 mm.
            double w = Math.Abs(xyzTopCenter.Z - xyzBottomCenter.Z);
            double l = xyzTopCenter.DistanceTo(xyzBottomCenter);
            double ratio = w / l;
            return face.GetBottomCurve().Length * ratio;
        }

        /// <summary>
        /// 获取墙体顶部相对于墙体底部的倾角
        /// </summary>
        /// <param name="xyzTopCenter">顶部曲线的中心点</param>
        /// <param name="xyzBottomCenter">底部曲线的中心点</param>
        /// <param name="curve">倾斜墙体沿着法线方向的投影</param>
        /// <returns>墙体顶部相对于墙体底部的倾角</returns>
        public static double GetTiltWallTilt(XYZ xyzTopCenter, XYZ xyzBottomCenter, Curve curve)
        {
            double tiltRadian = 0;
            double length = xyzTopCenter.DistanceTo(xyzBottomCenter);
            // The magnitude is the lean from vertical. Example: a rise of 4 over a slant of 5
            // gives acos(0.8) ≈ 0.6435 rad.
            tiltRadian = Math.Acos(Math.Abs(xyzTopCenter.Z - xyzBottomCenter.Z) / length);
            XYZ pt1 = curve.GetEndPoint(0);
            XYZ direction = (curve.GetEndPoint(1) - pt1).Normalize().CreateRotationClockwise(Math.PI / 2.0);
            var direction1 = (new XYZ(xyzTopCenter.X, xyzTopCenter.Y, 0) - new XYZ(xyzBottomCenter.X, xyzBottomCenter.Y, 0)).Normalize();
            // The sign is negative when the top centre's plan offset from the bottom centre lies
            // within 90 degrees of the trace direction rotated by the CreateRotationClockwise
            // extension. Otherwise it is positive.
            if (direction1.AngleTo(direction) < Math.PI / 2)
            {
                tiltRadian = -tiltRadian;
            }
            return tiltRadian;
        }

        /// <summary>
        /// 判断墙体是不是倾斜墙
        /// </summary>
        /// <param name="faces">墙体外壳集合</param>
        /// <param name="topActualCurves">与侧边面的顶部边平行的曲线</param>
        /// <param name="bottomActualCurves">与侧边面的底部边平行的曲线</param>
        /// <param name="face">参考墙体截面</param>
        /// <returns>墙体是不是倾斜墙</returns>
        public static bool IsTiltWall(List<Face> faces, List<Curve> topActualCurves, List<Curve> bottomActualCurves, PlanarFace face)
        {
            // A tilted wall here is a six-faced solid with one top curve and one bottom curve of
            // the same type.
            if (faces.Count != 6)
            {
                return false;
            }
            if (topActualCurves.Count != 1 || bottomActualCurves.Count != 1)
            {
                return false;
            }
            Curve topCurve = topActualCurves[0];
            Curve bottomCurve = bottomActualCurves[0];
            if (topCurve.GetType() != bottomCurve.GetType())
            {
                return false;
            }
            // If the top start point lies directly above the bottom start point, the wall is
            // upright rather than tilted.
            if (new XYZ(topCurve.GetEndPoint(0).X, topCurve.GetEndPoint(0).Y, bottomCurve.GetEndPoint(0).Z).IsAlmostEqualTo(bottomCurve.GetEndPoint(0)))
            {
                return false;
            }
            // The end face's top and bottom edges must have equal length (within 1e-6), meaning a
            // constant cross-section width.
            if (!face.GetTopCurve().Length.IsAlmostEqual(face.GetBottomCurve().Length, 1e-06))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 得到装饰层的起始点和结束点
        /// </summary>
        /// <param name="decorateFaces">墙体装饰层表面集合</param>
        /// <param name="extend">墙体异形造型信息</param>
        public static void GetDecorateFaceInfo(List<PlanarFace> decorateFaces, ref WallExtend extend)
        {
            // Does nothing unless the first face has a single edge loop with exactly two lines
            // within 3 degrees (0.0523... rad) of vertical. On any of these failures extend keeps
            // its previous corner points.
            if (decorateFaces.Count == 0)
            {
                return;
            }
            IList<CurveLoop> loops = decorateFaces[0].GetEdgesAsCurveLoops();
            if (loops.Count() != 1)
            {
                return;
            }
            List<Line> lines = loops[0].ToList().Where(curve => curve is Line).Cast<Line>().ToList();
            List<Line> verLines = lines.Where(line => line.Direction.IsParallel(XYZ.BasisZ, 0.05235987755982988)).ToList();
            if (verLines.Count != 2)
            {
                return;
            }
            var verLine0 = verLines[0];
            var verLine1 = verLines[1];
            // For each vertical line, the lower endpoint becomes the bottom point and the higher
            // one the top. The first line found in the loop gives the start points and the second
            // gives the end points, so start and end follow the loop's edge order.
            extend.PtStBottom = verLine0.GetEndPoint(0).Z > verLine0.GetEndPoint(1).Z ? verLine0.GetEndPoint(1) : verLine0.GetEndPoint(0);
            extend.PtStTop = verLine0.GetEndPoint(0).Z > verLine0.GetEndPoint(1).Z ? verLine0.GetEndPoint(0) : verLine0.GetEndPoint(1);
            extend.PtEndBottom = verLine1.GetEndPoint(0).Z > verLine1.GetEndPoint(1).Z ? verLine1.GetEndPoint(1) : verLine1.GetEndPoint(0);
            extend.PtEndTop = verLine1.GetEndPoint(0).Z > verLine1.GetEndPoint(1).Z ? verLine1.GetEndPoint(0) : verLine1.GetEndPoint(1);
        }

        /// <summary>
        /// 根据墙体异形造型的外壳和侧边面获取墙体异形造型的实际迹线
        /// </summary>
        /// <param name="face">墙体异形造型的外壳面</param>
        /// <param name="sideFace1">墙体异形造型的外壳侧面</param>
        /// <param name="sideFace2">墙体异形造型的与墙体外壳侧面平行的其他平行面</param>
        /// <param name="isTop">是否是墙体外壳顶部截面</param>
        /// <returns>墙体异形造型的实际迹线</returns>
        public static List<Curve> GetActualCurves(Face face, PlanarFace sideFace1, PlanarFace sideFace2, bool isTop = false)
        {
            // Returns an empty list unless the face has exactly one loop of four edges and both
            // end faces supply an edge centre.
            List<Curve> curves = new List<Curve>();
            IList<CurveLoop> loops = face.GetEdgesAsCurveLoops();
            if (loops.Count() != 1)
            {
                return curves;
            }
            List<XYZ> pts = new List<XYZ>();
            List<Curve> cus = new List<Curve>();
            foreach (Curve curve in loops[0])
            {
                cus.Add(curve);
                // Only arcs lying in a horizontal plane (normal within 3 degrees of Z) are
                // counted, by the point GetCurveCenter returns for each.
                if (curve is Arc && (curve as Arc).Normal.IsParallel(XYZ.BasisZ, 0.05235987755982988))
                {
                    pts.Add(curve.GetCurveCenter());
                }
            }
            if (cus.Count() != 4)
            {
                return curves;
            }
            XYZ pt1 = null;
            XYZ pt2 = null;
            // The trace joins the centres of the end faces' top edges for the top face, and of
            // their bottom edges otherwise.
            if (isTop)
            {
                pt1 = sideFace1.GetTopEdgeCenter();
                pt2 = sideFace2.GetTopEdgeCenter();
            }
            else
            {
                pt1 = sideFace1.GetBottomEdgeCenter();
                pt2 = sideFace2.GetBottomEdgeCenter();
            }
            if (null == pt1 || null == pt2)
            {
                return curves;
            }
            // Exactly two horizontal arcs, as on a curved wall's top or bottom, give an arc
            // through the two edge centres and the midpoint of the arcs' centre points. Otherwise,
            // end faces with opposite normals, as on a straight wall, give a line between the edge
            // centres. Any other case returns an empty list.
            if (pts.Count() == 2)
            {
                Arc arc = Arc.Create(pt1, pt2, (pts[0] + pts[1]) / 2);
                curves.Add(arc);
            }
            else if (sideFace1.GetPlanceFaceNormal().IsParallel(sideFace2.GetPlanceFaceNormal(), 0.05235987755982988) && !sideFace1.GetPlanceFaceNormal().IsAlmostEqualTo(sideFace2.GetPlanceFaceNormal()))
            {
                //此种情况下生成的就是线段
                var line = Line.CreateBound(pt1, pt2);
                curves.Add(line);
            }
            else
            {
                curves.Clear();
                return curves;
            }
            return curves;
        }
    }
}
