/*
 * Keeps the tag tables of a RevitData in step as elements move between tags, and reads geometry
 * and material facts from Revit elements to reclassify face-type elements. The tables form a
 * chain: CategoryTable maps a category tag to family tags, FamilyTable maps a family tag to the
 * tags under it, and SymbolTable maps each tag to its elements. NORMERIXTypeTable and
 * ElementTransData hold per-tag data. AddNewTag grows this chain and RemoveOldTag prunes it from
 * the bottom up. The thickness, face and material readers feed ReAssignNormerixType, which swaps a
 * wall-face or ground-face type for a wall or slab type.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore.ElementTransformation
{
    public class ElementTransUtility
    {
        /// <summary>
        /// Type names compared by exact string match: WallFaceName and GroundFaceName are the
        /// incoming types ReAssignNormerixType reacts to, DefaultWallType and DefaultBrickWallType
        /// are matched against KeywordConfig.GLDType and returned as wall results, and
        /// DefaultGroundGldType replaces a ground face.
        /// </summary>
        public const string WallFaceName = "墙面";
        public const string DefaultWallType = "剪力墙";
        public const string DefaultBrickWallType = "砌体墙";
        public const string GroundFaceName = "楼地面";
        public const string DefaultGroundGldType = "有梁板";

        /// <summary>
        /// Puts every changed element under newTag. If the tag is new, it also links the tag into
        /// the family and category tables and stores newInfo and its NormerixType for the tag.
        /// </summary>
        public static void AddNewTag(RevitData curData, List<Element> changedElements, FamilyTag newTag, ElementTransInfo newInfo)
        {
            foreach(var item in changedElements)
            {
                // Once the first element has created the SymbolTable entry, every later element
                // takes this branch, so only the first element's family and category get linked to
                // newTag.
                if(curData.SymbolTable.ContainsKey(newTag))
                {
                    curData.SymbolTable[newTag].Add(item);
                }
                else
                {
                    FamilyTag ftag = RevitModel.Family(item);
                    if(curData.FamilyTable.ContainsKey(ftag))
                    {
                        curData.FamilyTable[ftag].Add(newTag);
                    }
                    else
                    {
                        // The family is seen for the first time, so its category must also learn
                        // about it; for a known family the category link already exists and is
                        // left alone.
                        HashSet<FamilyTag> fset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        fset.Add(newTag);
                        curData.FamilyTable[ftag] = fset;
                        FamilyTag cat = RevitModel.Category(item);
                        if (curData.CategoryTable.ContainsKey(cat))
                        {
                            curData.CategoryTable[cat].Add(ftag);
                        }
                        else
                        {
                            HashSet<FamilyTag> ftagSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                            ftagSet.Add(ftag);
                            curData.CategoryTable[cat] = ftagSet;
                        }
                    }
                    // The new set uses ElementComparer, so later Contains and ExceptWith calls on
                    // it match elements through that comparer.
                    HashSet<Element> tagSet = new HashSet<Element>(ElementComparer.Comparer);
                    tagSet.Add(item);
                    curData.SymbolTable[newTag] = tagSet;
                    curData.NORMERIXTypeTable[newTag] = newInfo.NormerixType;
                    curData.ElementTransData[newTag] = newInfo;
                }
            }
        }

        /// <summary>
        /// Removes the changed elements from the first tag whose element set holds
        /// changedElements.First(), so the set must not be empty or First throws. Only that one tag
        /// is searched; the changed elements are not looked for under any other tag.
        /// </summary>
        public static void RemoveOldTag(RevitData curData, HashSet<Element> changedElements)
        {
            for (int i = 0; i < curData.SymbolTable.Count; i++)
            {
                var item = curData.SymbolTable.ElementAt(i);
                // ElementAt walks the dictionary from the start on each pass, so the search costs
                // grow with the table size squared.
                if(item.Value.Contains(changedElements.First()))
                {
                    item.Value.ExceptWith(changedElements);
                    // An emptied tag is pruned upward: it leaves the first family that lists it,
                    // that family leaves the first category listing it if the family is now empty,
                    // and an emptied category is dropped too.
                    if(item.Value.Count<1)
                    {
                        for (int j = 0; j < curData.FamilyTable.Count; j++)
                        {
                            var fitem = curData.FamilyTable.ElementAt(j);
                            if(fitem.Value.Contains(item.Key))
                            {
                                fitem.Value.Remove(item.Key);
                                if (fitem.Value.Count < 1)
                                {
                                    for (int k = 0; k < curData.CategoryTable.Count; k++)
                                    {
                                        var citem = curData.CategoryTable.ElementAt(k);
                                        if(citem.Value.Contains(fitem.Key))
                                        {
                                            citem.Value.Remove(fitem.Key);
                                            if (citem.Value.Count < 1)
                                            {
                                                curData.CategoryTable.Remove(citem.Key);
                                            }
                                            break;
                                        }                                        
                                    }
                                    // The family is removed only after its category link has been
                                    // cleared, so no category is left pointing at a missing
                                    // family.
                                    curData.FamilyTable.Remove(fitem.Key);
                                }
                                break;
                            }                           
                        }
                        // The per-tag data goes together with the SymbolTable entry, so no table
                        // keeps data for a tag without elements.
                        curData.SymbolTable.Remove(item.Key);
                        if(curData.NORMERIXTypeTable.ContainsKey(item.Key))
                        {
                            curData.NORMERIXTypeTable.Remove(item.Key);
                        }
                        if(curData.ElementTransData.ContainsKey(item.Key))
                        {
                            curData.ElementTransData.Remove(item.Key);
                        }
                        i--;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first tag whose element set contains the element by that
        /// set's comparer, or null when no tag holds it.
        /// </summary>
        public static FamilyTag GetFamilyTag(RevitData curData, Element element)
        {
            FamilyTag retTag = null;
            for (int i = 0; i < curData.SymbolTable.Count; i++)
            {
                var item = curData.SymbolTable.ElementAt(i);
                if (item.Value.Contains(element))
                {
                    return item.Key;
                }
            }
            return retTag;
        }

        /// <summary>
        /// Returns the thickness scaled by MathUtil.LinearScale and rounded to a whole number. It
        /// reads the wall width or, failing that, the floor thickness parameter. For a face slab it
        /// takes off the non-core layers.
        /// </summary>
        public static double GetThickness(Element elem, bool bFaceSlab = false)
        {
            double thickness = 0.0;
            try
            {
                Parameter thicknessParameter = elem.get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM) ?? elem.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
                if (thicknessParameter == null)
                {
                    // Without a thickness parameter the height is the Z of the first vertex of the
                    // first top face minus that of the first bottom face. With no such face,
                    // FirstOrDefault yields null, the call throws, and the catch returns 0.0.
                    double topZ = GetTopFaces(elem, false).FirstOrDefault().Triangulate().Vertices.FirstOrDefault().Z;
                    double btmZ = GetBottomFaces(elem, false).FirstOrDefault().Triangulate().Vertices.FirstOrDefault().Z;
                    thickness = topZ - btmZ;
                }
                else
                {
                    if (bFaceSlab)
                    {
                        // Example: a width parameter of 0.8 with exterior layers of 0.1 and
                        // interior layers of 0.05 gives 0.65 before scaling.
                        double layersThickness = GetExteriorLayersThickness(elem) + GetInteriorLayersThickness(elem);
                        thickness = thicknessParameter.AsDouble() - layersThickness;
                    }
                    else
                    {
                        thickness = thicknessParameter.AsDouble();
                    }
                }
                // Convert.ToInt32 rounds to the nearest integer, halves going to the even
                // neighbour. If the scaled value falls outside the int range it throws, and the
                // catch then returns the unscaled thickness.
                return System.Convert.ToInt32(thickness * MathUtil.LinearScale);
            }
            catch(Exception)
            {
                return thickness;
            }
        }

        /// <summary>
        /// Sums the widths of the layers before the first core layer. Example: layers of 0.05, 0.6
        /// (core) and 0.03 give 0.05. Returns 0.0 when the type has no compound structure.
        /// </summary>
        public static double GetExteriorLayersThickness(Element elem)
        {
            ElementType type = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (type == null) return 0.0;
            if (!(type is HostObjAttributes)) return 0.0;
            var hostType = type as HostObjAttributes;
            var cs = hostType.GetCompoundStructure();
            if (cs == null) return 0.0;
            double thickness = 0.0;
            var layers = cs.GetLayers();
            var coreLayerIndex = cs.GetFirstCoreLayerIndex();
            for (int idx = 0; idx < coreLayerIndex; idx++)
            {
                CompoundStructureLayer layer = layers[idx];
                thickness += layer.Width;
            }
            return thickness;
        }

        /// <summary>
        /// Mirror of the exterior sum: adds the layers after the last core layer, so the layers
        /// above give 0.03.
        /// </summary>
        public static double GetInteriorLayersThickness(Element elem)
        {
            ElementType type = elem.Document.GetElement(elem.GetTypeId()) as ElementType;
            if (type == null) return 0.0;
            if (!(type is HostObjAttributes)) return 0.0;
            var hostType = type as HostObjAttributes;
            var cs = hostType.GetCompoundStructure();
            if (cs == null) return 0.0;
            double thickness = 0.0;
            var layers = cs.GetLayers();
            var coreLayerIndex = cs.GetLastCoreLayerIndex();
            for (int idx = coreLayerIndex + 1; idx < layers.Count; idx++)
            {
                CompoundStructureLayer layer = layers[idx];
                thickness += layer.Width;
            }
            return thickness;
        }

        /// <summary>
        /// Returns the upward-facing faces of the element. Hosts such as floors, roofs and ceilings
        /// ask Revit for their top faces. Other elements take planar solid faces whose normal Z is
        /// about 1.
        /// </summary>
        public static List<Face> GetTopFaces(Element elem, bool bColumnCap = false)
        {
            List<Face> topFaces = new List<Face>();
            try
            {
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    var refs = HostObjectUtils.GetTopFaces(elem as HostObject);
                    foreach (var r in refs)
                    {
                        var go = elem.GetGeometryObjectFromReference(r);
                        if (go is Face)
                        {
                            topFaces.Add(go as Face);
                        }
                    }
                }
                else
                {
                    var faces = GetElementFaces(elem);
                    var planarFaces = faces.OfType<PlanarFace>().ToList();
                    planarFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1.0)).ToList();

                    // For a column cap every upward planar face is kept, whatever its height.
                    if (bColumnCap)
                    {
                        topFaces.AddRange(planarFaces);
                        return topFaces;
                    }

                    // Otherwise all upward faces must share one height within 0.0001. Example:
                    // faces at Z 3.0 and 3.0 are both returned, while faces at 3.0 and 2.5 return
                    // an empty list.
                    double curZ = 0.0;
                    int iidx = 0;
                    foreach (var f in planarFaces)
                    {
                        if (iidx < 1) curZ = f.Origin.Z;
                        if (Math.Abs(f.Origin.Z - curZ) > 0.0001) return topFaces;
                        ++iidx;
                    }
                    topFaces.AddRange(planarFaces);
                }
            }
            catch (Exception)
            {
                return topFaces;
            }
            return topFaces;
        }

        /// <summary>
        /// Downward counterpart of GetTopFaces, using normals with Z about -1 and the same
        /// single-height rule.
        /// </summary>
        public static List<Face> GetBottomFaces(Element elem, bool bColumnCap = false)
        {
            List<Face> bottomFaces = new List<Face>();
            try
            {
                if (elem is Floor || elem is RoofBase || elem is Ceiling)
                {
                    var refs = HostObjectUtils.GetBottomFaces(elem as HostObject);
                    foreach (var r in refs)
                    {
                        var go = elem.GetGeometryObjectFromReference(r);
                        if (go is Face)
                        {
                            bottomFaces.Add(go as Face);
                        }
                    }
                }
                else
                {
                    var faces = GetElementFaces(elem);
                    foreach (Face face in faces)
                    {
                        // Unlike GetTopFaces, a single curved face returns an empty list unless
                        // bColumnCap is set.
                        if (!(face is PlanarFace) && !bColumnCap) return bottomFaces;
                    }

                    var planarFaces = faces.OfType<PlanarFace>().ToList();
                    planarFaces = planarFaces.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, -1.0)).ToList();

                    if (bColumnCap)
                    {
                        bottomFaces.AddRange(planarFaces);
                        return bottomFaces;
                    }

                    double curZ = 0.0;
                    int iidx = 0;
                    foreach (var f in planarFaces)
                    {
                        if (iidx < 1) curZ = f.Origin.Z;
                        if (Math.Abs(f.Origin.Z - curZ) > 0.0001) return bottomFaces;
                        ++iidx;
                    }
                    bottomFaces.AddRange(planarFaces);
                }
            }
            catch(Exception)
            {
                return bottomFaces;
            }           
            return bottomFaces;
        }

        /// <summary>
        /// Flattens the faces of every solid found in the element; meshes are collected but not
        /// used.
        /// </summary>
        public static List<Face> GetElementFaces(Element elem)
        {
            var solids = new List<Solid>();
            var meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(elem, ref solids, ref meshs);
            return solids.SelectMany(solid => solid.Faces.Cast<Face>(), (solid, face) => face).ToList();
        }

        /// <summary>
        /// Tries material sources in a fixed order and returns the first that resolves to a
        /// Material. The order is the core layer of a compound structure, then a structural
        /// material, then named parameters, then the floor type's material parameter. Returns null
        /// if none resolve.
        /// </summary>
        private static Material getRevitMaterial(Element element)
        {
            Document doc = element.Document;
            var elementType = doc.GetElement(element.GetTypeId()) as HostObjAttributes;
            Material mat = null;
            if (elementType != null)
            {
                var cs = elementType.GetCompoundStructure();
                if (cs != null)
                {
                    var index = cs.GetFirstCoreLayerIndex();
                    mat = doc.GetElement(cs.GetLayers().ElementAt(index).MaterialId) as Material;
                    if (mat != null) return mat;
                }
            }

            var elemInstType = doc.GetElement(element.GetTypeId()) as FamilyInstance;
            if (elemInstType != null)
            {
                mat = doc.GetElement(elemInstType.StructuralMaterialId) as Material;
                if (mat != null) return mat;
            }

            var elemInstance = element as FamilyInstance;
            if (elemInstance != null)
            {
                var symbol = elemInstance.Symbol;
                Parameter param = null;
                if(symbol!=null)
                {
                    // The symbol is tried with the first name and then the second. The instance
                    // below is tried in the opposite order.
                    param = MultiVersionFunctions.GetElementParameter(symbol, "材质");
                    if (param == null)
                    {
                        param = MultiVersionFunctions.GetElementParameter(symbol, "结构材质");
                    }
                }
                if (param == null)
                {
                    param = MultiVersionFunctions.GetElementParameter(elemInstance, "结构材质");
                }
                if (param == null)
                {
                    param = MultiVersionFunctions.GetElementParameter(elemInstance, "材质");
                }
                if (param != null)
                {
                    mat = doc.GetElement(param.AsElementId()) as Material;
                    if (mat != null) return mat;
                }
                
            }

            // Floors are the only category given this extra type-level fallback.
            if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Floors)
            {
                var eType = doc.GetElement(element.GetTypeId()) as ElementType;
                if (eType != null)
                {
                    var p = eType.get_Parameter(BuiltInParameter.FLOOR_PARAM_MATERIAL);
                    if (p != null)
                    {
                        mat = doc.GetElement(p.AsElementId()) as Material;
                        if (mat != null) return mat;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gives the material name, or an empty string when no material is found.
        /// </summary>
        public static string GetMaterial(Element element)
        {
            var mat = getRevitMaterial(element);
            if (mat != null) return mat.Name;
            return string.Empty;
        }

        /// <summary>
        /// Tells whether a face-type element exceeds refValue. For a wall face it compares the wall
        /// type's WALL_COMP_DESCRIPTION value converted to millimetres. For a ground face it
        /// compares GetThickness. Any other type gives false.
        /// </summary>
        private static bool IsFaceSpecialOperate(Element element, string gldType, double refValue)
        {
            bool bRet = false;
            if (gldType.CompareTo(WallFaceName) == 0)
            {
                var wall = element as Wall;
                if (wall != null)
                {
                    var wt = wall.WallType;
                    if (wt != null)
                    {
                        var p = wt.get_Parameter(BuiltInParameter.WALL_COMP_DESCRIPTION);
                        if (p != null)
                        {
                            var desc = UnitConverter.CovertFromAPI(p.AsDouble(), DisplayUnitType.DUT_MILLIMETERS);
                            if(desc > refValue)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if(gldType.CompareTo(GroundFaceName) == 0)
            {
                double thickness = GetThickness(element);
                if(thickness > refValue)
                {
                    return true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// True when any keyword occurs as a substring of name. Example: name "XQ-200" and keyword
        /// "200" give true. A null or empty name, or an empty keyword set, gives false.
        /// </summary>
        private static bool IsContainKeyword(string name, HashSet<string> keyWords)
        {
            bool bRet = false;
            if (string.IsNullOrEmpty(name) || keyWords.Count == 0) return false;
            foreach (var item in keyWords)
            {
                if (name.Contains(item))
                {
                    return true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Picks a wall type by keywords. The keyword sets are rebuilt from the current model's
        /// KeywordTableGTJ on every call, with duplicates removed through KeywordConfigComparer.
        /// </summary>
        private static string GetSpecialWallType(Element element, string symbolName, string familyName)
        {
            string gldType = "";
            string material = GetMaterial(element);

            HashSet<string> shearWallSet = new HashSet<string>();
            HashSet<string> brickWallSet = new HashSet<string>();

            HashSet<KeywordConfig> kwSet = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
            foreach (var item in RevitModel.Current().KeywordTableGTJ)
            {
                foreach (var subitem in item.Value)
                {
                    kwSet.Add(subitem);
                }
            }

            // Only configs whose GLDType equals one of the two wall type names contribute
            // keywords; all others are ignored.
            foreach (var kw in kwSet)
            {
                if (kw.GLDType.CompareTo(DefaultWallType) == 0)
                {
                    shearWallSet.UnionWith(kw.Keywords);
                }
                else if(kw.GLDType.CompareTo(DefaultBrickWallType) == 0)
                {
                    brickWallSet.UnionWith(kw.Keywords);
                }
            }

            // Shear-wall keywords are checked on symbol, family and material before any brick
            // keyword. A name that matches both sets therefore comes out as DefaultWallType.
            var bContained = IsContainKeyword(symbolName, shearWallSet);
            if (bContained) return DefaultWallType;

            bContained = IsContainKeyword(familyName, shearWallSet);
            if (bContained) return DefaultWallType;

            bContained = IsContainKeyword(material, shearWallSet);
            if (bContained) return DefaultWallType;


            bContained = IsContainKeyword(symbolName, brickWallSet);
            if (bContained) return DefaultBrickWallType;

            bContained = IsContainKeyword(familyName, brickWallSet);
            if (bContained) return DefaultBrickWallType;

            bContained = IsContainKeyword(material, brickWallSet);
            if (bContained) return DefaultBrickWallType;

            // When no keyword matches, the result falls back to DefaultBrickWallType.
            if (string.IsNullOrEmpty(gldType)) return DefaultBrickWallType;
            return gldType;
        }

        /// <summary>
        /// Changes gldType in place only when it is a wall face or ground face above the current
        /// model's reference value. A wall face then gets a keyword-based wall type and a ground
        /// face gets DefaultGroundGldType. All other values pass through unchanged. gldType must
        /// not be null, since CompareTo is called on it.
        /// </summary>
        public static void ReAssignNormerixType(Element curEle, string symbolName, string familyName, ref string gldType)
        {
            if(gldType.CompareTo(WallFaceName) == 0)
            {
                if (IsFaceSpecialOperate(curEle, gldType, RevitModel.Current().WallRefValue))
                {
                    gldType = GetSpecialWallType(curEle, symbolName, familyName);
                    return;
                }
            }
            else if(gldType.CompareTo(GroundFaceName) == 0)
            {
                if (IsFaceSpecialOperate(curEle, gldType, RevitModel.Current().GroundRefValue))
                {
                    gldType = DefaultGroundGldType;
                    return;
                }
            }                 
        }
    }
}
