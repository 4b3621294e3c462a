/*
 * Static helpers that keep the RevitData lookup tables in step and read the geometry and material
 * of Revit elements. The tables chain category to families, family to tags, and tag to elements,
 * and NORMERIXTypeTable and ElementTransData are also keyed by tag. AddNewTag registers elements
 * under a tag and builds any missing family and category links. RemoveOldTag strips elements from
 * a tag and deletes entries upward as they empty. Thickness, face and material helpers feed
 * ReAssignNormerixType, which can turn a wall-face or ground-face type into a wall or slab type.
 * It does this by comparing a reference value from RevitModel.Current() with the element's width
 * or thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using NORMERIXRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCCore.ElementTransformation
{
    // Element修改相关工具
    public class ElementTransUtility
    {
        #region 公共方法
        /// <summary>
        /// Type names compared against normerixType: WallFaceName and GroundFaceName choose the two
        /// branches of ReAssignNormerixType, and the three defaults are the types those branches
        /// can assign.
        /// </summary>
        public const string WallFaceName = "墙面";
        public const string DefaultWallType = "剪力墙";
        public const string DefaultBrickWallType = "砌体墙";
        public const string GroundFaceName = "楼地面";
        public const string DefaultGroundNormerixType = "有梁板";
        // 批量新增元素修改
        public static void AddNewTag(RevitData curData, List<Element> changedElements, FamilyTag newTag, ElementTransInfo newInfo)
        {
            // Elements are processed one at a time, so only the first element of a new tag takes
            // the else branch. For example, with three elements and an unknown tag, the first
            // creates the tag's entries and the other two are just appended to its element set.
            foreach (Element element in changedElements)
            {
                // Once the tag exists, only its element set grows, and the family and category
                // tables are not touched for this element.
                if (curData.SymbolTable.ContainsKey(newTag))
                {
                    curData.SymbolTable[newTag].Add(element);
                }
                else
                {
                    FamilyTag tmpFamilyTag = RevitModel.Family(element);
                    // An existing family only gains the tag, and its category link is left as is
                    // because that link is created together with each new family entry below.
                    if (curData.FamilyTable.ContainsKey(tmpFamilyTag))
                    {
                        curData.FamilyTable[tmpFamilyTag].Add(newTag);
                    }
                    else
                    {
                        // The sets use FamilyTagComparer, so tags are matched by that comparer and
                        // not by reference.
                        HashSet<FamilyTag> tmpCategories = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        tmpCategories.Add(newTag);
                        curData.FamilyTable[tmpFamilyTag] = tmpCategories;
                        // 添加Category对Family的映射
                        FamilyTag tmpCategoryTag = RevitModel.Category(element);
                        if (curData.CategoryTable.ContainsKey(tmpCategoryTag))
                        {
                            curData.CategoryTable[tmpCategoryTag].Add(tmpFamilyTag);
                        }
                        else
                        {
                            HashSet<FamilyTag> tmpFamilies = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                            tmpFamilies.Add(tmpFamilyTag);
                            curData.CategoryTable[tmpCategoryTag] = tmpFamilies;
                        }
                    }
                    // ElementComparer decides which elements count as the same inside the tag's
                    // set.
                    HashSet<Element> tmpElements = new HashSet<Element>(ElementComparer.Comparer);
                    tmpElements.Add(element);
                    curData.SymbolTable[newTag] = tmpElements;
                    // The type and transformation info are written only when the tag is first
                    // created, so later calls with the same tag leave them unchanged.
                    curData.NORMERIXTypeTable[newTag] = newInfo.NormerixType;
                    curData.ElementTransData[newTag] = newInfo;
                }
            }
        }

        // 批量删除元素修改
        public static void RemoveOldTag(RevitData curData, HashSet<Element> changedElements)
        {
            // Only the first tag whose element set contains changedElements.First() is processed,
            // and all changed elements are removed from that tag alone. changedElements must be
            // non-empty, because First() throws on an empty set. Elements of the changed set that
            // sit under other tags stay where they are.
            for(int i = 0; i < curData.SymbolTable.Count; i++)
            {
                var valueElementPair = curData.SymbolTable.ElementAt(i);
                // For example, if tag T holds {A,B,C} and the changed set is {A,B}, T keeps {C}
                // and nothing else is removed. With {A,B,C}, T empties and the cascade below runs.
                if (valueElementPair.Value.Contains(changedElements.First()))
                {
                    valueElementPair.Value.ExceptWith(changedElements);
                    // 如果去除得到的元素没有，则将映射表中的这项remove掉，同时i自减
                    if(valueElementPair.Value.Count < 1)
                    {
                        // The tag is dropped from the first family that holds it. If that family
                        // becomes empty, it is also dropped from the first category holding it,
                        // and that category is deleted when it too empties. Every Remove is
                        // followed by a break, so no loop goes on through a dictionary whose
                        // contents have changed.
                        for (int j = 0; j < curData.FamilyTable.Count; j++)
                        {
                            var valueFamilyPair = curData.FamilyTable.ElementAt(j);
                            if (valueFamilyPair.Value.Contains(valueElementPair.Key))
                            {
                                valueFamilyPair.Value.Remove(valueElementPair.Key);
                                if (valueFamilyPair.Value.Count < 1)
                                {
                                    for (int k = 0; k < curData.CategoryTable.Count; k++)
                                    {
                                        var valueCategoryPair = curData.CategoryTable.ElementAt(k);
                                        if (valueCategoryPair.Value.Contains(valueFamilyPair.Key))
                                        {
                                            valueCategoryPair.Value.Remove(valueFamilyPair.Key);
                                            if (valueCategoryPair.Value.Count < 1)
                                            {
                                                curData.CategoryTable.Remove(valueCategoryPair.Key);
                                                break;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    // The family is deleted only after its category link is gone,
                                    // and only when it has no tags left.
                                    curData.FamilyTable.Remove(valueFamilyPair.Key);
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        // An emptied tag is removed from all three tag-keyed tables, and the
                        // ContainsKey checks allow for tags missing from the last two.
                        curData.SymbolTable.Remove(valueElementPair.Key);
                        if (curData.NORMERIXTypeTable.ContainsKey(valueElementPair.Key))
                        {
                            curData.NORMERIXTypeTable.Remove(valueElementPair.Key);
                        }

                        if(curData.ElementTransData.ContainsKey(valueElementPair.Key))
                        {
                            curData.ElementTransData.Remove(valueElementPair.Key);
                        }
                        i--;
                    }
                    break;
                }
            }
        }

        // 获取元素的familytag
        public static FamilyTag GetFamilyTag(RevitData curData, Element element)
        {
            FamilyTag tag = null;
            // Linear scan in dictionary enumeration order; the first tag whose set contains the
            // element wins, and null is returned when no tag holds it.
            for (int i = 0; i < curData.SymbolTable.Count; i++)
            {
                var pair = curData.SymbolTable.ElementAt(i);
                if (pair.Value.Contains(element))
                {
                    return pair.Key;
                }
            }
            return tag;
        }

        // 提取构件厚度信息
        public static double GetThickness(Element elem, bool bFaceSlab = false)
        {
            // Returns the thickness in whole millimetres: internal feet times 304.8, passed
            // through Convert.ToInt32, which rounds half to even. For example, 0.5 ft gives 152.4
            // and returns 152.
            double thickness = 0;
            try
            {
                // 先看有没有参数
                Parameter curPara = elem.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                // The floor thickness parameter is tried first and the roof thickness parameter is
                // the fallback; only when both are missing is geometry used.
                if (curPara == null)
                {
                    curPara = elem.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
                }
                if (curPara != null)
                {
                    // For a face slab, the layers outside the core on both sides are subtracted.
                    // For example, a 230 mm slab with a 20 mm exterior finish and 10 mm interior
                    // plaster gives 200.
                    if (bFaceSlab)
                    {
                        thickness = curPara.AsDouble() - ElementTransUtility.GetExteriorLayersThickness(elem) - ElementTransUtility.GetInteriorLayersThickness(elem);
                    }
                    else
                        thickness = curPara.AsDouble();
                }
                else
                {
                    // 通过拾取z坐标来间接获取构件厚度
                    double zTop = ElementTransUtility.GetTopFaces(elem).First().Triangulate().Vertices.First().Z;
                    double zBottom = ElementTransUtility.GetBottomFaces(elem).First().Triangulate().Vertices.First().Z;
                    // Each face contributes the Z of the first vertex of its triangulation, which
                    // matches the face height only for horizontal faces. First() throws on an
                    // empty face list, which sends control to the catch.
                    thickness = zTop - zBottom;
                }
                return Convert.ToInt32(thickness * 304.8);
            }
            catch (System.Exception)
            {
                // On any exception, thickness is returned as it stands, without the millimetre
                // conversion; it is 0 when the failure came before it was set.
                return thickness;
            }
        }

        // 提取构件外部面层厚度信息
        public static double GetExteriorLayersThickness(Element elem)
        {
            // Sums the widths, in internal units, of the layers before the first core layer. It
            // returns 0 when the element has no type, the type is not HostObjAttributes, or there
            // is no compound structure. For the layers [20 mm finish, 200 mm core, 10 mm plaster],
            // the first core index is 1 and the result is 20 mm.
            ElementType elemType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (null == elemType)
            {
                return 0;
            }

            if (!(elemType is HostObjAttributes))
            {
                return 0;
            }
            CompoundStructure cs = (elemType as HostObjAttributes).GetCompoundStructure();
            if (null == cs)
            {
                return 0;
            }

            double width = 0;

            var index = cs.GetFirstCoreLayerIndex();
            var layers = cs.GetLayers();
            // When the first layer is already core (index 0), the loop does not run and the width
            // stays 0.
            for (int i = 0; i < index; ++i)
            {
                var layer = layers[i];
                width += layer.Width;
            }
            return width;
        }

        // 提取构件混凝土部分内部厚度信息
        public static double GetInteriorLayersThickness(Element elem)
        {
            // Mirrors GetExteriorLayersThickness but sums the layers after the last core layer.
            // For [20 mm finish, 200 mm core, 10 mm plaster], the last core index is 1, so only
            // the 10 mm layer counts.
            ElementType elemType = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (null == elemType)
            {
                return 0;
            }

            if (!(elemType is HostObjAttributes))
            {
                return 0;
            }
            CompoundStructure cs = (elemType as HostObjAttributes).GetCompoundStructure();
            if (null == cs)
            {
                return 0;
            }

            double width = 0;

            var index = cs.GetLastCoreLayerIndex();
            var layers = cs.GetLayers();
            // When the core is the last layer, the loop range is empty and the result is 0.
            for (int i = index + 1; i < layers.Count; ++i)
            {
                var layer = layers[i];
                width += layer.Width;
            }
            return width;
        }

        // 获取构件的最高面
        public static List<Face> GetTopFaces(Element elem,bool bColumnCap=false)
        {
            // Any exception returns the faces collected so far, so callers receive an empty or
            // partial list and never an exception.
            List<Face> faces = new List<Face>();
            try
            {
                // Floors, roofs and ceilings use the top faces Revit reports for the host,
                // resolved from references to Face objects; references that resolve to something
                // else are skipped.
                if(elem is Floor ||  elem is RoofBase || elem is Ceiling)
                {
                    var faceRfs = HostObjectUtils.GetTopFaces(elem as HostObject);
                    foreach (var fr in faceRfs)
                    {
                        GeometryObject geoObject = elem.GetGeometryObjectFromReference(fr);
                        if(geoObject is Face)
                        {
                            faces.Add(geoObject as Face);
                        }
                    }
                    return faces;
                }
                else
                {
                    // Non-planar faces are dropped here. Only faces whose normal Z is within 1e-6
                    // of 1, which face straight up, remain.
                    var planarFaces = GetElementFaces(elem).OfType<PlanarFace>().ToList();

                    // 无论什么类型面，只提取法向为（0,0,1）的面
                    planarFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1.0, 1e-6)).ToList();
                    // For a column cap, every upward face is returned, whatever its height.
                    if (bColumnCap)
                    {
                        faces.AddRange(planarFaces);
                        return faces;
                    }
                    else
                    {

                        // 墙柱梁构件，提取z坐标相同的面
                        double topZ = 0;
                        // The first face sets the reference height, and each face is compared with
                        // it. The Origin of a planar face lies in its plane, so for a horizontal
                        // face its Z is the face height.
                        int loopIdx = 0;
                        foreach (var curFace in planarFaces)
                        {
                            if (loopIdx < 1)
                            {
                                topZ = curFace.Origin.Z;
                            }
                            // The faces are returned only if all of them share one height within
                            // 0.0001; otherwise the list is empty. For example, faces at Z 10.0
                            // and 10.00005 are both returned, while faces at 10.0 and 10.5 give an
                            // empty list.
                            if (System.Math.Abs(curFace.Origin.Z - topZ) > 0.0001)
                            {
                                return faces;
                            }
                            loopIdx += 1;
                        }
                        faces.AddRange(planarFaces);
                        return faces;
                    }
                }
            }
            catch (System.Exception)
            {
                return faces;
            }
        }

        public static List<Face> GetBottomFaces(Element elem, bool bColumnCap = false)
        {
            // Same procedure as GetTopFaces, but for downward normals (Z near -1) and with an
            // extra check for curved geometry.
            List<Face> faces = new List<Face>();
            try
            {
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    var faceRfs = HostObjectUtils.GetBottomFaces(elem as HostObject);
                    foreach (var fr in faceRfs)
                    {
                        GeometryObject geoObject = elem.GetGeometryObjectFromReference(fr);
                        if (geoObject is Face)
                        {
                            faces.Add(geoObject as Face);
                        }
                    }
                    return faces;
                }
                else
                {
                    List<Face> eleFaces = GetElementFaces(elem);

                    // 墙柱梁，需考虑曲面
                    foreach (var face in eleFaces)
                    {
                        // Unlike GetTopFaces, any non-planar face on the element yields an empty
                        // list unless bColumnCap is set. A round column with a cylindrical side
                        // therefore returns no bottom faces by default.
                        if (!(face is PlanarFace) && !bColumnCap)
                        {
                            return faces;
                        }
                    }

                    var planarFaces = eleFaces.OfType<PlanarFace>().ToList();

                    // 无论什么类型面，只提取法向为（0,0,-1）的面
                    planarFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, -1.0, 1e-6)).ToList();
                    // For a column cap, every downward face is returned regardless of height.
                    if (bColumnCap)
                    {
                        faces.AddRange(planarFaces);
                        return faces;
                    }
                    else
                    {

                        // 墙柱梁构件，提取z坐标相同的面
                        double bottomZ = 0;
                        int loopIdx = 0;
                        foreach (var curFace in planarFaces)
                        {
                            if (loopIdx < 1)
                            {
                                bottomZ = curFace.Origin.Z;
                            }
                            // If any two bottom faces differ in height by more than 0.0001, the
                            // result is empty.
                            if (System.Math.Abs(curFace.Origin.Z - bottomZ) > 0.0001)
                            {
                                return faces;
                            }
                            loopIdx += 1;
                        }
                        faces.AddRange(planarFaces);
                        return faces;
                    }
                }
            }
            catch (System.Exception)
            {
                return faces;
            }
        }

        // 获取构件所有实体的面
        public static List<Face> GetElementFaces(Element elem)
        {
            // Only the faces of solids are returned; the meshes gathered alongside them are
            // ignored.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshs, false);
            return solids.SelectMany(solid => solid.Faces.Cast<Face>()).ToList();
        }

        // 提取构件对应材料名称，如 钢筋混凝土 等
        public static string GetMaterial(Element element)
        {
            // Tries material sources in order and stops at the first that yields a Material. The
            // order is the core layer of the type's compound structure, the element's own material
            // ids, a family symbol parameter, and for ramps the type's ramp material. It returns
            // "" when none is found.
            Document doc = element.Document;
            HostObjAttributes wallType = doc.GetElement(element.GetTypeId()) as HostObjAttributes;
            FamilyInstance instance = doc.GetElement(element.GetTypeId()) as FamilyInstance;

            Material material = null;
            // For a compound type, the material of the first core layer is used. For the layers
            // [finish, concrete core], that is the concrete material.
            if (wallType != null)
            {
                CompoundStructure cs = wallType.GetCompoundStructure();
                if (null != cs)
                {
                    var index = cs.GetFirstCoreLayerIndex();
                    var materialId = cs.GetMaterialId(index);

                    material = doc.GetElement(materialId) as Material;
                }
            }
            if (material == null && instance != null)
            {
                material = doc.GetElement(instance.StructuralMaterialId) as Material;
            }
            // GetMaterialIds(false) excludes paint materials, and the loop takes only the first id
            // because it breaks straight away.
            if (material == null && element.GetMaterialIds(false) != null)
            {
                foreach (ElementId materialId in element.GetMaterialIds(false))
                {
                    material = doc.GetElement(materialId) as Material;
                    break;
                }
            }
            // The symbol parameter is looked up by its literal name, so it is found only when a
            // parameter with exactly that name exists on the symbol.
            if (material == null)
            {
                FamilyInstance curFamilyInstance = element as FamilyInstance;
                if (curFamilyInstance != null)
                {
                    FamilySymbol curSymbol = curFamilyInstance.Symbol;
                    if (curSymbol != null)
                    {
                        Parameter materialPara = MultiVersionFunctions.GetElementParameter(curSymbol, "材质");
                        if (materialPara != null)
                        {
                            material = doc.GetElement(materialPara.AsElementId()) as Material;
                        }
                    }
                }
            }
            // The ramp fallback runs only for elements in the OST_Ramps category and reads the
            // material from the type, not the instance.
            if (material == null && element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Ramps)
            {
                var sysType = doc.GetElement(element.GetTypeId()) as ElementType;
                if (sysType != null)
                {
                    var materialPara = sysType.get_Parameter(BuiltInParameter.RAMP_ATTR_MATERIAL);
                    if (materialPara != null)
                    {
                        material = doc.GetElement(materialPara.AsElementId()) as Material;
                    }
                }
            }
            // An empty string, not null, means no material was found, and the keyword checks treat
            // it as no match.
            return material == null ? "" : material.Name;
        }

        #endregion

        #region 私有方法

        // 判断构件是否需要临时修改类型
        private static bool IsFaceSpecialOperate(Element element, string normerixType, double refValue)
        {
            // refValue is in millimetres. For a wall face, it is compared with the wall type width
            // converted to millimetres. For example, a reference of 100 against a 200 mm wall
            // returns true.
            bool bSpecialOperate = false;
            if (normerixType.CompareTo(ElementTransUtility.WallFaceName) == 0)
            {
                Wall curWall = element as Wall;
                if (curWall != null)
                {
                    WallType curWallType = curWall.WallType;
                    if (curWallType != null)
                    {
                        Parameter curPara = curWallType.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                        if(curPara != null)
                        {
                            // Only Wall elements whose type has a width parameter can return true
                            // here; every other element falls through to false.
                            if(refValue < UnitConverter.CovertFromAPI(curPara.AsDouble(), "Millimeters"))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if(normerixType.CompareTo(ElementTransUtility.GroundFaceName) == 0)
            {
                // For a ground face, the comparison uses GetThickness, which already returns
                // millimetres, so a 50 mm reference against a 120 mm slab returns true.
                if (refValue < ElementTransUtility.GetThickness(element))
                {
                    return true;
                }
            }
            return bSpecialOperate;
        }

        // 判断一个字符串是否包含特定关键字集合中的字符串
        private static bool IsContainKeyword(string name, HashSet<string> keyWords)
        {
            // Matching is by substring with case-sensitive ordinal string.Contains.
            bool bContainKeyword = false;
            // A null or empty name, or an empty keyword set, never matches.
            if (string.IsNullOrEmpty(name) || keyWords.Count == 0)
            {
                return false;
            }
            foreach (string keyword in keyWords)
            {
                // An empty keyword matches any non-empty name, because every string contains "".
                if (name.Contains(keyword))
                {
                    return true;
                }
            }
            return bContainKeyword;
        }

        // 判断构件是否是特殊墙类型
        private static string GetSpecialWallType(Element element, string symbolName, string familyName)
        {
            // Chooses between the shear wall and brick wall types by looking for keywords in the
            // symbol, family and material names.
            string specialWallType = "";
            // 先判断构件的类型名，族类型名，材质名称是否匹配剪力墙关键字表
            string materialName = GetMaterial(element);
            // 待提取的剪力墙和砌体墙关键字表
            HashSet<string> shearWallKeywords = new HashSet<string>();
            HashSet<string> brickWallKeywords = new HashSet<string>();
            // Keyword configs from every family category of KeywordTableGTJ are merged.
            // KeywordConfigComparer drops duplicates, so a config that appears under several
            // categories is counted once.
            HashSet<KeywordConfig> combinedKeywordTables = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
            foreach (var keywordTableByFamilyCategory in RevitModel.Current().KeywordTableGTJ)
            {
                foreach(var keywordConfig in keywordTableByFamilyCategory.Value)
                {
                    combinedKeywordTables.Add(keywordConfig);
                }
            }
            // Only configs whose NORMERIXType equals one of the two wall defaults add keywords;
            // all others are ignored.
            foreach (var keywordConfig in combinedKeywordTables)
            {
                if (keywordConfig.NORMERIXType.CompareTo(ElementTransUtility.DefaultWallType) == 0)
                {
                    shearWallKeywords.UnionWith(keywordConfig.Keywords);
                }
                else if (keywordConfig.NORMERIXType.CompareTo(ElementTransUtility.DefaultBrickWallType) == 0)
                {
                    brickWallKeywords.UnionWith(keywordConfig.Keywords);
                }
            }

            // All shear wall checks run before any brick wall check. If the symbol name matches a
            // brick keyword but the material matches a shear keyword, the result is the shear wall
            // type.
            if (IsContainKeyword(symbolName, shearWallKeywords))
            {
                return ElementTransUtility.DefaultWallType;
            }

            if (IsContainKeyword(familyName, shearWallKeywords))
            {
                return ElementTransUtility.DefaultWallType;
            }

            if (IsContainKeyword(materialName, shearWallKeywords))
            {
                return ElementTransUtility.DefaultWallType;
            }

            // Within each keyword set, the names are checked in the order symbol, then family,
            // then material.
            if (IsContainKeyword(symbolName, brickWallKeywords))
            {
                return ElementTransUtility.DefaultBrickWallType;
            }

            if (IsContainKeyword(familyName, brickWallKeywords))
            {
                return ElementTransUtility.DefaultBrickWallType;
            }

            if (IsContainKeyword(materialName, brickWallKeywords))
            {
                return ElementTransUtility.DefaultBrickWallType;
            }

            // When nothing matches, the result is DefaultBrickWallType.
            if (string.IsNullOrEmpty(specialWallType))
            {
                return ElementTransUtility.DefaultBrickWallType;
            }
            return specialWallType;
        }

        /// <summary>
        /// Changes normerixType in place, and only for the wall-face and ground-face types; any
        /// other type is left untouched. A wall face becomes a shear or brick wall type when
        /// WallRefValue is below the wall width. A ground face becomes DefaultGroundNormerixType
        /// when GroundRefValue is below the slab thickness. For example, a ground face with a
        /// reference of 50 on a 120 mm slab is reassigned.
        /// </summary>
        public static void ReAssignNormerixType(Element curEle, string symbolName,string familyName, ref string normerixType)
        {
            // CompareTo is a culture-sensitive comparison, and a result of 0 is taken as equal.
            if (normerixType.CompareTo(ElementTransUtility.WallFaceName) == 0)
            {
                if (IsFaceSpecialOperate(curEle, normerixType, RevitModel.Current().WallRefValue))
                {
                    normerixType = GetSpecialWallType(curEle, symbolName, familyName);
                }
            }
            else if (normerixType.CompareTo(ElementTransUtility.GroundFaceName) == 0)
            {
                if (IsFaceSpecialOperate(curEle, normerixType, RevitModel.Current().GroundRefValue))
                {
                    normerixType = ElementTransUtility.DefaultGroundNormerixType;
                }
            }
        }
        #endregion
    }
}
