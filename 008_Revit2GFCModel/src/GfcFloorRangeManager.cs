/*
 * Assigns Revit elements to GFloor levels for export. GetRanges swaps an element for its recorded
 * host, then picks a rule by type name: walls and columns go through WallAndColumnLevel, which may
 * let SpiltFloor cut columns into per-story ranges, while beams, slabs, aprons and other elements
 * take one floor found at their bottom or top. Heights come from getTopBottom and are compared
 * with the GFloorManager level list, which is treated as running from the highest level at index 0
 * downward. The static m_BreakByFloor is written by GetRanges and read by WallAndColumnLevel.
 * GetGALMEDEXFloor separately places piping and duct elements by the elevation of a connected
 * curve.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCModel
{
    public class GfcFloorRangeManager
    {


        /// <summary>
        /// Story height used by SpiltFloor when there is no level above the highest one or only one
        /// level exists; WallAndColumnLevel uses its own literal 3 instead.
        /// </summary>
        private static double m_DefultStoryHeight = 3;
        /// <summary>
        /// Shared across calls: GetRanges resets it to false on every call and only the column
        /// types can turn it on, so walls are never split and columns only when the model setting
        /// allows it.
        /// </summary>
        private static bool m_BreakByFloor = false;
        /// <summary>
        /// Returns the GFloor of every range built for the element. elevScale is the fraction of a
        /// story height used as tolerance when deciding which level an elevation belongs to, 0.5
        /// meaning half a story.
        /// </summary>
        public static List<GFloor> GetRanges(Autodesk.Revit.DB.Element elem, RevitData curData, double elevScale = 0.5)
        {
            // Attached or child elements are placed by their host, so the host's geometry and type
            // name decide the floor.
            elem = GetParentElem(elem);
            //根据类型获取上下边界
            double dtop = 0;
            double dBottom = 0;
            List<GfcFloorRange> gfcFloorRanges = new List<GfcFloorRange>();
            GFloor curFloor = null;
            GfcFloorRange curGfcFloorRange = null;
            string typeName = curData.GetNORMERIXType(elem);
            // Reset on every call because the static field would otherwise keep the previous
            // element's value.
            m_BreakByFloor = false;
            switch (typeName)
            {
                case "剪力墙":
                case "砌体墙":
                case "幕墙":
                    gfcFloorRanges = WallAndColumnLevel(elem, elevScale);
                    break;
                case "框架柱":
                case "框支柱":
                case "暗柱":
                case "端柱":
                case "构造柱":
                case "砌体柱":
                    // Columns start from the model-wide split setting.
                    m_BreakByFloor = RevitModel.Current().BreakByFloor;
                    Parameter param = elem.get_Parameter(BuiltInParameter.COLUMN_SCHEDULING_INFO_PARAM_NOT_BREAK_BY_FLOOR);
                    //指定高级明细表中柱按照楼层拆分的参数，按照该参数不按照楼层拆分
                    if (param != null && param.AsInteger() != 0)
                    {
                        m_BreakByFloor = false;
                    }
                    // Same routine as walls, but with m_BreakByFloor possibly true, which lets it
                    // cut the column into per-story ranges.
                    gfcFloorRanges = WallAndColumnLevel(elem, elevScale);
                    break;
                case "框架梁":
                case "框支梁":
                case "非框架梁":
                case "井字梁":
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
                    // Beams and slabs belong to the floor found from their lowest point, and their
                    // single range spans that floor from its Elevation up to Elevation plus
                    // Height.
                    getTopBottom(elem, ref dtop, ref dBottom);
                    curFloor = GFloorManager.Instance().FindGFloor(dBottom, true, 0, false, elevScale: elevScale);
                    curGfcFloorRange = new GfcFloorRange(curFloor.Id, curFloor.Elevation, curFloor.Elevation + curFloor.Height, true, true);
                    curGfcFloorRange.Floor = curFloor;
                    gfcFloorRanges.Add(curGfcFloorRange);
                    break;
                case "散水":
                    getTopBottom(elem, ref dtop, ref dBottom);
                    // Aprons are looked up at their top raised by the ground offset, e.g. a top of
                    // -0.45 with GroundElev 0.45 is looked up at 0.
                    curFloor = GFloorManager.Instance().FindGFloor(dtop + (GetGroundElev()), true, 0, false, elevScale: elevScale);
                    curGfcFloorRange = new GfcFloorRange(curFloor.Id, curFloor.Elevation, curFloor.Elevation + curFloor.Height, true, true);
                    curGfcFloorRange.Floor = curFloor;
                    gfcFloorRanges.Add(curGfcFloorRange);
                    break;
                default:
                    getTopBottom(elem, ref dtop, ref dBottom);
                    // Other elements use the same bottom-based lookup, but with the second
                    // FindGFloor argument false instead of true.
                    curFloor = GFloorManager.Instance().FindGFloor(dBottom, false, 0, false, elevScale: elevScale);
                    curGfcFloorRange = new GfcFloorRange(curFloor.Id, curFloor.Elevation, curFloor.Elevation + curFloor.Height, true, true);
                    curGfcFloorRange.Floor = curFloor;
                    gfcFloorRanges.Add(curGfcFloorRange);
                    break;

            }

            // Only the floors leave this method; the range bounds and flags built above are not
            // returned.
            List<GFloor> gfloors = new List<GFloor>();
            foreach (var range in gfcFloorRanges)
            {
                // A range without a Floor contributes nothing, so the result can be shorter than
                // the list of ranges.
                if (range.Floor == null) continue;
                gfloors.Add(range.Floor);
            }
            return gfloors;
        }
        /// <summary>
        /// Finds the floor of a piping or duct element. Accessory types borrow the elevation of a
        /// connected curve, bare MEP curves use their own, and anything else uses
        /// FindFloorByElement.
        /// </summary>
        public static GFloor GetGALMEDEXFloor(Element elem, RevitData curData)
        {
            string typeName = curData.GetNORMERIXType(elem);
            switch (typeName)
            {
                case "风管部件(通)":
                case "水管部件":
                case "阀门法兰":
                case "管道附件":
                    HashSet<MEPCurve> connectMep = new HashSet<MEPCurve>(ElementComparer.Comparer);//联通的风管
                    HashSet<FamilyInstance> allConnectFamily = new HashSet<FamilyInstance>(ElementComparer.Comparer);//所有联通的构建合集（包括阀门等被阻断元素）
                    HashSet<FamilyInstance> isolatedComponents = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                    // Connector traversal and body intersection both add to connectMep, so either
                    // route can supply the curve used below.
                    EdoCommonOperation.GetConnectedEdoByConnector(curData, elem, ref connectMep, ref allConnectFamily, ref isolatedComponents);
                    EdoCommonOperation.GetConnectedEdoByBodyIntersect(curData, elem, ref connectMep, ref isolatedComponents);
                    //最终结果取联通构建列表第一个构建的楼层
                    if (connectMep.Count > 0)
                    {
                        // Takes whichever curve the set enumerates first; when several connected
                        // curves sit on different floors, the result follows that enumeration
                        // order.
                        var con = connectMep.First();
                        var mep = EdoCommonOperation.GetMEPCurve(con);
                        // Endpoint Z is converted to millimeters and divided by 1000, giving
                        // meters. The lower endpoint decides the floor, e.g. ends at 3.2 and 2.9
                        // use 2.9.
                        var top = RevitGeometryUtil.UnitConverter.CovertFromAPI(mep.GetEndPoint(0).Z, "Millimeters") / 1000;
                        var bottom = RevitGeometryUtil.UnitConverter.CovertFromAPI(mep.GetEndPoint(1).Z, "Millimeters") / 1000;
                        var min = Math.Min(top, bottom);
                        var max = Math.Max(top, bottom);
                        GFloor floor1 = GFloorManager.Instance().FindFloorByElevation(curData, min, false);
                        return floor1;
                    }
                    // When no connected curve is found, the switch exits and the element's own
                    // lookup at the end runs.
                    break;
                default:
                    // Covers ducts and pipes not listed above; the lower end of their own
                    // centerline picks the floor.
                    if (elem is MEPCurve)
                    {
                        var mepCurve = elem as MEPCurve;
                        if (null != mepCurve)
                        {
                            var curve = EdoCommonOperation.GetMEPCurve(mepCurve);
                            var top = RevitGeometryUtil.UnitConverter.CovertFromAPI(curve.GetEndPoint(0).Z, "Millimeters") / 1000;
                            var bottom = RevitGeometryUtil.UnitConverter.CovertFromAPI(curve.GetEndPoint(1).Z, "Millimeters") / 1000;
                            var min = Math.Min(top, bottom);
                            var max = Math.Max(top, bottom);
                            GFloor floor1 = GFloorManager.Instance().FindFloorByElevation(curData, min, false);
                            return floor1;
                        }
                    }
                    

                    // Elements that are not curves are placed directly by FindFloorByElement.
                    GFloor floor = GFloorManager.Instance().FindFloorByElement(curData, elem, false);
                    return floor;
            }

            return GFloorManager.Instance().FindFloorByElement(curData, elem, false);
        }
        //默认系数
        private static double GetGroundElev()
        {
            double defaultValue = 0.5;
            try
            {
                // double.Parse uses the current culture, so text written with another decimal
                // separator fails here and yields the default.
                defaultValue = double.Parse(RevitModel.Current().ProjectInfoSettingTable["GroundElev"]);
                defaultValue = Math.Abs(defaultValue);

                return defaultValue;
            }
            catch (Exception)
            {

                return defaultValue;
            }

        }
        /// <summary>
        /// Resolves an element to its host. It first checks WallAttchElementTable for any key whose
        /// list holds this UniqueId, then checks the value ChildParentTable maps it to, looking
        /// each up across every document in RevitDataCollection. The element itself comes back when
        /// no lookup resolves.
        /// </summary>
        private static Autodesk.Revit.DB.Element GetParentElem(Autodesk.Revit.DB.Element elem)
        {
            Autodesk.Revit.DB.Element retData = null;
            foreach (var item in RevitModel.Current().WallAttchElementTable)
            {

                // A match whose key resolves in no document does not stop the search; later
                // entries and the child-parent table are still tried.
                if (item.Value.Any(elemGuid => elemGuid == elem.UniqueId))
                {
                    //model文档查询
                    foreach (var k in RevitModel.Current().RevitDataCollection)
                    {
                        // The first document in RevitDataCollection that holds the stored UniqueId
                        // wins.
                        retData = k.Document.GetElement(item.Key);
                        if (retData != null)
                        {
                            return retData;
                        }
                    }
                }
            }

            // Checked only after the attachment table, so an element listed in both resolves to
            // its attachment host.
            foreach (var item in RevitModel.Current().ChildParentTable)
            {

                if (item.Key == elem.UniqueId)
                {
                    //model文档查询
                    foreach (var k in RevitModel.Current().RevitDataCollection)
                    {
                        retData = k.Document.GetElement(item.Value);
                        if (retData != null)
                        {
                            return retData;
                        }
                    }
                }
            }

            return elem;
        }
        /// <summary>
        /// Writes the element's lowest and highest Z in meters, converting feet with 0.3048, e.g. a
        /// Z of 10 feet becomes 3.048.
        /// </summary>
        public static void getTopBottom(Autodesk.Revit.DB.Element element, ref double dTop, ref double dBottom)
        {


            // Starting from the extremes lets the first face replace both values. If there is no
            // solid and no bounding box, or an exception is thrown before any face is read, the
            // caller receives MinValue for top and MaxValue for bottom.
            dTop = double.MinValue;
            dBottom = double.MaxValue;
            try
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshes = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes);
                // With no solids, the bounding box in model coordinates (null view) gives the
                // extents.
                if (solids.Count < 1)
                {
                    BoundingBoxXYZ box = element.get_BoundingBox(null);
                    if (box != null)
                    {
                        dTop = box.Max.Z * 0.3048;
                        dBottom = box.Min.Z * 0.3048;
                    }
                }
                else
                {
                    foreach (var solid in solids)
                    {
                        foreach (Face face in solid.Faces)
                        {
                            // Each face is triangulated and the Z range of its vertices taken, so
                            // curved faces are measured by their tessellation points.
                            double tmpBottom = face.Triangulate().Vertices.Min(v => v.Z) * 0.3048;
                            double tmpTop = face.Triangulate().Vertices.Max(v => v.Z) * 0.3048;//高度单位转换，尺转为米

                            if (tmpBottom < dBottom) dBottom = tmpBottom;
                            if (tmpTop > dTop) dTop = tmpTop;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads the two end Z values of a curve in meters without ordering them. topElevation is
        /// always the start point and bottomElevation the end point, whichever is higher. Returns
        /// false and leaves both untouched when the curve is null.
        /// </summary>
        private static bool GetElevation(Autodesk.Revit.DB.Curve curve, ref double topElevation, ref double bottomElevation)
        {
            bool result = false;

            if (null != (Autodesk.Revit.DB.GeometryObject)curve)
            {
                Autodesk.Revit.DB.XYZ endPoint = curve.GetEndPoint(0);
                Autodesk.Revit.DB.XYZ endPoint1 = curve.GetEndPoint(1);
                topElevation = UnitConverter.CovertFromAPI(endPoint.Z, "Millimeters") / 1000.0;
                bottomElevation = UnitConverter.CovertFromAPI(endPoint1.Z, "Millimeters") / 1000.0;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 剪力墙和框架柱的层
        /// </summary>
        /// <param name="elem"></param>
        private static List<GfcFloorRange> WallAndColumnLevel(Autodesk.Revit.DB.Element elem, double elevScale)
        {

            // Builds the range for a wall or column. With splitting on, SpiltFloor gets the first
            // chance, and its ranges are returned whenever it reports false. Otherwise one range
            // is built from three level indexes: lindex for the owning floor, tindex from the
            // bottom and bindex from the top.
            double tmpTop = 0;
            double tmpBottom = 0;

            getTopBottom(elem, ref tmpTop, ref tmpBottom);


            List<GfcFloorRange> ranges = new List<GfcFloorRange>();
            // Index 0 is treated as the highest level; every comparison below assumes the list
            // runs downward in elevation.
            List<GFloor> levles = GFloorManager.Instance().GFloors;

            if (m_BreakByFloor)
            {
                // SpiltFloor returns true only on paths that add no range, so the single-range
                // code below never duplicates its output.
                if (!SpiltFloor(elem, elevScale, ranges))
                {
                    return ranges;
                }
            }
            int lindex = -1;
            if (levles.Count == 1)
            {//仅有一个层
                lindex = 0;
            }
            else
            {
                //顶部和第一层容差
                if (MathUtil.IsGraterAndEqual(tmpBottom, levles[0].Elevation - (levles[0].Elevation - levles[1].Elevation) * elevScale))
                    lindex = 0;
                //顶部和最底层容差
                if (MathUtil.IsLess(tmpBottom, levles[levles.Count - 1].Elevation - 3 * elevScale))
                    lindex = levles.Count - 1;
                // Before the loop, a bottom at or above the top level minus elevScale of the
                // highest story selects index 0, and one below the lowest level minus 3 times
                // elevScale selects the last. Each neighbouring pair then gives a window for the
                // bottom. With levels 6, 3, 0 and elevScale 0.5, a bottom of 2.8 passes for i = 0
                // (1.5 <= 2.8 < 4.5), so lindex points at the level at 3.
                for (int i = 0; i < levles.Count - 1; i++)
                {
                    double yy = levles[i].Elevation;
                    double y = levles[i + 1].Elevation;
                    double nextLine;
                    // The lowest pair has no level below it, so a story of 3 below the lowest
                    // level is assumed.
                    if (i != levles.Count - 2)
                        nextLine = levles[i + 2].Elevation;
                    else
                        nextLine = levles[i + 1].Elevation - 3;
                    //因为参考线按照标高排序，从上往下，所以从下往上找第一个满足梁上边标高大于等于比梁顶上方一个层高小于该层的参考线
                    if (MathUtil.IsLess(tmpBottom, yy - (yy - y) * elevScale) && MathUtil.IsGraterAndEqual(tmpBottom, y - (y - nextLine) * elevScale))//该处不能单独修改，没有问题
                    {
                        lindex = i + 1;
                        break;
                    }
                }
            }

            // tindex comes from the bottom elevation and is the first level at or below it,
            // counting from the top; e.g. a bottom of 2.8 with levels 6, 3, 0 gives the level at
            // 0.
            int tindex = -1;
            if (MathUtil.IsGraterAndEqual(tmpBottom, levles[0].Elevation))
                tindex = 0;
            if (MathUtil.IsLessAndEqual(tmpBottom, levles[levles.Count - 1].Elevation))
                tindex = levles.Count - 1;
            for (int i = 0; i < levles.Count - 1; i++)
            {
                //因为参考线按照标高排序，从下往上找第一个满足底部小于比顶高大于等于的参考线
                if (MathUtil.IsGraterAndEqual(tmpBottom, levles[i + 1].Elevation) && tmpBottom < levles[i].Elevation)
                {
                    tindex = i + 1;
                    break;
                }
            }

            // bindex comes from the top elevation. The loop moves a top lying exactly on a level
            // to the level below, e.g. a top of 6 with levels 6, 3, 0 ends at the level at 3.
            int bindex = -1;
            if (MathUtil.IsGraterAndEqual(tmpTop, levles[0].Elevation))
                bindex = 0;
            if (MathUtil.IsLessAndEqual(tmpTop, levles[levles.Count - 1].Elevation))
                bindex = levles.Count - 1;
            for (int i = 0; i < levles.Count - 1; i++)
            {
                //因为参考线按照标高排序，从下往上找第一个满足顶部大于等于比底部小于等于的参考线
                if (MathUtil.IsGraterAndEqual(tmpTop, levles[i + 1].Elevation) && MathUtil.IsLessAndEqual(tmpTop, levles[i].Elevation))
                {
                    bindex = i + 1;
                    break;
                }
            }

            int retCol = -1;
            retCol = levles[lindex].Id;
            // With levels 6, 3, 0, a bottom of 2.8 and a top of 5.9, this range is owned by the
            // level at 3, carries elevations 0 and 3, and has both flags false.
            GfcFloorRange curGfcFloorRange = new GfcFloorRange(retCol, levles[tindex].Elevation, levles[bindex].Elevation, false, false);
            curGfcFloorRange.Floor = levles[lindex];
            // The fallback always yields exactly one range, appended to the list SpiltFloor left
            // empty.
            ranges.Add(curGfcFloorRange);
            return ranges;
        }

        /// <summary>
        /// 剪力墙和框架柱的层
        /// </summary>
        /// <param name="elem"></param> 
        private static bool SpiltFloor(Autodesk.Revit.DB.Element elem, double elevScale, List<GfcFloorRange> ranges)
        {
            //需要拆分的构件暂时没有端部造型
            double tmpTop = 0;
            // Splits a column into per-floor ranges added to the caller's list. It returns false
            // when it has produced the result and true when the caller should keep the column
            // whole. topIndex is the highest level at or below the top and bottomIndex the lowest
            // level at or above the bottom, so the levels between them are the level lines inside
            // the element.
            double tmpBottom = 0;

            getTopBottom(elem, ref tmpTop, ref tmpBottom);
            List<GFloor> levles = GFloorManager.Instance().GFloors;
            // A single level gives one range from that level up by the default story height, e.g.
            // 0 to 3, and no further checks run.
            if (levles.Count == 1)
            {
                //仅有一个层
                int retCol = levles[0].Id;
                GfcFloorRange curGfcFloorRange = new GfcFloorRange(retCol, levles[0].Elevation, levles[0].Elevation + m_DefultStoryHeight, false, false);
                curGfcFloorRange.Floor = levles[0];
                ranges.Add(curGfcFloorRange);

                return false;
            }
            int topIndex = -1;
            int bottomIndex = -1;
            // With levels 9, 6, 3, 0, a bottom of 0 and a top of 9 give topIndex 0 and bottomIndex
            // 3; a top or bottom lying on a line counts as inside.
            for (int i = 0; i < levles.Count; i++)
            {
                if (MathUtil.IsGraterAndEqual(tmpTop, levles[i].Elevation))
                {
                    topIndex = i;
                    break;
                }
            }

            for (int i = levles.Count - 1; i >= 0; i--)
            {
                if (MathUtil.IsLessAndEqual(tmpBottom, levles[i].Elevation))
                {
                    bottomIndex = i;
                    break;
                }
            }

            // If the top is below every level or the bottom above every level, an index stays -1
            // and nothing is split.
            if (topIndex != -1 && bottomIndex != -1)
            {
                //柱子或者墙完整底部超过该层顶部,填0即可，否则按照gmp导入，可能导致该构件所有楼层0
                if (topIndex == bottomIndex)
                {
                    if (topIndex == 0)//完整的墙或柱只判断在最底下的第一层
                    {
                        // bottomDif is the part of the element above the level and topDif the part
                        // below it.
                        double bottomDif = tmpTop - levles[topIndex].Elevation;
                        double topDif = levles[topIndex].Elevation - tmpBottom;

                        // The highest level has no story above it, so the default height supplies
                        // it, giving a threshold of 1.5 at elevScale 0.5.
                        if (MathUtil.IsGraterAndEqual(bottomDif, m_DefultStoryHeight * elevScale))//超过该楼层的一定阈值位移
                        {
                            // A part below shorter than elevScale of the next level's Height stays
                            // with the top level alone; a longer one adds a second range on the
                            // level beneath.
                            if (MathUtil.IsLess(topDif, levles[topIndex + 1].Height * elevScale))//且该节点底部的层在节点上部一定位移
                            {
                                //顶部构件：底部层
                                GfcFloorRange curGfcFloorRange = new GfcFloorRange(levles[topIndex].Id, levles[topIndex].Elevation, levles[topIndex].Elevation, true, false);
                                curGfcFloorRange.Floor = levles[topIndex];
                                ranges.Add(curGfcFloorRange);
                            }
                            else//构件拆分两个
                            {
                                //顶部构件：底部层
                                GfcFloorRange curGfcFloorRange = new GfcFloorRange(levles[topIndex].Id, levles[topIndex].Elevation, levles[topIndex].Elevation, true, false);
                                curGfcFloorRange.Floor = levles[topIndex];
                                ranges.Add(curGfcFloorRange);
                                //底部构件：底部层
                                GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[topIndex + 1].Id, levles[topIndex + 1].Elevation, levles[topIndex + 1].Elevation, false, false);
                                curGfcFloorRange2.Floor = levles[topIndex + 1];
                                ranges.Add(curGfcFloorRange2);
                            }
                            return false;
                        }
                    }
                    else if (topIndex != levles.Count - 1)//不在最上面一层
                    {
                        // E.g. levels 6, 3, 0 with a bottom of 1 and a top of 5 give topIndex 1.
                        // The 2 above and 2 below both reach their 1.5 thresholds, so ranges go to
                        // the level at 3 and the level at 0.
                        double bottomDif = tmpTop - levles[topIndex].Elevation;
                        double topDif = levles[topIndex].Elevation - tmpBottom;
                        //这里可能会导致个别情况把质量优化问题，比如垂直方向有一个墙超出邻近层
                        if (MathUtil.IsGraterAndEqual(bottomDif, (levles[topIndex - 1].Elevation - levles[topIndex].Elevation) * elevScale) &&
                            MathUtil.IsGraterAndEqual(topDif, (levles[topIndex].Elevation - levles[topIndex + 1].Elevation) * elevScale))
                        {
                            //为了解决与上层有交集的问题,该层可以不设置构件情况，至少也要保证没有负交集
                            if (!MathUtil.IsAlmostEqual(tmpTop, levles[topIndex].Elevation))
                            {
                                //顶部构件：底部层
                                GfcFloorRange curGfcFloorRange = new GfcFloorRange(levles[topIndex].Id, levles[topIndex].Elevation, levles[topIndex].Elevation, true, false);
                                curGfcFloorRange.Floor = levles[topIndex];
                                ranges.Add(curGfcFloorRange);
                            }
                            //底部构件：完整
                            GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[topIndex + 1].Id, levles[topIndex].Elevation, levles[topIndex].Elevation, false, true);
                            // This lower range carries the upper level's elevation as both bounds,
                            // while its Floor is the level below.
                            curGfcFloorRange2.Floor = levles[topIndex + 1];
                            ranges.Add(curGfcFloorRange2);
                            return false;
                        }
                    }
                }
                // Two or more level lines lie inside the element. Walking down from topIndex, the
                // first interval decides whether the stub above the highest line gets its own
                // range, middle intervals each give a full story, and the last interval decides
                // the stub below. Every path returns false by i = bottomIndex - 1.
                if (topIndex < bottomIndex)
                {

                    //剩下都是拆分构件
                    for (int i = topIndex; i < bottomIndex; i++)
                    {

                        if (i == topIndex)//切割第一个值底部构建
                        {
                            // top is the stub above level i and curH the story above it (the
                            // default height for the highest level). The stub gets its own range
                            // only if it reaches elevScale of that story, e.g. 1.5 of 3.
                            double top = tmpTop - levles[i].Elevation;//从该楼层至上一层
                            double curH = 0;
                            if (i == 0)//第一层之上层以层高为准
                                curH = m_DefultStoryHeight;
                            else
                                curH = levles[i - 1].Elevation - levles[i].Elevation;//从该楼层至上一层

                            // bottom is the stub below level i+1, weighed against elevScale of the
                            // story beneath that level when one exists.
                            double bottom = levles[i + 1].Elevation - tmpBottom;
                            if (i + 1 == bottomIndex)//底部为最后一个构件
                            {
                                if (MathUtil.IsGraterAndEqual(top, curH * elevScale))//在正常位置，与该层接近0或等于该层
                                {
                                    //顶部构件：顶部层
                                    GfcFloorRange curGfcFloorRange = new GfcFloorRange(levles[i].Id, levles[i].Elevation, levles[i].Elevation, true, false);
                                    curGfcFloorRange.Floor = levles[i];
                                    ranges.Add(curGfcFloorRange);
                                    //底部构件：底部层
                                    if (i + 1 == levles.Count - 1)
                                    {
                                        //顶部构件：顶部层
                                        GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, true);
                                        curGfcFloorRange1.Floor = levles[i + 1];
                                        ranges.Add(curGfcFloorRange1);
                                    }
                                    else
                                    {

                                        // tt is the story height below level i+1; a stub of at
                                        // least elevScale of it adds a range on level i+2 bounded
                                        // by level i+1's elevation.
                                        double tt = levles[i + 1].Elevation - levles[i + 2].Elevation;
                                        if (MathUtil.IsGraterAndEqual(bottom, tt * elevScale))
                                        {
                                            //顶部构件：底部层
                                            GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, true);
                                            curGfcFloorRange1.Floor = levles[i + 1];
                                            ranges.Add(curGfcFloorRange1);
                                            //底部构件：底部层
                                            GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[i + 2].Id, levles[i + 1].Elevation, levles[i + 1].Elevation, false, true);
                                            curGfcFloorRange2.Floor = levles[i + 2];
                                            ranges.Add(curGfcFloorRange2);
                                        }
                                        else
                                        {
                                            //顶部构件：底部层
                                            GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, true);
                                            curGfcFloorRange1.Floor = levles[i + 1];
                                            ranges.Add(curGfcFloorRange1);
                                        }
                                    }
                                }
                                else//在转角处，顶部与该层有一定位移
                                {
                                    // With a short top stub, no range is added for level i, and
                                    // the level i+1 range carries false as its second flag in
                                    // every case, where the branch above used true.
                                    if (i + 1 == levles.Count - 1)
                                    {
                                        //顶部构件：底部层
                                        GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, false);
                                        curGfcFloorRange1.Floor = levles[i + 1];
                                        ranges.Add(curGfcFloorRange1);
                                    }
                                    else
                                    {
                                        //底部构件：底部层
                                        double tt = levles[i + 1].Elevation - levles[i + 2].Elevation;
                                        if (MathUtil.IsGraterAndEqual(bottom, tt * elevScale))
                                        {
                                            //顶部构件：底部层
                                            GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, false);
                                            curGfcFloorRange1.Floor = levles[i + 1];
                                            ranges.Add(curGfcFloorRange1);
                                            //底部构件：底部层
                                            GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[i + 2].Id, levles[i + 1].Elevation, levles[i + 1].Elevation, false, true);
                                            curGfcFloorRange2.Floor = levles[i + 2];
                                            ranges.Add(curGfcFloorRange2);
                                        }
                                        else
                                        {
                                            //顶部构件：底部层
                                            GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, false);
                                            curGfcFloorRange1.Floor = levles[i + 1];
                                            ranges.Add(curGfcFloorRange1);
                                        }

                                    }
                                }
                                return false;
                            }
                            else//构件底部不是切分构件
                            {
                                // More than two lines: the top stub gets a range only if it is
                                // large enough and does not lie on level i, and the first full
                                // story on level i+1 follows either way.
                                if (MathUtil.IsGraterAndEqual(top, curH * elevScale))
                                {
                                    if (!MathUtil.IsAlmostEqual(tmpTop, levles[i].Elevation))
                                    {
                                        //顶部构件：顶部层
                                        GfcFloorRange curGfcFloorRange = new GfcFloorRange(levles[i].Id, levles[i].Elevation, levles[i].Elevation, true, false);
                                        curGfcFloorRange.Floor = levles[i];
                                        ranges.Add(curGfcFloorRange);
                                    }

                                    //底部构件：完整
                                    GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, true);
                                    curGfcFloorRange2.Floor = levles[i + 1];
                                    ranges.Add(curGfcFloorRange2);
                                }
                                else
                                {
                                    //底部构件：完整
                                    GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, true);
                                    curGfcFloorRange1.Floor = levles[i + 1];
                                    ranges.Add(curGfcFloorRange1);
                                }
                            }
                        }
                        else//切割最后一个值顶部构建
                        {
                            // Last interval: the stub below level i+1 is judged as above, and a
                            // bottom lying on level i+2 adds nothing for that level.
                            if (i == bottomIndex - 1)//底部可能为切分构件，且底部与顶部构建
                            {
                                double bottom = levles[i + 1].Elevation - tmpBottom;
                                if (i + 1 == levles.Count - 1)
                                {//构件在最后一层
                                    //顶部构件：底部层
                                    GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, true);
                                    curGfcFloorRange1.Floor = levles[i + 1];
                                    ranges.Add(curGfcFloorRange1);
                                }
                                else
                                {
                                    double tt = levles[i + 1].Elevation - levles[i + 2].Elevation;
                                    if (MathUtil.IsGraterAndEqual(bottom, tt * elevScale))
                                    {
                                        //顶部构件：底部层
                                        GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, true);
                                        curGfcFloorRange1.Floor = levles[i + 1];
                                        ranges.Add(curGfcFloorRange1);
                                        //底部构件：底部层
                                        if (!MathUtil.IsAlmostEqual(tmpBottom, levles[i + 2].Elevation))
                                        {
                                            //顶部构件：底部层
                                            GfcFloorRange curGfcFloorRange2 = new GfcFloorRange(levles[i + 2].Id, levles[i + 2].Elevation, levles[i + 1].Elevation, false, true);
                                            curGfcFloorRange2.Floor = levles[i + 2];
                                            ranges.Add(curGfcFloorRange2);
                                        }

                                    }
                                    else
                                    {
                                        //顶部构件：底部层
                                        GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, false, true);
                                        curGfcFloorRange1.Floor = levles[i + 1];
                                        ranges.Add(curGfcFloorRange1);
                                    }
                                }
                                return false;
                            }
                            else
                            {
                                //顶部构件：顶部层
                                GfcFloorRange curGfcFloorRange1 = new GfcFloorRange(levles[i + 1].Id, levles[i + 1].Elevation, levles[i].Elevation, true, true);
                                curGfcFloorRange1.Floor = levles[i + 1];
                                ranges.Add(curGfcFloorRange1);
                            }
                        }
                    }
                }
            }

            // Reached only when no case above applied and nothing was added, e.g. one crossed line
            // at the lowest level or a top stub under its threshold.
            return true;
        }
    }
}
