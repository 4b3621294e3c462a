/*
 * Prepares an export without user input, in the order fixed by Auto_Export: project information,
 * floors and the standard first floor, conversion rules per family symbol, floor membership of
 * each element, the export selection, and finally document storage. The class holds no state of
 * its own. Every step reads and writes the shared singletons RevitModel.Current() and
 * FloorModel.Current(), so each step depends on what earlier ones left there. GetRowData and
 * GetWallNormerixType hold the keyword rules that map a symbol to a category, type and concrete
 * grade.
 */
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCControls.Test
{
    public class AutoExport
    {
        #region 生成工程信息
        /// <summary>
        /// Builds a new project info table and replaces the existing one. An unsaved document has
        /// an empty PathName, which yields an empty name and the fallback. Linked models are listed
        /// by UniqueID and joined with commas.
        /// </summary>
        public void Auto_ProjectInfoSetting()
        {
            string projectName = System.IO.Path.GetFileNameWithoutExtension(RevitModel.Current().CurDocument.PathName);
            if (string.IsNullOrEmpty(projectName))
            {
                projectName = "工程1";
            }
            var linkIds = new List<int>();
            foreach (RevitData rData in RevitModel.Current().RevitDataCollection)
            {
                if (rData.Document.IsLinked)
                {
                    linkIds.Add(rData.UniqueID);
                }
            }

            string linkIdString = "";
            foreach (int linkId in linkIds)
            {
                linkIdString += linkId + ",";
            }
            // The loop leaves a comma after every id: links 3 and 7 give "3,7," and trimming gives
            // "3,7". With no links the result is an empty string.
            linkIdString = linkIdString.TrimEnd(',');

            Dictionary<string, string> dSource = new Dictionary<string, string>();
            dSource.Add("ProjectName", projectName);
            // Structure type, seismic grade and intensity are fixed codes; only eaves height and
            // ground elevation come from ProjectSetting.
            dSource.Add("StructureType", "0");
            dSource.Add("AseismicGrade", "2");
            dSource.Add("EavesHeight", ProjectSetting.EavesHeight.ToString());
            dSource.Add("ProtectedIntensity", "1");
            dSource.Add("GroundElev", ProjectSetting.GroundElev.ToString());
            dSource.Add("LinkIds", linkIdString);
            RevitModel.Current().ProjectInfoSettingTable = dSource;
        }
        #endregion

        #region 自动生成楼层
        /// <summary>
        /// Picks the standard first floor only while the current RevitData has no floor membership
        /// yet, and otherwise returns null. Among all GFloors except those sharing the last floor's
        /// RevitId, it takes the elevation nearest zero: elevations -3, 0.2, 4, 8 with 8 last give
        /// 0.2. On a tie the strict &lt; keeps the earlier floor. A single floor leaves nothing to
        /// pick, and any exception also returns null.
        /// </summary>
        private GFloor GetInitFirstFloor()
        {
            try
            {
                List<GFloor> belongTableFloorTag = RevitModel.Current().CurRevitData.FloorBelongTable.Keys.ToList();
                if (belongTableFloorTag.Count == 0)
                {
                    double dSec = double.MaxValue;
                    GFloor rStdFirst = null;
                    List<GFloor> tList = new List<GFloor>();
                    foreach (GFloor floor in FloorModel.Current().GFloors)
                    {
                        if (floor.RevitId != FloorModel.Current().GFloors.Last().RevitId)
                        {
                            tList.Add(floor);
                        }
                    }
                    foreach (GFloor floor in tList)
                    {
                        if (Math.Abs(floor.Elevation) < dSec)//距离当前层高绝对值最小
                        {
                            dSec = Math.Abs(floor.Elevation);
                            rStdFirst = floor;
                        }
                    }
                    return rStdFirst;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Sets oGFloor.FirstFloor to true and returns true for the first floor; it never sets the
        /// flag back to false. With no membership yet, a floor matches when its RevitId equals the
        /// candidate's, and a null candidate ends in the catch with false. Otherwise the flag is
        /// copied from the table key with the same RevitId, so an earlier choice carries over to
        /// rebuilt floors.
        /// </summary>
        private bool IsFirstFloor(GFloor oGFloor, GFloor gFloor)
        {
            try
            {
                bool ret = false;
                List<GFloor> belongTableFloorTag = RevitModel.Current().CurRevitData.FloorBelongTable.Keys.ToList();
                if (belongTableFloorTag.Count == 0)
                {
                        if (oGFloor.RevitId == gFloor.RevitId)
                        {
                            oGFloor.FirstFloor = true;//自动设置标准层 
                            return true;
                        }
                }
                else
                {
                    GFloor floor = belongTableFloorTag.FirstOrDefault(o => o.RevitId == oGFloor.RevitId);
                    if (floor != null)
                    {
                        if (floor.FirstFloor)
                        {
                            oGFloor.FirstFloor = true;
                            ret = true;
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Rebuilds floors from the document and its links, then the GFloors, then marks the first
        /// floor. UpdateCurSelectState receives the Revit floors sorted from highest to lowest
        /// elevation; OrderByDescending is stable, so equal elevations keep their order. With no
        /// GFloors, first-floor marking is skipped.
        /// </summary>
        public void Auto_SetFloor()
        {
            FloorModel.Current().BuildRFloor(RevitController.GetDocLinkIds());
            List<RFloor> tList = new List<RFloor>();
            tList.AddRange(FloorModel.Current().RFloors);
            FloorModel.Current().RFloors.Clear();
            FloorModel.Current().RFloors.AddRange(tList);
            tList.Clear();

            foreach (RFloor rfloor in FloorModel.Current().RFloors.OrderByDescending(//从顶到底
                                                                floor => floor.Elevation))
                tList.Add(rfloor);
            FloorModel.Current().UpdateCurSelectState(tList);
            FloorModel.Current().BuildGFloor();
            var gFloors = FloorModel.Current().GFloors;
            if (gFloors.Count == 0)
                return;
            // The candidate is chosen once, before the loop, so every floor is compared against
            // the same one.
            var stdFirst = GetInitFirstFloor();
            for (int i = 0; i < gFloors.Count; i++)
            {
                var floor = gFloors[i];
                IsFirstFloor(floor, stdFirst);
            }
        }
        #endregion

        #region 自动构建族的构建规则
        /// <summary>
        /// Resolves the Normerix category, type and concrete grade for one family symbol through
        /// the ref parameters; any value not assigned keeps what the caller passed. A stored type
        /// is reused unless it is empty or isUpdated is true. In that case it is derived again from
        /// the first element's category, family and symbol names plus any additional keywords. A
        /// symbol missing from NORMERIXTypeTable gets the custom defaults only for GMP.
        /// </summary>
        public void GetRowData(RevitData revitData, FamilyTag symbolTag, List<string> concGrades, ref string revitMaterial,
                 ref string normerixCategory, ref string normerixType, ref string normerixMaterial, bool isUpdated)
        {
            bool isCustomCategory = false;
            if (revitData.NORMERIXTypeTable.ContainsKey(symbolTag))
            {
                normerixType = revitData.NORMERIXTypeTable[symbolTag];
                if (string.IsNullOrEmpty(normerixType) || isUpdated)
                {
                    //选中族
                    if (revitData.SymbolTable.ContainsKey(symbolTag) && revitData.SymbolTable[symbolTag].Count > 0)
                    {
                        Autodesk.Revit.DB.Element element = revitData.SymbolTable[symbolTag].ElementAt(0);
                        FamilyTag familyTag = RevitController.Family(element);
                        FamilyTag categoryTag = RevitController.Category(element);
                        HashSet<string> hasAdditional = new HashSet<string>();
                        if (revitData.AdditionalTable.ContainsKey(symbolTag))
                        {
                            hasAdditional = revitData.AdditionalTable[symbolTag];
                        }
                        normerixType = KeywordUtil.GetNORMERIXType(categoryTag.Name, familyTag.Name, symbolTag.Name, hasAdditional.ToArray());

                    }
                }
                // This call sets isCustomCategory, which decides below whether a material and
                // grade are chosen.
                normerixCategory = Utility.GetNormerixCategory(normerixType, ref isCustomCategory);

                if (RevitModel.Current().ProductType == "GMP")
                {
                    // For GMP an empty type becomes "自定义点", which then always maps to the "自定义"
                    // category, whatever the lookup above returned.
                    normerixType = normerixType == string.Empty ? "自定义点" : normerixType;
                    if (string.Compare(normerixType, "自定义点", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        normerixCategory = "自定义";
                        isCustomCategory = true;
                    }
                }
            }
            else
            {
                if (RevitModel.Current().ProductType == "GMP")
                {
                    normerixCategory = "自定义";
                    normerixType = "自定义点";
                    isCustomCategory = true;
                }
            }

            //自定义的构件才需要手动设置材料编号及混凝土等级
            if (isCustomCategory && revitData.SymbolTable.ContainsKey(symbolTag))
            {
                // Only custom-category symbols get a material; a symbol with no elements keeps the
                // revitMaterial the caller passed.
                HashSet<Autodesk.Revit.DB.Element> symbolElements = revitData.SymbolTable[symbolTag];
                if (symbolElements.Count > 0)
                revitMaterial = ElementTransUtility.GetMaterial(symbolElements.First());

                // The grade is looked for in the symbol name, then the Revit material, then the
                // type without the grade list. If all of these fail, the first entry of concGrades
                // is used, so that list must not be empty on this path.
                normerixMaterial = Utility.MatchConcGrade(symbolTag.Name, concGrades);

                if (string.IsNullOrEmpty(normerixMaterial))
                {
                    normerixMaterial = Utility.MatchConcGrade(revitMaterial, concGrades);

                    if (string.IsNullOrEmpty(normerixMaterial))
                    {
                        normerixMaterial = Utility.MatchConcGrade(normerixType);
                        if (string.IsNullOrEmpty(normerixMaterial))
                            normerixMaterial = concGrades.First();
                    }
                }
            }

            //墙还需要通过材料进行两次区分，区分砌体墙和剪力墙
            if (normerixCategory == "墙")
            {
                // The wall type is refined from the symbol name and the material found above, so
                // this has to run after the material step.
                GetWallNormerixType(symbolTag.Name, revitMaterial, ref normerixType);
            }

            // A custom type keeps its grade only if the material or the symbol name contains "混凝土"
            // or "砼"; otherwise the grade is cleared.
            if (normerixType.Contains("自定义") && !revitMaterial.Contains("混凝土") && !revitMaterial.Contains("砼")
                && !symbolTag.Name.Contains("混凝土") && !symbolTag.Name.Contains("砼"))
            {
                normerixMaterial = "";
            }
        }
        /// <summary>
        /// Refines a wall type by matching keyword lists against the symbol name first and the
        /// material second. A name matching only one list leaves normerixType unchanged. A name
        /// matching both gives "砌体墙": "砼砌块" contains "砼" and "砼砌块". A name matching neither leaves
        /// the choice to the material, and the masonry check runs last and wins there: "混凝土砌体"
        /// matches "混凝土" and then "混凝土砌体", ending as "砌体墙".
        /// </summary>
        private void GetWallNormerixType(string familyName, string revitMaterial, ref string normerixType)
        {
            List<string> ShearWall = new List<string>() { "剪力墙", "混凝土", "砼" };
            List<string> Brick = new List<string>() { "黏土砖", "多孔砖", "空心砖", "蒸压粉煤灰砖", "蒸压灰砂砖", "砌块", "混凝土砌体", "砼砌块" };
            bool IsShearWall = ShearWall.Any(force => familyName.Contains(force));
            bool IsBrick = Brick.Any(brick => familyName.Contains(brick));
            if (!IsShearWall && !IsBrick)
            {
                foreach (string shearWall in ShearWall)
                {
                    if (revitMaterial.Contains(shearWall))
                    {
                        normerixType = "剪力墙";
                        break;
                    }
                }
                foreach (string brick in Brick)
                {
                    if (revitMaterial.Contains(brick))
                    {
                        normerixType = "砌体墙";
                        break;
                    }
                }
            }
            if ((IsShearWall))
            {
                if (IsBrick)
                {
                    normerixType = "砌体墙";
                }
            }
        }
        #endregion

        #region 自动平法转化
        /// <summary>
        /// Derives conversion info for every family symbol of every model and overwrites earlier
        /// entries. Concrete codes become grade names with a C prefix, so 30 gives "C30". Families
        /// in CategoryTable without a FamilyTable entry are skipped. Because isUpdated is false, a
        /// non-empty stored type is reused.
        /// </summary>
        public void Auto_TransElement()
        {
            List<string> concGrades = new List<string>();
            List<int> codes = FloorModel.Current().ConcreteCode;
            foreach (int code in codes)
            {
                concGrades.Add("C" + code);
            }
            int count = RevitModel.Current().RevitDataCollection.Count;//模型总数

            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                foreach (KeyValuePair<FamilyTag, HashSet<FamilyTag>> pair in revitData.CategoryTable)
                {
                    foreach (FamilyTag familyTag in pair.Value)
                    {
                        if (!revitData.FamilyTable.ContainsKey(familyTag))
                            continue;
                        HashSet<FamilyTag> familySymbolTags = revitData.FamilyTable[familyTag];
                        foreach (FamilyTag symbolTag in familySymbolTags)
                        {
                            string revitMaterial = "";
                            string normerixType = "";
                            string normerixCategory = "";
                            string normerixMaterial = "";
                            GetRowData(revitData, symbolTag, concGrades,
                                 ref revitMaterial, ref normerixCategory, ref normerixType, ref normerixMaterial
                                                             , false);
                            ElementTransInfo transInfo = new ElementTransInfo();
                            transInfo.IsTrans = true;
                            transInfo.OriginalMaterial = revitMaterial;
                            transInfo.NormerixCategory = normerixCategory;
                            transInfo.NormerixType = normerixType;
                            transInfo.ConcGrade = normerixMaterial;
                            revitData.ElementTransData[symbolTag] = transInfo;
                            // Writing the type back means later calls reuse it unless it is empty
                            // or an update is forced.
                            revitData.NORMERIXTypeTable[symbolTag] = transInfo.NormerixType;
                        }
                    }
                }
            }
        }
        #endregion

        #region 楼层拆分
        /// <summary>
        /// Rebuilds, for each model, the floors every element belongs to, as element integer ids
        /// keyed by GFloor. Whatever values are stored, BreakByFloor ends up true and
        /// FloorBelongValue 0.5, because the two constant assignments come after the reads. The
        /// floor manager is initialised from the GFloors built by Auto_SetFloor, so that step must
        /// run first.
        /// </summary>
        public void Auto_TransFloor()
        {
            //柱体切割
            RevitModel.Current().BreakByFloor = RevitModel.Current().DocStorager.GetIsSplitColumn();
            //一柱划属设置
            double dBelong = RevitModel.Current().DocStorager.GetFloorSplitSetVal();
            if (dBelong > 0)
            {
                RevitModel.Current().FloorBelongValue = dBelong;
            }
            RevitModel.Current().BreakByFloor = true;
            RevitModel.Current().FloorBelongValue = 0.5;
            RevitExport.FENSALIX.GFloorManager.Instance().Init(FloorModel.Current().GFloors);
            // The progress maximum counts symbol entries, not elements, matching the single Step
            // per symbol below.
            int nCount = 0;
            foreach (var rData in RevitModel.Current().RevitDataCollection)
            {
                foreach (var node in rData.SymbolTable)
                {
                    nCount += 1;
                }
            }
            global::ModelCheck.ProgressBarForm formProgressBar = new global::ModelCheck.ProgressBarForm();
            formProgressBar.Text = "楼层转化";
            formProgressBar.Max = nCount;
            formProgressBar.Min = 0;
            formProgressBar.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            formProgressBar.Show();
            foreach (var rData in RevitModel.Current().RevitDataCollection)
            {
                rData.FloorBelongTable.Clear();
                foreach (var rNode in rData.SymbolTable)
                {
                    try
                    {
                        var vector = rNode.Value;
                        var tSFG = rNode.Key;
                        foreach (Autodesk.Revit.DB.Element oRE in vector)
                        {

                            // An element can span several floors. Each returned floor gets the
                            // element's id, and the HashSet lists it only once per floor.
                            List<GFloor> ranges = GfcFloorRangeManager.GetRanges(oRE, rData, RevitModel.Current().FloorBelongValue);
                            foreach (GFloor oC in ranges)
                            {
                                if (rData.FloorBelongTable.ContainsKey(oC))
                                {
                                    rData.FloorBelongTable[oC].Add(oRE.Id.IntegerValue);
                                }
                                else
                                {
                                    var fList = new HashSet<int>(); fList.Add(oRE.Id.IntegerValue);
                                    rData.FloorBelongTable[oC] = fList;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    // The step sits outside the try, so the bar still advances when a symbol fails
                    // partway, and that symbol's remaining elements stay unassigned.
                    formProgressBar.Step(1);

                }
                // Every floor known to the manager gets an entry, possibly empty, so later lookups
                // by floor always find a key.
                foreach (GFloor gFloor in RevitExport.FENSALIX.GFloorManager.Instance().GFloors)
                {
                    if (!rData.FloorBelongTable.ContainsKey(gFloor))
                    {
                        rData.FloorBelongTable[gFloor] = new HashSet<int>();
                    }
                }
            }
            formProgressBar.Close();
        }
        #endregion

        #region  自动设置导出的族
        /// <summary>
        /// Selects every element of every symbol for export, replacing each model's previous
        /// selection.
        /// </summary>
        public void Auto_SetExportElement()
        {
            foreach (var revitData in RevitModel.Current().RevitDataCollection)
            {
                revitData.SelectElement.Clear();
                revitData.SelectElement.Clear();
                var hList = new HashSet<Autodesk.Revit.DB.Element>(ElementComparer.Comparer);
                foreach (var sNode in revitData.SymbolTable)
                {
                    revitData.SelectElement.AddRange(sNode.Value);
                }
            }
        }
        #endregion

        #region 写入到RevitDoc中
        /// <summary>
        /// Saves the floor settings under the fixed label "全部标高" and then the universal extended
        /// data to the document storage.
        /// </summary>
        void WriteRevitDoc()
        {
            FloorModel.Current().WriteFloorSetInfoStorage("全部标高");
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
        }
        #endregion

        #region 生成出口文件
        //生成出口文件
        public void Auto_Export()
        {
            // The order matters. Auto_TransFloor initialises the floor manager from the GFloors
            // built here, and SetNORMERIXTypeTable runs after Auto_TransElement has filled
            // NORMERIXTypeTable. Auto_SetFloor reads FloorBelongTable before Auto_TransFloor
            // clears and rebuilds it. Storage is written last, from the finished state.
            Auto_ProjectInfoSetting();
            Auto_SetFloor();
            Auto_TransElement();
            RevitModel.Current().DocStorager.SetNORMERIXTypeTable();
            RevitModel.Current().DocumentChanged = false;
            RevitModel.Current().RevitLinks.Clear();
            ParentChildShip.Current().BuildParentChildShip(RevitModel.Current().RevitDataCollection);
            Auto_TransFloor();
            Auto_SetExportElement();
            WriteRevitDoc();
        }
        #endregion
    }
}
