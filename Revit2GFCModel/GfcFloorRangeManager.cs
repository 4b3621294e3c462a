/*
 * Assigns Revit elements to floors of the list held by GFloorManager, as GfcFloorRange entries and
 * then GFloor objects. GetRanges first swaps an element for its host through GetParentElem, then
 * picks a placement rule from the type string returned by RevitData.GetGLDType. Walls and columns
 * go through WallAndColumnLevel, which measures the element with getTopBottom. When the static
 * m_BreakByFloor flag that GetRanges sets is on, WallAndColumnLevel first asks SpiltFloor to cut
 * the element into per-storey ranges. GetGQIFloor is a separate single-floor lookup for pipe and
 * duct elements and their accessories. All index arithmetic treats GFloors as ordered from the
 * highest floor (index 0) downward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;

namespace Revit2GFCModel
{
    /// <summary>
    /// All members are static. The only state kept between calls is m_BreakByFloor and
    /// m_DefultStoryHeight, and nothing here reassigns the latter.
    /// </summary>
    public class GfcFloorRangeManager
    {
        // 墙柱按高度切分标志
        static bool m_BreakByFloor = false;

        /// <summary>
        /// Returns the floors an element belongs to, in the order the ranges were produced.
        /// elevScale is the fraction of a storey used as a threshold (0.5 means half a storey) and
        /// is passed on only to the wall and column logic. The list can be empty but is not null.
        /// </summary>
        public static List<GFloor> GetRanges(Element elem, RevitData curData, double elevScale = 0.5)
        {
            // Attached or child elements are placed by their parent's type and geometry, so the
            // swap has to happen before GetGLDType is asked.
            elem = GetParentElem(elem);
            double dTop = 0;
            double dBottom = 0;
            List<GfcFloorRange> gfRanges = new List<GfcFloorRange>();
            GFloor topFloor = null;
            GfcFloorRange gfcTopRange = null;
            string strGldType = curData.GetGLDType(elem);
            // Reset on every call because the field is static and would otherwise carry one
            // column's setting into the next wall or beam.
            m_BreakByFloor = false;

            switch (strGldType)
            {
                case "剪力墙":
                case "砌体墙":
                case "幕墙":
                    gfRanges = WallAndColumnLevel(elem, elevScale);
                    break;
                case "框架柱":
                case "构造柱":
                case "暗柱":
                case "框支柱":
                case "端柱":
                case "砌体柱":
                    // The six column type names follow the model-wide BreakByFloor setting.
                    m_BreakByFloor = RevitModel.Current().BreakByFloor;
                    // A column whose structural location symbol parameter holds a nonzero integer
                    // is kept whole even when splitting is on. A missing parameter, or a value of
                    // 0, leaves the model setting in force.
                    if (elem.get_Parameter(BuiltInParameter.STRUCTURAL_COLUMN_LOCATION_SYMBOL) != null
                        && elem.get_Parameter(BuiltInParameter.STRUCTURAL_COLUMN_LOCATION_SYMBOL).AsInteger() != 0)
                    {
                        m_BreakByFloor = false;
                    }
                    gfRanges = WallAndColumnLevel(elem, elevScale);
                    break;
                case "框架梁":
                case "框支梁":
                case "井字梁":
                case "非框架梁":
                case "连梁":
                case "圈梁":
                case "地框梁":
                case "屋面框架梁":
                case "有梁板":
                case "无梁板":
                case "平板":
                case "拱板":
                case "空调板":
                case "悬挑板":
                    // Beam and slab types are located by the lowest Z of their geometry, and
                    // FindGFloor is called with true here. The range covers the whole storey that
                    // was found, from its elevation up to elevation plus height, not the element's
                    // own extent.
                    getTopBottom(elem, ref dTop, ref dBottom);
                    topFloor = GFloorManager.Instance().FindGFloor(dBottom, true);
                    gfcTopRange = new GfcFloorRange(topFloor.Id, topFloor.Elevation, topFloor.Elevation + topFloor.Height, true, true);
                    gfcTopRange.Floor = topFloor;
                    gfRanges.Add(gfcTopRange);
                    break;
                case "散水":
                    getTopBottom(elem, ref dTop, ref dBottom);
                    // This type is located by its top instead of its bottom, raised by the ground
                    // elevation. For example, a top at -0.45 with the 0.5 default is looked up at
                    // 0.05.
                    topFloor = GFloorManager.Instance().FindGFloor(dTop + GetGroundElev(), true);
                    gfcTopRange = new GfcFloorRange(topFloor.Id, topFloor.Elevation, topFloor.Elevation + topFloor.Height, true, true);
                    gfcTopRange.Floor = topFloor;
                    gfRanges.Add(gfcTopRange);
                    break;
                default:
                    getTopBottom(elem, ref dTop, ref dBottom);
                    // Every other type is located by its bottom, using FindGFloor without the
                    // second argument.
                    topFloor = GFloorManager.Instance().FindGFloor(dBottom);
                    gfcTopRange = new GfcFloorRange(topFloor.Id, topFloor.Elevation, topFloor.Elevation + topFloor.Height, true, true);
                    gfcTopRange.Floor = topFloor;
                    gfRanges.Add(gfcTopRange);
                    break;
            }
            List<GFloor> floors = new List<GFloor>();
            foreach (GfcFloorRange range in gfRanges)
            {
                // Filtering here keeps null out of the returned list.
                if (range.Floor == null)
                {
                    continue;
                }
                floors.Add(range.Floor);
            }

            return floors;
        }

        /// <summary>
        /// Finds a single floor using rules separate from GetRanges. The type string is read for
        /// the element itself, with no parent lookup, and pipe or duct segments are placed by the
        /// lower end of their curve.
        /// </summary>
        public static GFloor GetGQIFloor(Element elem, RevitData curData)
        {
            string elemType = curData.GetGLDType(elem);
            switch (elemType)
            {
                case "风管部件(通)":
                case "水管部件":
                case "阀门法兰":
                case "管道附件":
                    HashSet<MEPCurve> mepCurves = new HashSet<MEPCurve>(ElementComparer.Comparer);
                    HashSet<FamilyInstance> famInstances = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                    HashSet<FamilyInstance> famInstances2 = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                    // Connected segments are gathered twice, once through connectors and once
                    // through bodies that intersect the element. Both calls add to the same
                    // mepCurves set, and that set drops entries ElementComparer treats as equal,
                    // so a segment found both ways is counted once.
                    EdoCommonOperation.GetConnectedEdoByConnector(curData, elem, ref mepCurves, ref famInstances, ref famInstances2);
                    EdoCommonOperation.GetConnectedEdoByBodyIntersect(curData, elem, ref mepCurves, ref famInstances2);
                    if (mepCurves.Count > 0)
                    {
                        // Only one segment decides the floor. A HashSet promises no order, so when
                        // several segments are connected, which one is first is not fixed.
                        MEPCurve mepCurve = mepCurves.First<MEPCurve>();
                        Curve curve = EdoCommonOperation.GetMEPCurve(mepCurve);
                        // Endpoint Z is converted from Revit internal units to millimetres and
                        // then divided by 1000, giving metres; a point 3000 mm up yields 3.0.
                        double z1 = UnitConverter.CovertFromAPI(
                            (curve.GetEndPoint(0)).Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                        double z2 = UnitConverter.CovertFromAPI(
                            (curve.GetEndPoint(1)).Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                        double minZ = Math.Min(z1, z2);
                        double maxZ = Math.Max(z1, z2);
                        // The lower end is used, so a sloped segment running from 2.8 to 3.4 is
                        // looked up at 2.8.
                        GFloor floor = GFloorManager.Instance().FindFloorByElevation(curData, minZ);
                        return floor;
                    }
                    else
                    {
                        // With no connected segment, the accessory falls back to the element-based
                        // lookup used for ordinary elements.
                        GFloor floor = GFloorManager.Instance().FindFloorByElement(curData, elem);
                        return floor;
                    }
                default:
                    break;
            }

            // Types not listed above: a pipe or duct segment is placed by its own curve the same
            // way, and anything else goes to FindFloorByElement.
            if (elem is MEPCurve)
            {
                MEPCurve mepCurve = elem as MEPCurve;
                if (null != mepCurve)
                {
                    Curve curve = EdoCommonOperation.GetMEPCurve(mepCurve);
                    double z1 = UnitConverter.CovertFromAPI(
                        (curve.GetEndPoint(0)).Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                    double z2 = UnitConverter.CovertFromAPI(
                        (curve.GetEndPoint(1)).Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                    double minZ = Math.Min(z1, z2);
                    double maxZ = Math.Max(z1, z2);
                    GFloor floor = GFloorManager.Instance().FindFloorByElevation(curData, minZ);
                    return floor;
                }
            }
            else
            {
                GFloor floor = GFloorManager.Instance().FindFloorByElement(curData, elem);
                return floor;
            }
            return null;
        }
        /// <summary>
        /// Reads the project's ground elevation from the project info table under the GroundElev
        /// key. Double.Parse uses the current culture's number format. A missing key, unparsable
        /// text or any other exception yields the 0.5 default.
        /// </summary>
        private static double GetGroundElev()
        {
            double groundElev = 0.500;
            try
            {
                groundElev = Double.Parse((RevitModel.Current().ProjectInfoSettingTable)["GroundElev"]);
                // The sign is dropped, so -0.3 and 0.3 both give 0.3. The caller adds this value
                // to an elevation.
                groundElev = Math.Abs(groundElev);
                return groundElev;
            }
            catch (Exception)
            {
                return groundElev;
            }
        }

        // 根据该元素是否由其他元素辅助创建，取包含该元素的元素
        private static Element GetParentElem(Element elem)
        {
            // Wall attachment entries are tried before child-parent entries, and the element
            // itself comes back when neither table names it. Only one level is followed: a parent
            // that is itself listed as a child is not looked up again.
            Element parentElem = null;
            // 找到包含该元素的组件
            foreach (KeyValuePair<string, IList<string>> kp in RevitModel.Current().WallAttchElementTable)
            {
                IList<string> elemGuids = kp.Value;
                // Each attachment entry maps a parent UniqueId to the UniqueIds of the elements
                // attached to it.
                if (elemGuids.Any(elemGuid => elemGuid == elem.UniqueId))
                {
                    // The parent may live in any loaded document, so each RevitData document is
                    // asked by UniqueId and the first one that returns an element wins. If none
                    // does, the search moves on to the next table entry.
                    foreach (RevitData edo in RevitModel.Current().RevitDataCollection)
                    {
                        RevitData revit = edo;
                        parentElem = revit.Document.GetElement(kp.Key);
                        if (null != parentElem)
                        {
                            return parentElem;
                        }
                    }
                }
            }

            // 找到包含该元素的元素
            foreach (KeyValuePair<string, string> kp in RevitModel.Current().ChildParentTable)
            {
                // ChildParentTable maps a child UniqueId to its parent's UniqueId. As above, the
                // first parent that resolves in any document is returned.
                if (kp.Key == elem.UniqueId)
                {
                    foreach (RevitData edo in RevitModel.Current().RevitDataCollection)
                    {
                        RevitData revit = edo;
                        parentElem = revit.Document.GetElement(kp.Value);
                        if (null != parentElem)
                        {
                            return parentElem;
                        }
                    }
                }
            }

            return elem;
        }

        /// <summary>
        /// Computes an element's vertical extent, multiplied by ExportUtils.MSCALE. Each solid face
        /// is triangulated, and the running minimum and maximum vertex Z across all faces of all
        /// solids give dBottom and dTop. With no solids, it falls back to the element's bounding
        /// box, requested without a view. Meshes are collected but not measured.
        /// </summary>
        public static void getTopBottom(Element element, ref double dTop, ref double dBottom)
        {
            // These sentinels remain if there is neither a solid nor a bounding box. dTop =
            // Double.MinValue and dBottom = Double.MaxValue sit below and above any floor
            // elevation respectively.
            dTop = Double.MinValue;
            dBottom = Double.MaxValue;
            // Exceptions are swallowed, so a failure partway through leaves the extent of the
            // faces read so far.
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshs = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
                if (solids.Count < 1)
                {
                    BoundingBoxXYZ boundingBox = element.get_BoundingBox(null);
                    if (null != boundingBox)
                    {
                        dTop = boundingBox.Max.Z * ExportUtils.MSCALE;
                        dBottom = boundingBox.Min.Z * ExportUtils.MSCALE;
                    }
                }
                else
                {
                    foreach (Solid solid in solids)
                    {
                        foreach (Face face in solid.Faces)
                        {
                            // Each face is scanned through its mesh vertices, one pass for the
                            // lowest Z and one for the highest.
                            double faceMin = (face.Triangulate().Vertices).Min(v => v.Z) * ExportUtils.MSCALE;
                            double faceMax = (face.Triangulate().Vertices).Max(v => v.Z) * ExportUtils.MSCALE;
                            if (faceMin < dBottom)
                                dBottom = faceMin;
                            if (faceMax > dTop)
                                dTop = faceMax;
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        #region 计算构件顶底标高
        /// <summary>
        /// 计算曲线的顶底标高
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        static bool GetElevation(Curve curve, ref double topElevation, ref double bottomElevation)
        {
            // Assigns start-point Z to topElevation and end-point Z to bottomElevation as given,
            // both in metres. It returns false and leaves both refs unchanged when the curve is
            // null.
            bool bRet = false;
            if (null != curve)
            {
                XYZ start = curve.GetEndPoint(0);
                XYZ end = curve.GetEndPoint(1);
                topElevation = UnitConverter.CovertFromAPI(
                         start.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                bottomElevation = UnitConverter.CovertFromAPI(
                    end.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000.0;
                bRet = true;
            }
            return bRet;
        }
        #endregion

        /// <summary>
        /// Storey height assumed above the highest floor and for a one-floor model, where no floor
        /// above exists to measure from. It is in the same units as floor elevations.
        /// </summary>
        private static double m_DefultStoryHeight = 3.0;

        /// <summary>
        /// Returns SpiltFloor's ranges when splitting is on and SpiltFloor handles the element.
        /// Otherwise it returns exactly one range, whose floor comes from the bottom's nearest
        /// level and whose span runs between the levels found for the bottom and the top.
        /// </summary>
        static List<GfcFloorRange> WallAndColumnLevel(Element elem, double elevScale)
        {
            double dTopOrigin = 0;
            double dBottomOrigin = 0;
            getTopBottom(elem, ref dTopOrigin, ref dBottomOrigin);
            List<GfcFloorRange> ranges = new List<GfcFloorRange>();
            // Index 0 is the highest floor. Each loop below treats floors[i] as the upper level
            // and floors[i+1] as the lower level of a storey.
            List<GFloor> floors = GFloorManager.Instance().GFloors;

            if (m_BreakByFloor)
            {
                // SpiltFloor returns false once it has filled ranges, and true when it declines.
                // When it declines it has added nothing, and the single-range logic below runs.
                if (!SpiltFloor(elem, elevScale, ranges))  // 切分墙柱
                {
                    return ranges;  // 切分墙柱成功
                }
            }

            #region 计算元素位于哪个楼层
            int curFloorIndex = -1;  // 元素所在楼层下标
            if (floors.Count == 1)  //只有一个楼层 只能是这个
            {
                curFloorIndex = 0;
            }
            else
            {
                // The element belongs to the level its bottom is nearest to, measured in elevScale
                // parts of the storeys above and below. With levels 6, 3, 0 and elevScale 0.5: a
                // bottom at 4.5 or above gives index 0; [1.5, 4.5) gives 1; [-1.5, 1.5) gives 2;
                // below -1.5 gives the last index.
                int n = floors.Count;
                if (MathUtil.IsGraterAndEqual(dBottomOrigin, floors[0].Elevation - (floors[0].Elevation - floors[1].Elevation) * elevScale))
                    curFloorIndex = 0;
                // The lowest floor is given an assumed storey of 3 below it, so its cut-off lies 3
                // × elevScale under its level.
                if (MathUtil.IsLess(dBottomOrigin, floors[n - 1].Elevation - 3 * elevScale))
                    curFloorIndex = n - 1;
                for (int i = 0; i < floors.Count - 1; i++)
                {
                    double floorTopEle = floors[i].Elevation;
                    double floorBottomEle = floors[i + 1].Elevation;
                    //计算楼层底部的最小标高
                    double floorBottomMinEle;
                    // The last pair has no level below floors[i+1], so a storey 3 deep is assumed,
                    // matching the cut-off above.
                    if (i == floors.Count - 2)
                        floorBottomMinEle = floors[i + 1].Elevation - 3;
                    else
                        floorBottomMinEle = floors[i + 2].Elevation;
                    // The first storey that matches overrides both guesses made before the loop.
                    if (MathUtil.IsLess(dBottomOrigin, floorTopEle - (floorTopEle - floorBottomEle) * elevScale)
                        && MathUtil.IsGraterAndEqual(dBottomOrigin, floorBottomEle - (floorBottomEle - floorBottomMinEle) * elevScale))
                    {
                        curFloorIndex = i + 1;
                        break;
                    }
                }
            }
            #endregion

            #region 计算元素的有效底标高位于哪个楼层
            // Effective bottom: the index of the highest level at or below the element's bottom,
            // clamped to the ends of the list. With levels 6, 3, 0, a bottom of 2.0 gives index 2
            // (level 0) and a bottom of 3.0 gives index 1.
            int bottomFloorIndex = -1;
            if (MathUtil.IsGraterAndEqual(dBottomOrigin, floors[0].Elevation))
                bottomFloorIndex = 0;
            if (MathUtil.IsLessAndEqual(dBottomOrigin, floors[floors.Count - 1].Elevation))
                bottomFloorIndex = floors.Count - 1;
            for (int i = 0; i < floors.Count - 1; i++)
            {
                double floorTopEle = floors[i].Elevation;
                double floorBottomEle = floors[i + 1].Elevation;
                if (MathUtil.IsGraterAndEqual(dBottomOrigin, floorBottomEle) && dBottomOrigin < floorTopEle)
                {
                    bottomFloorIndex = i + 1;
                    break;
                }
            }
            #endregion

            #region 计算元素的有效顶标高位于哪个楼层
            // Effective top: the same search, but with an inclusive upper bound. With levels 6, 3,
            // 0, tops at both 3.0 and 6.0 give index 1 (level 3), because the loop replaces the 0
            // found for 6.0. A top of 7.0 keeps index 0.
            int topFloorIndex = -1;
            if (MathUtil.IsGraterAndEqual(dTopOrigin, floors[0].Elevation))
                topFloorIndex = 0;
            if (MathUtil.IsLessAndEqual(dTopOrigin, floors[floors.Count - 1].Elevation))
                topFloorIndex = floors.Count - 1;
            for (int i = 0; i < floors.Count - 1; i++)
            {
                double floorTopEle = floors[i].Elevation;
                double floorBottomEle = floors[i + 1].Elevation;
                if (MathUtil.IsGraterAndEqual(dTopOrigin, floorBottomEle) && MathUtil.IsLessAndEqual(dTopOrigin, floorTopEle))
                {
                    topFloorIndex = i + 1;
                    break;
                }
            }
            #endregion

            // The range is assigned to the floor from the first search but spans the levels from
            // the other two. For example, bottom 0.2 and top 3.0 with levels 6, 3, 0 give floor
            // index 2 and a span from 0 to 3.
            int floorID = -1;
            floorID = floors[curFloorIndex].Id;
            GfcFloorRange gfRange = new GfcFloorRange(floorID, floors[bottomFloorIndex].Elevation, floors[topFloorIndex].Elevation, false, false);  // w16
            gfRange.Floor = floors[curFloorIndex];
            ranges.Add(gfRange);

            return ranges;
        }

        /// <summary>
        /// Appends per-storey ranges for a wall or column. Returns false once it has split
        /// (including the one-floor case) and true when it leaves the element whole, having added
        /// nothing. Each storey between the top and bottom levels gets a range from floors[i+1] to
        /// floors[i] on floor i+1. The ends may add zero-height ranges on a neighbouring floor when
        /// the part past a level reaches elevScale of the neighbouring storey.
        /// </summary>
        static bool SpiltFloor(Element elem, double elevScale, List<GfcFloorRange> ranges)
        {
            double dTopOrigin = 0;
            double dBottomOrigin = 0;
            getTopBottom(elem, ref dTopOrigin, ref dBottomOrigin);

            List<GFloor> floors = GFloorManager.Instance().GFloors;

            if (floors.Count == 1)
            {
                int floorID = floors[0].Id;
                // With one floor there is nothing to split against. The range runs from that level
                // up by the default storey height, and returning false marks it as handled.
                GfcFloorRange gfRange = new GfcFloorRange(floorID, floors[0].Elevation, floors[0].Elevation + m_DefultStoryHeight, false, false);  // w16
                gfRange.Floor = floors[0];
                ranges.Add(gfRange);
                return false;
            }

            // Scanning down from the highest level, the first level not above the top is taken.
            // With levels 9, 6, 3, 0, a top of 9.0 gives index 0 and a top of 8.0 gives index 1.
            int topFloorIndex = -1;  // 元素顶部开始切分楼层
            for (int i = 0; i < floors.Count; i++)
            {
                if (MathUtil.IsGraterAndEqual(dTopOrigin, floors[i].Elevation))
                {
                    topFloorIndex = i;
                    break;
                }
            }
            int bottomFloorIndex = -1;  // 元素底部最后结束的楼层
            // Scanning up from the lowest level, the first level not below the bottom is taken.
            // With the same levels, bottoms of 3.0 and 2.5 give index 2, and -0.5 gives index 3.
            for (int i = floors.Count - 1; i >= 0; i--)
            {
                if (MathUtil.IsLessAndEqual(dBottomOrigin, floors[i].Elevation))
                {
                    bottomFloorIndex = i;
                    break;
                }
            }
            // dTopOrigin 低于底部楼层顶标高 或 高于顶部楼层的底标高  不切分墙柱
            if ((topFloorIndex == -1) || (bottomFloorIndex == -1))
            {
                // The top lies below the lowest level, or the bottom above the highest, so no
                // level crosses the element and it stays whole.
                return true;
            }
            else   // 切分墙柱
            {
                #region 开始切分墙柱

                // Exactly one level falls between the element's top and bottom. The element is
                // split only if the size checks below pass; otherwise control falls through to
                // return true.
                if (topFloorIndex == bottomFloorIndex)
                {
                    if (topFloorIndex == 0)  // 顶部从楼层开始   w16
                    {
                        // At the highest level, the part above is compared with elevScale of the
                        // default storey height, and the part below with elevScale of the next
                        // floor's Height. With 0.5, a part of 1.6 above the level passes the first
                        // check.
                        double topHeight = dTopOrigin - floors[topFloorIndex].Elevation;
                        double bottomHeight = floors[topFloorIndex].Elevation - dBottomOrigin;
                        if (MathUtil.IsGraterAndEqual(topHeight, m_DefultStoryHeight * elevScale))
                        {
                            // A short lower part records only a zero-height range at the level on
                            // this floor. A longer one also adds a zero-height range on the floor
                            // below, at that floor's own level.
                            if (MathUtil.IsLess(bottomHeight, floors[topFloorIndex + 1].Height * elevScale))
                            {
                                double topEle = floors[topFloorIndex].Elevation;
                                double bottomEle = floors[topFloorIndex].Elevation;
                                int floorID = floors[topFloorIndex].Id;

                                bool bTop = false;
                                bool bBottom = true;
                                GfcFloorRange range = new GfcFloorRange(floorID, bottomEle, topEle, bBottom, bTop);
                                range.Floor = floors[topFloorIndex];
                                ranges.Add(range);
                            }
                            else
                            {
                                double topEle = floors[topFloorIndex].Elevation;
                                double bottomEle = floors[topFloorIndex].Elevation;
                                int floorID = floors[topFloorIndex].Id;

                                bool bTop = false;
                                bool bBottom = true;
                                GfcFloorRange range = new GfcFloorRange(floorID, bottomEle, topEle, bBottom, bTop);
                                range.Floor = floors[topFloorIndex];
                                ranges.Add(range);

                                GfcFloorRange range2 = new GfcFloorRange(floors[topFloorIndex + 1].Id, floors[topFloorIndex + 1].Elevation,
                                    floors[topFloorIndex + 1].Elevation, bTop, bTop);
                                range2.Floor = floors[topFloorIndex + 1];
                                ranges.Add(range2);
                            }

                            return false;
                        }
                    }
                    else if (topFloorIndex == floors.Count - 1)  // 底部从楼层结构 w19?
                    {
                    }

                    else  // 首尾元素
                    {
                        // For a middle level, the part above is measured against the storey above
                        // and the part below against the storey below. With storeys of 3 and
                        // elevScale 0.5, both parts must be at least 1.5.
                        double deltaHeight1 = floors[topFloorIndex - 1].Elevation - floors[topFloorIndex].Elevation;
                        double topHeight = dTopOrigin - floors[topFloorIndex].Elevation;
                        double deltaHeight2 = floors[topFloorIndex].Elevation - floors[topFloorIndex + 1].Elevation;
                        double bottomHeight = floors[topFloorIndex].Elevation - dBottomOrigin;
                        if ((MathUtil.IsGraterAndEqual(topHeight, deltaHeight1 * elevScale)) && (MathUtil.IsGraterAndEqual(bottomHeight, deltaHeight2 * elevScale)))
                        {
                            // A top lying on the level, within MathUtil's tolerance, records no
                            // range for the floor above the cut.
                            if (!MathUtil.IsAlmostEqual(dTopOrigin, floors[topFloorIndex].Elevation))
                            {
                                double topEle = floors[topFloorIndex].Elevation;
                                double bottomEle = floors[topFloorIndex].Elevation;
                                int floorID = floors[topFloorIndex].Id;

                                bool bTop = false;
                                bool bBottom = true;
                                GfcFloorRange range = new GfcFloorRange(floorID, bottomEle, topEle, bBottom, bTop);
                                range.Floor = floors[topFloorIndex];
                                ranges.Add(range);
                            }

                            // Once split, the floor below always gets a zero-height range at the
                            // cut level.
                            double topEle2 = floors[topFloorIndex].Elevation;
                            double bottomEle2 = floors[topFloorIndex].Elevation;
                            int floorID2 = floors[topFloorIndex + 1].Id;

                            bool bTop2 = true;
                            bool bBottom2 = false;
                            GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                            range2.Floor = floors[topFloorIndex + 1];
                            ranges.Add(range2);

                            return false;
                        }
                    }
                }
                else if (topFloorIndex > bottomFloorIndex)    // 无效  不切分 w06
                {
                }
                else if (topFloorIndex < bottomFloorIndex)  //从上往下切分 w09 w07
                {
                    // Walks storeys from the top level down to the one just above the bottom
                    // level; iteration i emits floor i+1's range. The last iteration always
                    // returns false. For example, levels 9, 6, 3, 0, elevScale 0.5 and an element
                    // from 3.0 to 9.0 give floor 1 a range of 6–9, then floor 2 a range of 3–6,
                    // and the method returns false.
                    for (int i = topFloorIndex; i < bottomFloorIndex; i++)
                    {
                        if (i == topFloorIndex)
                        {
                            double topHeight = dTopOrigin - floors[i].Elevation;

                            // Height of the storey above the top level: its measured height, or
                            // the default when the top level is the highest floor.
                            double defaultStoryHeight;
                            if (i == 0)
                                defaultStoryHeight = m_DefultStoryHeight;
                            else
                                defaultStoryHeight = floors[i - 1].Elevation - floors[i].Elevation;

                            // The element crosses only this storey, so both ends are handled here
                            // and the method returns.
                            if (i + 1 == bottomFloorIndex)  // 顶部楼层为底部楼层的下一个楼层   w13, w17
                            {
                                // How far the element reaches below the bottom level.
                                double bottomHeight = floors[i + 1].Elevation - dBottomOrigin;
                                // A top part reaching elevScale of the storey above puts a
                                // zero-height range on floor i at the level before the storey
                                // range.
                                if (MathUtil.IsGraterAndEqual(topHeight, defaultStoryHeight * elevScale))
                                {
                                    double topEle = floors[i].Elevation;
                                    double bottomEle = floors[i].Elevation;
                                    int floorID = floors[i].Id;

                                    bool bTop = false;
                                    bool bBottom = true;
                                    GfcFloorRange range = new GfcFloorRange(floorID, bottomEle, topEle, bBottom, bTop);
                                    range.Floor = floors[i];
                                    ranges.Add(range);

                                    // When the bottom level is the lowest floor, nothing is
                                    // measured below it and only the storey range follows.
                                    if (i + 1 == floors.Count - 1)
                                    {
                                        double topEle1 = floors[i].Elevation;
                                        double bottomEle1 = floors[i + 1].Elevation;
                                        int floorID1 = floors[i + 1].Id;

                                        bool bTop1 = true;
                                        bool bBottom1 = false;
                                        GfcFloorRange range1 = new GfcFloorRange(floorID1, bottomEle1, topEle1, bBottom1, bTop1);
                                        range1.Floor = floors[i + 1];
                                        ranges.Add(range1);
                                    }
                                    else
                                    {
                                        double deltaHeight = floors[i + 1].Elevation - floors[i + 2].Elevation;
                                        // A bottom part reaching elevScale of the storey below
                                        // adds a zero-height range on floor i+2 at the bottom
                                        // level. Otherwise the storey range is added alone, with
                                        // different flags.
                                        if (MathUtil.IsGraterAndEqual(bottomHeight, deltaHeight * elevScale))
                                        {
                                            double topEle2 = floors[i].Elevation;
                                            double bottomEle2 = floors[i + 1].Elevation;
                                            int floorID2 = floors[i + 1].Id;

                                            bool bTop2 = true;
                                            bool bBottom2 = true;
                                            GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                            range2.Floor = floors[i + 1];
                                            ranges.Add(range2);

                                            double topEle3 = floors[i + 1].Elevation;
                                            double bottomEle3 = floors[i + 1].Elevation;
                                            int floorID3 = floors[i + 2].Id;

                                            bool bTop3 = true;
                                            bool bBottom3 = false;
                                            GfcFloorRange range3 = new GfcFloorRange(floorID3, bottomEle3, topEle3, bBottom3, bTop3);
                                            range3.Floor = floors[i + 2];
                                            ranges.Add(range3);
                                        }
                                        else
                                        {
                                            double topEle2 = floors[i].Elevation;
                                            double bottomEle2 = floors[i + 1].Elevation;
                                            int floorID2 = floors[i + 1].Id;

                                            bool bTop2 = true;
                                            bool bBottom2 = false;
                                            GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                            range2.Floor = floors[i + 1];
                                            ranges.Add(range2);
                                        }
                                    }
                                }
                                else
                                {
                                    // The top part is too short, so there is no range on floor i.
                                    // The bottom is handled as above, but with different flag
                                    // values on the storey range.
                                    if (i + 1 == floors.Count - 1)
                                    {
                                        double topEle1 = floors[i].Elevation;
                                        double bottomEle1 = floors[i + 1].Elevation;
                                        int floorID1 = floors[i + 1].Id;

                                        bool bTop1 = false;
                                        bool bBottom1 = false;
                                        GfcFloorRange range1 = new GfcFloorRange(floorID1, bottomEle1, topEle1, bBottom1, bTop1);
                                        range1.Floor = floors[i + 1];
                                        ranges.Add(range1);
                                    }
                                    else
                                    {
                                        double deltaHeight = floors[i + 1].Elevation - floors[i + 2].Elevation;
                                        if (MathUtil.IsGraterAndEqual(bottomHeight, deltaHeight * elevScale))
                                        {
                                            double topEle2 = floors[i].Elevation;
                                            double bottomEle2 = floors[i + 1].Elevation;
                                            int floorID2 = floors[i + 1].Id;

                                            bool bTop2 = false;
                                            bool bBottom2 = true;
                                            GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                            range2.Floor = floors[i + 1];
                                            ranges.Add(range2);

                                            double topEle3 = floors[i + 1].Elevation;
                                            double bottomEle3 = floors[i + 1].Elevation;
                                            int floorID3 = floors[i + 2].Id;

                                            bool bTop3 = true;
                                            bool bBottom3 = false;
                                            GfcFloorRange range3 = new GfcFloorRange(floorID3, bottomEle3, topEle3, bBottom3, bTop3);
                                            range3.Floor = floors[i + 2];
                                            ranges.Add(range3);
                                        }
                                        else
                                        {
                                            double topEle2 = floors[i].Elevation;
                                            double bottomEle2 = floors[i + 1].Elevation;
                                            int floorID2 = floors[i + 1].Id;

                                            bool bTop2 = false;
                                            bool bBottom2 = false;
                                            GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                            range2.Floor = floors[i + 1];
                                            ranges.Add(range2);
                                        }
                                    }
                                }

                                return false;
                            }
                            else    // w18
                            {
                                // First of several storeys: an optional zero-height range on floor
                                // i, then the full storey on floor i+1. The loop then continues.
                                if (MathUtil.IsGraterAndEqual(topHeight, defaultStoryHeight * elevScale))
                                {
                                    // Skipped when the top lies on the level, within MathUtil's
                                    // tolerance.
                                    if (!MathUtil.IsAlmostEqual(dTopOrigin, floors[i].Elevation))  // w16 w15
                                    {
                                        double topEle = floors[i].Elevation;
                                        double bottomEle = floors[i].Elevation;
                                        int floorID = floors[i].Id;

                                        bool bTop = false;
                                        bool bBottom = true;
                                        GfcFloorRange range = new GfcFloorRange(floorID, bottomEle, topEle, bBottom, bTop);
                                        range.Floor = floors[i];
                                        ranges.Add(range);
                                    }

                                    double topEle2 = floors[i].Elevation;
                                    double bottomEle2 = floors[i + 1].Elevation;
                                    int floorID2 = floors[i + 1].Id;

                                    bool bTop2 = true;
                                    bool bBottom2 = true;
                                    GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                    range2.Floor = floors[i + 1];
                                    ranges.Add(range2);
                                }
                                else
                                {
                                    double topEle2 = floors[i].Elevation;
                                    double bottomEle2 = floors[i + 1].Elevation;
                                    int floorID2 = floors[i + 1].Id;

                                    bool bTop2 = true;
                                    bool bBottom2 = true;
                                    GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                    range2.Floor = floors[i + 1];
                                    ranges.Add(range2);
                                }
                            }
                        }
                        else  // w11 w14
                        {
                            // Last storey: after its own range, the storey under the bottom level
                            // may get a full range too.
                            if (i == bottomFloorIndex - 1)   // w13 上个楼层是最后楼层
                            {
                                double bottomHeight = floors[i + 1].Elevation - dBottomOrigin;

                                if (i + 1 == floors.Count - 1)
                                {
                                    double topEle2 = floors[i].Elevation;
                                    double bottomEle2 = floors[i + 1].Elevation;
                                    int floorID2 = floors[i + 1].Id;

                                    bool bTop2 = true;
                                    bool bBottom2 = false;
                                    GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                    range2.Floor = floors[i + 1];
                                    ranges.Add(range2);
                                }
                                else
                                {
                                    double deltaHeight = floors[i + 1].Elevation - floors[i + 2].Elevation;
                                    if (MathUtil.IsGraterAndEqual(bottomHeight, deltaHeight * elevScale))
                                    {
                                        double topEle2 = floors[i].Elevation;
                                        double bottomEle2 = floors[i + 1].Elevation;
                                        int floorID2 = floors[i + 1].Id;

                                        bool bTop2 = true;
                                        bool bBottom2 = true;
                                        GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                        range2.Floor = floors[i + 1];
                                        ranges.Add(range2);

                                        // That range covers floors[i+2] to floors[i+1] on floor
                                        // i+2, and is left out when the bottom lies on the
                                        // floors[i+2] level within tolerance.
                                        if (!MathUtil.IsAlmostEqual(dBottomOrigin, floors[i + 2].Elevation))
                                        {
                                            double topEle3 = floors[i + 1].Elevation;
                                            double bottomEle3 = floors[i + 2].Elevation;
                                            int floorID3 = floors[i + 2].Id;

                                            bool bTop3 = true;
                                            bool bBottom3 = false;
                                            GfcFloorRange range3 = new GfcFloorRange(floorID3, bottomEle3, topEle3, bBottom3, bTop3);
                                            range3.Floor = floors[i + 2];
                                            ranges.Add(range3);
                                        }
                                    }
                                    else
                                    {
                                        double topEle2 = floors[i].Elevation;
                                        double bottomEle2 = floors[i + 1].Elevation;
                                        int floorID2 = floors[i + 1].Id;

                                        bool bTop2 = true;
                                        bool bBottom2 = false;
                                        GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                        range2.Floor = floors[i + 1];
                                        ranges.Add(range2);
                                    }
                                }

                                return false;
                            }
                            else    //w18 中间楼层
                            {
                                // A storey strictly between the first and the last gets a plain
                                // full range.
                                double topEle2 = floors[i].Elevation;
                                double bottomEle2 = floors[i + 1].Elevation;
                                int floorID2 = floors[i + 1].Id;

                                bool bTop2 = true;
                                bool bBottom2 = true;
                                GfcFloorRange range2 = new GfcFloorRange(floorID2, bottomEle2, topEle2, bBottom2, bTop2);
                                range2.Floor = floors[i + 1];
                                ranges.Add(range2);
                            }
                        }
                    }
                }
                // Reached only when the single-level case did not split, or when the top index is
                // above the bottom index (no level within the element). In both cases nothing was
                // added.
                return true;
                #endregion
            }

        }
    }
}
