/*
 * Holds one shared set of floor export state. It keeps the Revit levels merged from the host and
 * the chosen linked documents, the geometry floors built from the selected levels, and a table of
 * ElementSetNode lists keyed by Revit level id. BuildRFloor merges levels by elevation.
 * ReadFromDcoument then restores the level selection, the floor type and the settings table from
 * document storage, or works out a default selection. BuildGFloor turns the selected levels into
 * numbered geometry floors, and each AddGFloor seeds a level id the table has not seen with clones
 * of ElementSetNodes. WriteFloorSetInfoStorage serializes the table back to the document.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Revit2GFCModel.Floor
{
    public class FloorModel
    {
        #region const variable
        /// <summary>
        /// Created on the first call to Current; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static FloorModel floorModel = null;
        /// <summary>
        /// Converts feet to metres at 0.3048 m per foot; BuildGFloor applies it to level elevations
        /// and to the gaps between levels, so 10 becomes 3.048.
        /// </summary>
        private const double SCALE = 0.3048;
        #endregion

        #region 字段
        //<LevelID, List<ElementSetNode>>
        private Dictionary<int, List<ElementSetNode>> floorSettingInfoTable = new Dictionary<int, List<ElementSetNode>>();
        //保存待传到界面的信息
        private Dictionary<string, bool> levelSelectTable = new Dictionary<string, bool>();

        private List<int> concreteCode = new List<int>();

        private IList<ColumnInfo> columInfos = new List<ColumnInfo>();

        /// <summary>
        /// TestThickne searches these rules in list order, so when two rules match the same type id
        /// and value, the earlier rule wins.
        /// </summary>
        private IList<ProLayerThickness> proLayers = new List<ProLayerThickness>();

        /// <summary>
        /// Template settings list: every new or reset level gets its own new list filled with
        /// clones of these nodes rather than this list itself.
        /// </summary>
        private IList<ElementSetNode> elementSetNodes = new List<ElementSetNode>();

        /// <summary>
        /// Revit模型中的标高信息
        /// </summary>
        private List<RFloor> rFloors = new List<RFloor>();
        /// <summary>
        /// 导出的几何层信息
        /// </summary>
        private List<GFloor> gFloors = new List<GFloor>();

        private FloorModel()
        {
        }

        /// <summary>
        /// Lazily creates the single instance; every caller shares the same collections through it.
        /// </summary>
        public static FloorModel Current()
        {
            if (floorModel == null)
                floorModel = new FloorModel();
            return floorModel;
        }
        #endregion


        /// <summary>
        /// Empties the floor, level, settings, column and concrete collections. LevelSelectTable,
        /// ProLayers, CurFloorType and Save are left unchanged, so they persist across a reset.
        /// </summary>
        public void Resert()
        {
            columInfos.Clear();
            elementSetNodes.Clear();
            GFloors.Clear();
            RFloors.Clear();
            FloorSettingInfoTable.Clear();
            ConcreteCode.Clear();
        }

        #region 属性
        /// <summary>
        /// Set to true by SetGFloorSetAsDefalt and CopyGFloorSetInfoToAllGFloor; no method here
        /// sets it back to false.
        /// </summary>
        public bool Save
        {
            get;
            set;
        }
        /// <summary>
        /// 可以记录每个几何层的信息
        /// </summary>
        public Dictionary<int, List<ElementSetNode>> FloorSettingInfoTable
        {
            get { return floorSettingInfoTable; }
        }

        public Dictionary<string, bool> LevelSelectTable
        {
            get
            {
                return levelSelectTable;
            }
        }
        /// <summary>
        /// 混泥土格式转换的表格
        /// </summary>
        public List<int> ConcreteCode
        {
            get
            {
                return concreteCode;
            }
        }
        /// <summary>
        /// 最终保存当前几何层中选中的所有的梁柱构件
        /// </summary>
        public IList<ColumnInfo> ColumInfos
        {
            get
            {
                return columInfos;
            }
        }

        public IList<ProLayerThickness> ProLayers
        {
            get
            {
                return proLayers;
            }
        }

        public IList<ElementSetNode> ElementSetNodes
        {
            get
            {
                return elementSetNodes;
            }
        }


        public List<RFloor> RFloors
        {
            get
            {
                return rFloors;
            }
        }

        public List<GFloor> GFloors
        {
            get
            {
                return gFloors;
            }
        }

        private string _curFloorType;

        public string CurFloorType
        {
            get { return _curFloorType; }
            set { _curFloorType = value; }
        }
        #endregion


        /// <summary>
        /// Asks each thickness rule in turn and returns the first result that is not -1. A result
        /// of -1 means no rule covers both the type id and nSfrc, and an empty ProLayers always
        /// yields -1.
        /// </summary>
        public int TestThickne(string sTypeId, int nSfrc)
        {
            foreach (ProLayerThickness pro in proLayers)
            {
                int n = pro.TestThickne(sTypeId, nSfrc);
                if (n != -1)
                {
                    return n;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that modifies it changes the table; an
        /// unknown level id gives null rather than an empty list.
        /// </summary>
        public List<ElementSetNode> GetFloorSettingInfo(int levelId)
        {
            if (floorSettingInfoTable.ContainsKey(levelId))
            {
                return floorSettingInfoTable[levelId];
            }
            else
                return null;
        }

        /// <summary>
        /// Only level ids not already in the table are seeded, so settings restored by
        /// ReadFromDcoument or edited earlier survive a rebuild. Foundation floors use RevitId -1
        /// and therefore share one entry.
        /// </summary>
        public void AddGFloor(GFloor oFloor)
        {
            if (!floorSettingInfoTable.ContainsKey(oFloor.RevitId))
            {
                floorSettingInfoTable.Add(oFloor.RevitId, createDefaltElementSetInfo());
            }
            GFloors.Add(oFloor);
        }

        /// <summary>
        /// Each level gets a new list filled with Clone results, so replacing or reordering nodes
        /// in one level's list does not touch the template or other levels.
        /// </summary>
        private List<ElementSetNode> createDefaltElementSetInfo()
        {
            //生成默认的初始的几何层构件左键取值数据
            return CloneFloorSetting(elementSetNodes);
        }

        /// <summary>
        /// Replaces a known level's list with fresh template clones and sets Save; ids not in the
        /// table are ignored and Save stays as it was.
        /// </summary>
        public void SetGFloorSetAsDefalt(int nLevelId)
        {
            if (floorSettingInfoTable.ContainsKey(nLevelId))
            {
                floorSettingInfoTable[nLevelId] = createDefaltElementSetInfo();
                Save = true;
            }
        }

        /// <summary>
        /// 获得给定楼层编号对应的左键构件数据
        /// </summary>
        public ElementSetNode GetFloorSettingInfo(int gFloorRevitId, string sTypeID)
        {
            // Linear search for the first node whose TypeId text equals sTypeID under
            // string.CompareTo, which is culture-sensitive. Nodes without a TypeId are skipped,
            // and an unknown level gives null.
            List<ElementSetNode> list = GetFloorSettingInfo(gFloorRevitId);
            if (list == null)
                return null;
            foreach (ElementSetNode oNode in list)
            {
                object value = oNode.GetProperty("TypeId");
                if (value != null)
                {
                    string sValue = value.ToString();
                    if (sValue.CompareTo(sTypeID) == 0)
                    {
                        return oNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获得指定楼层中名称为setNodeName的左键构件集
        /// </summary>
        /// <param name="setNodeName">右键树节点的名称</param>
        /// <param name="floorRevitId">楼层在 Revit 中的编号</param>
        /// <returns>名称为 setNodeName 的左键构件集，为 null 时无法查找到构件集</returns>
        public ElementSetNode GetFloorSettingInfo(string setNodeName, int floorRevitId)
        {
            // Returns the first node whose ElementName text equals setNodeName, or null when the
            // level is unknown or no node matches.
            List<ElementSetNode> elementSets = GetFloorSettingInfo(floorRevitId);
            if (elementSets != null)
                return elementSets.Find(e => e.GetProperty("ElementName").ToString() == setNodeName);
            else
                return null;
        }

        /// <summary>
        /// Puts oElementSetNode at the position of the first node with an equal TypeId. If the
        /// level is unknown or no TypeId matches, nothing changes, so this never appends a node.
        /// </summary>
        public void UpdateGFloorSettingInfo(int nLevelID, ElementSetNode oElementSetNode)
        {
            if (floorSettingInfoTable.ContainsKey(nLevelID))
            {
                List<ElementSetNode> list = floorSettingInfoTable[nLevelID];
                // object.Equals compares the boxed values and treats two null TypeIds as equal.
                IEnumerable<ElementSetNode> temp = list.Where(e => object.Equals(e.GetProperty("TypeId"), oElementSetNode.GetProperty("TypeId")));
                if (temp.Count() > 0)
                {
                    ElementSetNode oNode = temp.FirstOrDefault();
                    list[list.IndexOf(oNode)] = oElementSetNode;
                }
            }
        }

        /// <summary>
        /// Stores the caller's list as it is, without cloning, so later changes to that list show
        /// up in the table; unknown level ids are ignored.
        /// </summary>
        public void UpdateGFloorSettingInfo(int nLevelID, List<ElementSetNode> oFloorSetInfo)
        {
            if (floorSettingInfoTable.ContainsKey(nLevelID))
            {
                floorSettingInfoTable[nLevelID] = oFloorSetInfo;
            }
        }


        /// <summary>
        /// Gives each listed level its own cloned list. Ids not yet in the table are added, because
        /// the indexer inserts missing keys. Save is set even when oLevelIds is empty.
        /// </summary>
        public void CopyGFloorSetInfoToAllGFloor(List<int> oLevelIds, List<ElementSetNode> oFloorSetInfos)
        {
            foreach (int id in oLevelIds)
            {
                floorSettingInfoTable[id] = CloneFloorSetting(oFloorSetInfos);
            }

            Save = true;
        }

        /// <summary>
        /// 每层允许有自己的左键取值
        /// </summary>
        private List<ElementSetNode> CloneFloorSetting(IList<ElementSetNode> oElementSetNodes)
        {
            List<ElementSetNode> result = new List<ElementSetNode>();
            foreach (ElementSetNode oNode in oElementSetNodes)
            {
                result.Add(oNode.Clone());
            }
            return result;
        }

        #region Read or write data  to document
        /// <summary>
        /// 合并模型关联中的所有标高信息
        /// </summary>
        public IList<RFloor> CombainLevels(List<int> linkIds)
        {
            // This local list shadows the RFloors property, so the stored levels stay untouched
            // until BuildRFloor copies this result in.
            List<RFloor> RFloors = new List<RFloor>();
            foreach (RevitData rd in RevitModel.Current().RevitDataCollection)
            {
                // Host-document levels are always taken; a linked document contributes only when
                // its UniqueID is in linkIds.
                if (rd.Document.IsLinked && !linkIds.Contains(rd.UniqueID))
                    continue;
                foreach (RFloor floor in rd.Levels)
                {
                    // A level within 0.001 of an elevation already kept is dropped, so the first
                    // document in RevitDataCollection order wins; for levels at 10.0 and 10.0005,
                    // only the first one seen is kept.
                    if (RFloors.Exists(cur => Math.Abs(cur.Elevation - floor.Elevation) < 0.001))
                        continue;
                    // Only linked levels get the owning document's id here; host levels keep their
                    // existing RevitDataId, which becomes part of the selection key.
                    if (rd.Document.IsLinked)
                        floor.RevitDataId = rd.UniqueID;
                    RFloors.Add(floor);
                }
            }
            return RFloors;
        }

        public void BuildRFloor(List<int> linkIds)
        {
            // When the merge yields no levels, the previous levels, selection and settings stay as
            // they were and storage is not read.
            IList<RFloor> floors = CombainLevels(linkIds);
            if (floors.Count > 0)
            {
                RFloors.Clear();
                RFloors.AddRange(floors);
                ReadFromDcoument();
            }
        }

        public void BuildGFloor()
        {
            // Sorts ascending by elevation while refilling the same list object, since callers
            // hold the RFloors reference.
            List<RFloor> rfloors = new List<RFloor>(RFloors);
            RFloors.Clear();
            foreach (RFloor floor in rfloors.OrderBy(floor => floor.Elevation))
            {
                RFloors.Add(floor);
            }
            GFloors.Clear();
            // Only selected levels become geometry floors; with none selected, the else branch
            // runs over an empty list and GFloors stays empty.
            List<RFloor> objTemp = RFloors.Where(e => e.Selected).ToList();
            if (objTemp.Count == 1) //仅有一个几何层就生成一个基础层和顶层
            {
                // A single selected level becomes order 1 with a fixed 3 m height at its own
                // elevation, plus an order 0 foundation 3 m lower; a level at 0 gives floors at 0
                // and -3.
                GFloor toPGFloor = new GFloor(objTemp[0].Name, 1, 3, 1);
                toPGFloor.Elevation = Math.Round(objTemp[0].Elevation * SCALE, 3);

                GFloor oGFloor = new GFloor("Foundation Floor", 0, 3, 1);
                oGFloor.Elevation = Math.Round(objTemp[0].Elevation * SCALE - 3, 3);

                toPGFloor.RevitId = objTemp[0].Id;
                AddGFloor(toPGFloor);
                // RevitId -1 marks the foundation, which has no Revit level; AddGFloor keys its
                // settings under -1.
                oGFloor.RevitId = (-1);
                AddGFloor(oGFloor);
            }
            else
            {
                //找到负0标高的文件夹个数
                int JSum = 0;
                // JSum becomes the index of the first level at or above zero, within 1e-6; if
                // every level is below zero it stays 0. Elevations -20, -10, 0, 12 give JSum 2.
                for (int i = 0; i < objTemp.Count; i++)
                {
                    if (Math.Abs(objTemp[i].Elevation - 0) < Math.Pow(10, -6) || objTemp[i].Elevation > 0)
                    {
                        JSum = i;
                        break;
                    }
                }

                //导出的层数,上层
                int JCSum = 1;
                //下层
                int XCSum = JSum;

                // Walks the levels bottom-up. Levels below JSum get negative orders rising to -1,
                // and JSum and above get 1, 2 and so on. Each height is the metre gap to the next
                // level, except the top one, which is fixed at 3. Tracing -20, -10, 0, 12: the
                // foundation sits at -9.096, orders -2 and -1 have height 3.048, order 1 at 0 has
                // height 3.658, and order 2 at 3.658 has height 3.
                for (int i = 0; i < objTemp.Count; i++)
                {
                    if (i == 0)
                    {
                        // The foundation is added once, on the first pass, 3 m below the lowest
                        // selected level.
                        GFloor oGFloor = new GFloor("Foundation Floor", 0, 3, 1);
                        oGFloor.Elevation = Math.Round(objTemp[0].Elevation * SCALE - 3, 3);
                        oGFloor.RevitId = (-1);
                        AddGFloor(oGFloor);
                    }
                    // When every level is below zero, JSum is 0, so this branch never runs and the
                    // lowest level gets order 1 like an above-ground floor.
                    if (i < JSum && !(i + 1 > objTemp.Count - 1))
                    {
                        GFloor XGFloor = new GFloor(objTemp[i].Name, -XCSum,
                            Math.Round((objTemp[i + 1].Elevation - objTemp[i].Elevation) * SCALE, 3), 1);
                        XGFloor.Elevation = Math.Round(objTemp[i].Elevation * SCALE, 3);
                        XGFloor.RevitId = objTemp[i].Id;
                        AddGFloor(XGFloor);
                        XCSum--;
                    }
                    else if (i == JSum && !(i + 1 > objTemp.Count - 1))
                    {
                        GFloor JGFloor = new GFloor(objTemp[i].Name, JCSum, Math.Round((objTemp[i + 1].Elevation - objTemp[i].Elevation) * SCALE, 3), 1);
                        JGFloor.Elevation = Math.Round(objTemp[i].Elevation * SCALE, 3);
                        JGFloor.RevitId = objTemp[i].Id;
                        AddGFloor(JGFloor);
                        JCSum++;
                    }
                    else if (i > JSum && i < objTemp.Count - 1 && !(i + 1 > objTemp.Count - 1))
                    {
                        GFloor JFloor = new GFloor(objTemp[i].Name, JCSum, Math.Round((objTemp[i + 1].Elevation - objTemp[i].Elevation) * SCALE, 3), 1);
                        JFloor.Elevation = Math.Round(objTemp[i].Elevation * SCALE, 3);
                        JFloor.RevitId = objTemp[i].Id;
                        AddGFloor(JFloor);
                        JCSum++;
                    }
                    else if (i == objTemp.Count - 1)
                    {
                        GFloor JFloor = new GFloor(objTemp[i].Name, JCSum, 3, 1);
                        JFloor.Elevation = Math.Round(objTemp[i].Elevation * SCALE, 3);
                        JFloor.RevitId = objTemp[i].Id;
                        AddGFloor(JFloor);
                        JCSum++;
                    }
                }
            }
            // Floors from the multi-level branch were added bottom-up and are reversed to
            // top-down. A count of two only comes from the single-level branch, which already
            // added the top floor first.
            if (GFloors.Count != 2)
            {
                GFloors.Reverse();
            }
            // The level list, kept ascending during the build, is re-sorted with
            // RFloor.OrderByBigger once the geometry floors exist.
            rFloors.Sort(RFloor.OrderByBigger);
        }

        /// <summary>
        /// Keys are turned into strings because JavaScriptSerializer serializes only dictionaries
        /// with string keys; ReadFromDcoument turns them back with Convert.ToInt32. The level
        /// selection is not written here.
        /// </summary>
        public void WriteFloorSetInfoStorage(string floorType)
        {
            Document doc = RevitModel.Current().CurDocument;

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            Dictionary<string, List<ElementSetNode>> toWriteObject =
                floorSettingInfoTable.Keys.ToDictionary(id => id.ToString(), id => floorSettingInfoTable[id]);
            string elementSetInfo = serializer.Serialize(toWriteObject);
            RevitModel.Current().DocStorager.SetFloorSetInfo(elementSetInfo);
            RevitModel.Current().DocStorager.SetFloorType(floorType);
        }

        /// <summary>
        /// Rebuilds the selection table with the same "RevitDataId,Id" key that ReadFromDcoument
        /// matches; a later duplicate key overwrites an earlier one.
        /// </summary>
        public void UpdateCurSelectState(List<RFloor> listRFloors)
        {
            levelSelectTable.Clear();
            foreach (RFloor rf in listRFloors)
            {
                string key = rf.RevitDataId + "," + rf.Id;
                levelSelectTable[key] = rf.Selected;
            }
        }

        /// <summary>
        /// Any exception ends the read quietly and leaves in place whatever steps had already run,
        /// such as applied selection flags.
        /// </summary>
        public void ReadFromDcoument()
        {
            try
            {
                Document doc = RevitModel.Current().CurDocument;

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                string elementSetInfo = string.Empty;

                Dictionary<string, bool> result = RevitModel.Current().DocStorager.GetChooseRFloor();
                // With no stored selection, a default one is computed. Otherwise the stored flags
                // are applied by key, and levels absent from storage keep their current Selected
                // value.
                if (result == null)
                {
                    SetFloorSelect();
                }
                else
                {
                    foreach (RFloor floor in rFloors)
                    {
                        string key = string.Format("{0},{1}", floor.RevitDataId, floor.Id);
                        if (result.ContainsKey(key))
                        {
                            floor.Selected = result[key];
                        }
                    }
                }

                elementSetInfo = RevitModel.Current().DocStorager.GetFloorSetInfo();
                // CurFloorType is overwritten with whatever storage returns, even when the
                // settings text is empty.
                CurFloorType = RevitModel.Current().DocStorager.GetFloorType();
                if (!string.IsNullOrEmpty(elementSetInfo))
                {
                    var dicFloorSetInfo = serializer.Deserialize<Dictionary<string, List<ElementSetNode>>>(elementSetInfo);
                    if (dicFloorSetInfo != null)
                    {
                        // The in-memory table is replaced only when the stored one has entries and
                        // its first list is non-empty; otherwise the existing table, including any
                        // seeded defaults, is kept.
                        if (dicFloorSetInfo.Values.Count > 0 && dicFloorSetInfo.Values.First().Count > 0)
                            floorSettingInfoTable =
                                dicFloorSetInfo.Keys.ToDictionary(id => Convert.ToInt32(id), id => dicFloorSetInfo[id]);
                    }
                }
                //更新界面上保存数据
                levelSelectTable.Clear();
                // Rebuilt from the final flags, so the interface sees restored and default
                // selections alike.
                foreach (RFloor rf in rFloors)
                {
                    string key = rf.RevitDataId + "," + rf.Id;
                    levelSelectTable[key] = rf.Selected;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Default selection: takes levels in ascending order and selects one when its gap from the
        /// last selected level, times ProjectSetting.LinearScale / 1000, exceeds 0.5. Levels that
        /// fail the test keep their prior Selected value rather than being cleared.
        /// </summary>
        private void SetFloorSelect()
        {
            List<RFloor> rfloors = new List<RFloor>(RFloors);
            RFloors.Clear();
            foreach (RFloor floor in rfloors.OrderBy(floor => floor.Elevation))
            {
                RFloors.Add(floor);
            }
            // Starting at double.MinValue lets the lowest level pass the gap test. A skipped level
            // does not move the reference, so the next gap is measured from the last selected
            // level.
            double lastFloor = double.MinValue;
            foreach (RFloor floor in RFloors)
            {
                if ((floor.Elevation - lastFloor) * ProjectSetting.LinearScale / 1000 > 0.5)
                {
                    floor.Selected = true;
                    lastFloor = floor.Elevation;
                }
            }
            // This is an exact comparison with 0, so a level at 0.0001 does not count. When a zero
            // level exists it is forced on, and the highest level below zero is turned off if its
            // scaled elevation is above -0.5.
            int zeroElevation = RFloors.Count(e => e.Elevation.Equals(0));
            if (zeroElevation != 0)
            {
                RFloor zeroFloor = RFloors.FirstOrDefault(e => e.Elevation.Equals(0));
                if (zeroFloor != null)
                    zeroFloor.Selected = true;
                List<RFloor> lessZero = RFloors.Where(e => e.Elevation < 0).ToList();
                double maxZero = double.MinValue;
                RFloor floorLessZero = null;
                foreach (RFloor floor in lessZero)
                {
                    if (floor.Elevation > maxZero)
                    {
                        maxZero = floor.Elevation;
                        floorLessZero = floor;
                    }
                }
                if (floorLessZero != null)
                    if (floorLessZero.Elevation * ProjectSetting.LinearScale / 1000 > -0.5)
                        floorLessZero.Selected = false;
            }
        }
        #endregion
    }
}
