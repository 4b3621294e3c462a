/*
 * Keeps the add-in's settings and analysis state for one Revit document in extensible storage,
 * inside one DataStorage element whose name depends on the current product type. The constructor
 * pairs four storage names with schema GUID strings, picks one name, and finds or creates the
 * DataStorage element with that name. WriteUniversalExtendData collects every value from
 * RevitModel and FloorModel and turns each into a string, using JSON for collections. It writes
 * them all as one dictionary under the base class's main field. Each field setter then reads that
 * whole dictionary back, replaces one entry and writes it all again, and each field getter reads
 * one entry and parses it. Single-field updates therefore have no effect until a full write has
 * run.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCModel.DataStorager
{
    /// <summary>
    /// Revit文档数据存储
    /// </summary>
    public class DocumentStoragerMananger : StoragerBase
    {
        #region 字段定义

        /// <summary>
        /// Storage name used when the product type is "GMP". It is both the DataStorage element
        /// name and a key of SchemaNameGuidPair, and it stays empty when the constructor receives a
        /// null document.
        /// </summary>
        private string DBSchemaName = string.Empty;

        /// <summary>
        /// Storage name for the "GQI" product type, assigned in the constructor.
        /// </summary>
        private string DBSchemaName_GQI = string.Empty;

        /// <summary>
        /// Storage name for the "DORLETOR" product type, assigned in the constructor.
        /// </summary>
        private string DBSchemaName_DORLETOR = string.Empty;

        /// <summary>
        /// Storage name for the "GGJ" product type, assigned in the constructor.
        /// </summary>
        private string DBSchemaName_GGJ = string.Empty;

        //主数据库中字段的名称
        private const string ProjectSetFieldName = "工程设置";

        /// <summary>
        /// These constants are keys of the single string dictionary stored under _mainFieldName.
        /// Documents already saved hold their entries under exactly these texts, so changing one
        /// makes its stored value unreachable, and the matching setter stops writing because it
        /// only updates keys that are already present.
        /// </summary>
        private const string IsFirstOpenFieldName = "是否为第一次进入工程";

        private const string WallFaceSetFieldName = "墙面特殊判断的设定值";

        private const string FloorFaceSetFieldName = "楼地面特殊判断的设定值";

        private const string FloorSplitSetFieldName = "楼层拆分的设定值";

        /// <summary>
        /// Holds bool.ToString text; GetIsSplitColumn reads a missing or empty entry as true.
        /// </summary>
        private const string IsSplitColumnFieldName = "柱是否拆分";

        private const string IsDocumentChangedFieldName = "文档是否发生了改变";

        /// <summary>
        /// Holds the JSON of RevitModel's ChildParentTable, a string-to-string map.
        /// </summary>
        private const string ParentChildRelationFieldName = "父子关系";

        private const string WallAttachElementFieldName = "墙相关的父子关系";

        /// <summary>
        /// Holds JSON of a map from string keys to int lists.
        /// </summary>
        private const string NoParentElementFieldName = "图元无主体的错误信息";

        /// <summary>
        /// Holds JSON of a two-level map: UniqueID text, then the JSON of a FamilyTag mapped to the
        /// JSON of its ElementTransInfo.
        /// </summary>
        private const string ElementTransDataFieldName = "构件转化界面信息";

        private const string ExportReportNumFieldName = "导出报告构件数量的数据";

        private const string ExportReportDataFieldName = "导出报告数据";

        /// <summary>
        /// Holds the JSON-inside-JSON list text built by GetExportElementDataStr, or an empty
        /// string when no selection was stored.
        /// </summary>
        private const string ExportElementDataFieldName = "导出界面用户选择的构件";

        private const string ExportFloorDataFieldName = "导出界面用户选择的楼层";

        /// <summary>
        /// Holds JSON of UniqueID text, then the JSON of a GFloor mapped to the JSON of an int
        /// list.
        /// </summary>
        private const string FloorBelongDataFieldName = "楼层归属数据";

        //下面的表存储的是修改构件类别的结果
        private const string GLDTypeTableFieldName = "文档存储的映射关系";

        /// <summary>
        /// Holds JSON of UniqueID text, then the JSON of a FamilyTag mapped to an int.
        /// WriteUniversalExtendData writes an empty string here when RevitDataCollection has no
        /// entries.
        /// </summary>
        private const string SymbolVisibleTableFieldName = "构件显隐用户选定显示的Revit类别";

        private const string FloorVisibleTableFieldName = "构件显隐用户选定显示的楼层";

        /// <summary>
        /// Holds JSON of FloorModel's FloorSettingInfoTable with each key replaced by its ToString
        /// text.
        /// </summary>
        private const string FloorSetInfoFieldName = "楼层配置信息";

        private const string ProjectIdFieldName = "工程ID";

        private const string RFloorTypeFieldName = "当前选择是建筑标高还是结构标高";

        private const string LSResultFieldName = "全部检查结果";

        /// <summary>
        /// Holds JSON of a string-to-string map, or an empty string when GetGraphicTable found
        /// nothing at write time.
        /// </summary>
        private const string GraphicTableFieldName = "实体的颜色改变存储";

        private const string IgnoreResultFieldName = "用户忽略项";

        private const string ChosedRFloorFieldName = "用户选择的标高";

        private const string IsFirstAnalysisDataFieldName = "是否是第一次进行模型分析";

        /// <summary>
        /// GetIsIdlingProcessChangedElement reads this entry as false when it is missing or empty.
        /// </summary>
        private const string IsIdlingProcessChangedElementFieldName = "空闲事件是否处理完变化的模型";

        /// <summary>
        /// GetIsIdlingStoreAnalysisDataElement reads this entry as false when it is missing or
        /// empty.
        /// </summary>
        private const string IsIdlingStoreAnalysisDataElementFieldName = "空闲事件是否存储完模型分析数据";

        #endregion

        #region 构造和析构函数

        /// <summary>
        /// With a null document the constructor sets nothing up: the schema names stay empty, and
        /// no storage element is looked up or created.
        /// </summary>
        public DocumentStoragerMananger(Document doc) : base(doc)
        {
            if (null == doc)
            {
                return;
            }
            // The four names are fixed texts. Whichever one is chosen becomes the Name of a
            // DataStorage element, and GetDataStorage finds the element again by that name in
            // later sessions.
            DBSchemaName = "文档数据库";

            DBSchemaName_GQI = "GQI文档数据库";

            DBSchemaName_DORLETOR = "GCL文档数据库";

            DBSchemaName_GGJ = "GGJ文档数据库";

            // The map is built fresh here, before the storage is chosen, and pairs each of the
            // four names with its schema GUID string.
            BuildSchemaMap();

            //指定使用的Schema主信息
            _curMainSchemaName = GetProductSchemaName();

            // Finds the existing DataStorage for the chosen name, or creates one in its own
            // transaction. For an unrecognized product type the name is empty and _curStoreObj
            // ends up null.
            _curStoreObj = CreateDataStorage(_curMainSchemaName, doc);
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// Replaces SchemaNameGuidPair with a new dictionary of the four storage names and their
        /// fixed GUID strings. Dictionary.Add throws on a repeated key, so the four names must stay
        /// distinct.
        /// </summary>
        private void BuildSchemaMap()
        {
            //首先建立所有有可能用到的存储数据的字段

            SchemaNameGuidPair = new Dictionary<string, string>();

            SchemaNameGuidPair.Add(DBSchemaName, "BA4B0B0C-3FDB-49D7-A08D-4793E1CC344D");

            SchemaNameGuidPair.Add(DBSchemaName_GQI, "93856709-B082-4C79-AF96-5C352D74D45B");

            SchemaNameGuidPair.Add(DBSchemaName_DORLETOR, "CF5FD764-93BA-495A-8CAD-3B4B12F3E336");

            SchemaNameGuidPair.Add(DBSchemaName_GGJ, "D222C97F-4EC3-42F4-A5AD-4CDD87BE7987");
        }

        //根据产品的类型得到数据库Schema的名称
        private string GetProductSchemaName()
        {
            // Chooses the storage by RevitModel.Current().ProductType, so one document can hold
            // separate storages for different products, each under its own name and GUID.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    return DBSchemaName_GQI;

                case "DORLETOR":
                    return DBSchemaName_DORLETOR;

                case "GGJ":
                    return DBSchemaName_GGJ;

                case "GMP":
                    return DBSchemaName;
            }
            // Any other product type gives an empty name, which makes CreateDataStorage return
            // null and makes WriteUniversalExtendData return without writing.
            return string.Empty;
        }

        /// <summary>
        /// 得到DataStorage
        /// </summary>
        /// <param name="mainSchemaName"></param>
        /// <param name="curDoc"></param>
        /// <returns></returns>
        private DataStorage GetDataStorage(string mainSchemaName, Document curDoc)
        {
            // An empty name can never match, so null is returned without scanning the document.
            if (string.IsNullOrEmpty(mainSchemaName))
            {
                return null;
            }
            // Scans every DataStorage element in the document and keeps those whose Name equals
            // the requested storage name exactly. When several share the name, the first one the
            // collector yields is used.
            var collector = new FilteredElementCollector(curDoc);
            //查找已有实例
            IEnumerable<DataStorage> existing = collector.OfClass(typeof
                (DataStorage)).Where<Element>(data => data.Name == mainSchemaName).OfType<DataStorage>();
            if (existing.Count() > 0)
            {
                return existing.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// 清除旧版本遗留的数据存储
        /// </summary>
        /// <param name="curDoc"></param>
        public static void ResolveOldVersionConflict(Document curDoc)
        {
            // Prefix of the storage names to clear. The current names such as "文档数据库" and
            // "GQI文档数据库" do not start with it, so StartsWith leaves them alone and matches only
            // names that begin with "数据库".
            var conflictName = "数据库";

            var collector = new FilteredElementCollector(curDoc);
            //查找已有实例
            IEnumerable<DataStorage> existing = collector.OfClass(typeof
                (DataStorage)).Where<Element>(data => data.Name.StartsWith(conflictName)).OfType<DataStorage>();

            if (null == existing)
            {
                return;
            }

            // Erasing schemas changes the document, so the work runs in its own transaction. This
            // static method must therefore be called while no other transaction is open on curDoc.
            var t = new Transaction(curDoc, "清理旧数据");

            try
            {
                t.Start();

                foreach (var e in existing)
                {
                    // Only the first schema GUID attached to each matched element is examined;
                    // other schemas on the same element are left untouched.
                    var guidList = e.GetEntitySchemaGuids();

                    if (null != guidList)
                    {
                        var guid = guidList.FirstOrDefault<System.Guid>();

                        // A GUID that fails the validity check, or one with no schema loaded in
                        // this session, is skipped instead of being treated as an error.
                        if (!SchemaBuilder.GUIDIsValid(guid))
                        {
                            continue;
                        }

                        var schema = Schema.Lookup(guid);

                        if (null == schema)
                        {
                            continue;
                        }

                        // Removes the schema together with all of its entities in the document.
                        // The loop does not delete the DataStorage element itself.
                        Schema.EraseSchemaAndAllEntities(schema, true);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception rolls back the whole cleanup, so either every erase in the loop
                // takes effect or none does.
                if (t.HasStarted())
                {
                    t.RollBack();
                }
            }
            finally
            {
                // On the normal path the transaction is still Started at this point and gets
                // committed. After a rollback its status is no longer Started, so nothing is
                // committed.
                if (t.GetStatus() == TransactionStatus.Started)
                {
                    t.Commit();
                }
            }
        }

        //创建DataStorage
        private DataStorage CreateDataStorage(string mainSchemaName, Document curDoc)
        {
            // An empty name, which comes from an unknown product type, returns null without
            // opening a transaction.
            if (string.IsNullOrEmpty(mainSchemaName))
            {
                return null;
            }

            // Reuses an element created in an earlier session, so this path never gives a document
            // a second storage with the same name.
            DataStorage ds = GetDataStorage(mainSchemaName, curDoc);

            if (null == ds)
            {
                // Creation runs in its own transaction named CreateDataStorage, so the constructor
                // must be called while no other transaction is open on the document.
                Transaction t = new Transaction(curDoc, "CreateDataStorage");

                try
                {
                    t.Start();

                    ds = DataStorage.Create(curDoc);

                    // GetDataStorage matches on this Name later, so it must equal the main schema
                    // name exactly.
                    ds.Name = mainSchemaName;
                }
                catch (System.Exception)
                {
                    if (t.HasStarted())
                    {
                        t.RollBack();
                    }
                }
                finally
                {
                    // Commits only when creation finished; after a rollback the status is no
                    // longer Started.
                    if (t.GetStatus() == TransactionStatus.Started)
                    {
                        t.Commit();
                    }
                }
            }

            return ds;
        }

        /// <summary>
        /// Supplies the entity for the base class. It looks the storage up by name on every call
        /// instead of using _curStoreObj, so a storage element created after construction is still
        /// found. It returns null when either the storage or its entity for the schema is missing.
        /// </summary>
        protected override Entity GetCurObjEntity(Schema schema)
        {
            DataStorage ds = GetDataStorage(_curMainSchemaName, _curDoc);

            if (null == ds)
            {
                return null;
            }

            Entity entity = ds.GetEntity(schema);

            if (null == entity)
            {
                return null;
            }
            return entity;
        }

        #endregion

        #region 各种数据存储方法

        /// <summary>
        /// 向Revit文档里面存储数据
        /// </summary>
        public void WriteUniversalExtendData()

        {
            // Without a storage name, which comes from an unrecognized product type, nothing is
            // collected or written.
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return;
            }

            // Every value goes into one string-to-string dictionary. Plain values use ToString and
            // collections use _json.Serialize, and the getters below parse each entry back the
            // same way.
            Dictionary<string, string> tempData = new Dictionary<string, string>();

            //------------------------------文档保存的数据开始-------------------------

            tempData[ProjectSetFieldName] = _json.Serialize(RevitModel.Current().ProjectInfoSettingTable);

            // bool.ToString gives "True" or "False", which bool.Parse in the matching getters
            // reads back.
            tempData[IsFirstOpenFieldName] = RevitModel.Current().IsFirstSetProject.ToString();

            tempData[WallFaceSetFieldName] = RevitModel.Current().WallRefValue.ToString();

            tempData[FloorFaceSetFieldName] = RevitModel.Current().GroundRefValue.ToString();

            tempData[IsSplitColumnFieldName] = RevitModel.Current().BreakByFloor.ToString();

            tempData[FloorSplitSetFieldName] = RevitModel.Current().FloorBelongValue.ToString();

            tempData[IsDocumentChangedFieldName] = RevitModel.Current().DocumentChanged.ToString();

            // Tables whose parts are not strings are stored as JSON text inside the string
            // dictionary.
            tempData[ParentChildRelationFieldName] = _json.Serialize(RevitModel.Current().ChildParentTable);

            var tttt2 = _json.Serialize(RevitModel.Current().WallAttchElementTable);

            tempData[WallAttachElementFieldName] = tttt2;

            var t = _json.Serialize(RevitModel.Current().NoParentElemTable);

            tempData[NoParentElementFieldName] = t;

            //构件转化界面用户的选择
            Dictionary<string, Dictionary<string, string>> d6 = new Dictionary<string, Dictionary<string, string>>();

            // Per-element tables are keyed by each element data's UniqueID as text. For example,
            // UniqueID 3 with one transform entry becomes "3" mapped to one pair of JSON strings,
            // and GetElementTransData parses "3" back to 3.
            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                int curKey = elementData.UniqueID;

                string curKeyStr = curKey.ToString();

                Dictionary<string, string> tempDict = new Dictionary<string, string>();

                foreach (var e in elementData.ElementTransData)
                {
                    // The key object is serialized to a JSON string so it can serve as a
                    // dictionary key; the getter deserializes it back into a FamilyTag.
                    tempDict[_json.Serialize(e.Key)] = _json.Serialize(e.Value);
                }

                d6[curKeyStr] = tempDict;
            }

            tempData[ElementTransDataFieldName] = _json.Serialize(d6);

            // The report values are not taken from the model. They are read from the current
            // storage and written back unchanged, so they keep whatever SetExportReportNum and
            // SetExportReportData last stored, and they are empty on a first write.
            string reportNum = GetExportReportNum();

            tempData[ExportReportNumFieldName] = reportNum;

            //存储报告
            string reportInfo = GetExportReportData();

            tempData[ExportReportDataFieldName] = reportInfo;

            // The stored export selection is read through GetExportElementData and re-encoded by
            // GetExportElementDataStr, so it is written back in the same nested layout. A null or
            // empty selection becomes an empty string.
            Dictionary<int, HashSet<QCElementInfo>> exportData = GetExportElementData();

            string exportData_STR = string.Empty;

            if (exportData != null && exportData.Count > 0)
            {
                exportData_STR = GetExportElementDataStr(exportData);
            }

            tempData[ExportElementDataFieldName] = exportData_STR;

            //导出界面用户选择的楼层
            List<GFloor> floorData = GetExportFloorData();

            string floorData_STR = string.Empty;

            // A missing or empty floor list is stored as an empty string, which GetExportFloorData
            // reads back as null.
            if (floorData != null && floorData.Count > 0)
            {
                floorData_STR = _json.Serialize(floorData);
            }

            tempData[ExportFloorDataFieldName] = floorData_STR;

            //楼层关系数据
            Dictionary<string, Dictionary<string, string>> d61 = new Dictionary<string, Dictionary<string, string>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                int curKey = elementData.UniqueID;

                Dictionary<string, string> tempDict = new Dictionary<string, string>();

                foreach (var e in elementData.FloorBelongTable)
                {
                    string keyStr = _json.Serialize(e.Key);

                    // The floor's ids are copied into a List<int> before serializing, so
                    // GetFloorBelongData can read them back as List<int> and rebuild a HashSet.
                    List<int> valList = new List<int>();

                    valList.AddRange(e.Value);

                    string valStr = _json.Serialize(valList);

                    tempDict[keyStr] = valStr;
                }

                d61[curKey.ToString()] = tempDict;
            }

            tempData[FloorBelongDataFieldName] = _json.Serialize(d61);

            //------------------------------修改类别的信息开始-------------------------

            //GLD修改类别的数据暂时也放到文档数据中
            Dictionary<string, Dictionary<string, string>> d = new Dictionary<string, Dictionary<string, string>>();

            // Each element data's NORMERIXTypeTable is stored with JSON-serialized keys, and its
            // string values are kept as they are.
            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, string> dt = new Dictionary<string, string>();

                foreach (var kv in elementData.NORMERIXTypeTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d[elementData.UniqueID.ToString()] = dt;
            }

            tempData[GLDTypeTableFieldName] = _json.Serialize(d);

            //存储构件显隐界面的记录信息
            Dictionary<string, Dictionary<string, int>> d2 = new Dictionary<string, Dictionary<string, int>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> dt = new Dictionary<string, int>();

                foreach (var kv in elementData.VData.SymbolVisibleTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d2[elementData.UniqueID.ToString()] = dt;
            }

            string d2_STR = string.Empty;

            // With no entries in RevitDataCollection this table is written as an empty string,
            // while SetSymbolVisibleTable serializes the empty dictionary instead.
            // GetSymbolVisibleTable returns null only for the empty string.
            if (d2.Count > 0)
            {
                d2_STR = _json.Serialize(d2);
            }

            tempData[SymbolVisibleTableFieldName] = d2_STR;

            //存储楼层显隐界面的记录信息
            d2 = new Dictionary<string, Dictionary<string, int>>();

            // d2 is reused for the floor visibility table, so it is first replaced by a new
            // dictionary to keep the symbol entries out of it.
            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> dt = new Dictionary<string, int>();

                foreach (var kv in elementData.VData.FloorVisibleTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d2[elementData.UniqueID.ToString()] = dt;
            }

            string d3_STR = string.Empty;

            if (d2.Count > 0)
            {
                d3_STR = _json.Serialize(d2);
            }
            tempData[FloorVisibleTableFieldName] = d3_STR;

            // The project id is not held in the model here, so whatever SetProjectId last stored
            // is carried over.
            string projectId = GetProjectId();

            tempData[ProjectIdFieldName] = projectId;

            // FloorSettingInfoTable keys are converted with ToString so the table serializes with
            // string keys; a key 7, for example, is stored under "7". If two keys give the same
            // text, ToDictionary throws.
            Dictionary<string, List<ElementSetNode>> floorSetInfo = FloorModel.Current().FloorSettingInfoTable.Keys.ToDictionary(id => id.ToString(), id => FloorModel.Current().FloorSettingInfoTable[id]);

            string floorSetInfo_Str = _json.Serialize(floorSetInfo);

            tempData[FloorSetInfoFieldName] = floorSetInfo_Str;

            // CurFloorType is stored as its raw string with no JSON wrapping, and GetFloorType
            // returns it unchanged.
            tempData[RFloorTypeFieldName] = FloorModel.Current().CurFloorType;

            //保存模型检查的所有结果
            string checkResult = GetCheckResult();

            // The check results, and the ignore list below, are carried over from storage as raw
            // strings.
            tempData[LSResultFieldName] = checkResult;

            Dictionary<string, string> graphicTable = GetGraphicTable();

            // A missing graphic table is stored as an empty string, which GetGraphicTable reads
            // back as null.
            if (graphicTable == null) tempData[GraphicTableFieldName] = string.Empty; else tempData[GraphicTableFieldName] = _json.Serialize(graphicTable);

            string ignoreStr = GetIgnoreCheckResult();

            tempData[IgnoreResultFieldName] = ignoreStr;

            // LevelSelectTable is stored as JSON, and GetChooseRFloor reads it back as a
            // string-to-bool dictionary.
            tempData[ChosedRFloorFieldName] = _json.Serialize(FloorModel.Current().LevelSelectTable);

            tempData[IsFirstAnalysisDataFieldName] = RevitModel.Current().IsFirstAnalysisData.ToString();

            tempData[IsIdlingProcessChangedElementFieldName] = RevitModel.Current().IsIdlingProcessChanged.ToString();

            tempData[IsIdlingStoreAnalysisDataElementFieldName] = RevitModel.Current().IsIdlingStoreAnalysisDataElement.ToString();

            // The whole string dictionary becomes the single value of the base class's main field,
            // so every key defined above exists after this write. The setters below depend on this
            // because they only update keys that are already present.
            Dictionary<string, object> d4 = new Dictionary<string, object>();

            d4[_mainFieldName] = tempData;

            // Hands the wrapped dictionary to the base class to be written under the product's
            // storage name.
            WriteExtensiveData(d4, _curMainSchemaName, true);
        }

        /// <summary>
        /// 读取Revit文档中的额外的数据
        /// </summary>
        /// <returns>存储在Revit文档中额外的数据</returns>
        public Dictionary<string, string> ReadUniversalExtendData()
        {
            // Every field getter and setter starts here, so each call reads the whole stored
            // dictionary again. It returns null when the main field is missing or its value is not
            // a Dictionary<string, string>.
            object obj = GetSpecificFieldValue(_mainFieldName);

            if (null == obj)
            {
                return null;
            }

            // The as cast turns a value of any other type into null, which callers treat the same
            // as nothing stored.
            return obj as Dictionary<string, string>;
        }

        /// <summary>
        /// Like every setter below, it reads the whole dictionary, replaces one entry and writes
        /// everything back through SetExtensiveDataByField. When nothing is stored yet or the key
        /// is absent, the call does nothing and reports nothing.
        /// </summary>
        public void SetProjectSetInfo(IDictionary<string, string> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ProjectSetFieldName))
            {
                data[ProjectSetFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns null when nothing is stored, the key is absent or the value is empty; otherwise
        /// the JSON is parsed into a string-to-string map.
        /// </summary>
        public Dictionary<string, string> GetProjectSetInfo()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ProjectSetFieldName))
            {
                string result = data[ProjectSetFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, string>>(result);
            }

            return null;
        }

        /// <summary>
        /// Stores the flag as "True" or "False" through bool.ToString.
        /// </summary>
        public void SetIsFirstOpen(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsFirstOpenFieldName))
            {
                data[IsFirstOpenFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Defaults to true whenever the value is absent or empty, so a document that has never had
        /// a full write counts as opened for the first time.
        /// </summary>
        public bool GetIsFirstOpen()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return true;
            }

            if (data.ContainsKey(IsFirstOpenFieldName))
            {
                string result = data[IsFirstOpenFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return true;
                }

                // The stored text comes from bool.ToString, so it is "True" or "False"; bool.Parse
                // throws on any other text instead of returning a default.
                return bool.Parse(result);
            }

            return true;
        }

        /// <summary>
        /// The double is stored as its ToString text, which GetWallFaceSetVal parses with
        /// double.TryParse.
        /// </summary>
        public void SetWallFaceSetVal(double setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(WallFaceSetFieldName))
            {
                data[WallFaceSetFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns -1 when no value is stored, the entry is empty, or the text does not parse as a
        /// double, so callers cannot tell a stored -1 from a missing value. A stored 0.5 comes back
        /// as 0.5.
        /// </summary>
        public double GetWallFaceSetVal()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return -1;
            }

            if (data.ContainsKey(WallFaceSetFieldName))
            {
                string result = data[WallFaceSetFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return -1;
                }
                double D = 0;

                if (double.TryParse(result, out D))
                {
                    return D;
                }
            }
            return -1;
        }

        /// <summary>
        /// Uses the same storage scheme as SetWallFaceSetVal, for the floor-face setting.
        /// </summary>
        public void SetFloorFaceSetVal(double setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(FloorFaceSetFieldName))
            {
                data[FloorFaceSetFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns -1 for missing, empty or unparsable text, the same fallbacks as
        /// GetWallFaceSetVal.
        /// </summary>
        public double GetFloorFaceSetVal()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return -1;
            }

            if (data.ContainsKey(FloorFaceSetFieldName))
            {
                string result = data[FloorFaceSetFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return -1;
                }
                double D = 0;

                if (double.TryParse(result, out D))
                {
                    return D;
                }
            }
            return -1;
        }

        /// <summary>
        /// Stores the column-split flag as "True" or "False".
        /// </summary>
        public void SetIsSplitColumn(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsSplitColumnFieldName))
            {
                data[IsSplitColumnFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Missing or empty text counts as true, so columns are treated as split until a false
        /// value has been stored.
        /// </summary>
        public bool GetIsSplitColumn()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return true;
            }

            if (data.ContainsKey(IsSplitColumnFieldName))
            {
                string result = data[IsSplitColumnFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return true;
                }

                return bool.Parse(result);
            }

            return true;
        }

        /// <summary>
        /// Stores the floor-split setting as double text; WriteUniversalExtendData fills the same
        /// entry from FloorBelongValue.
        /// </summary>
        public void SetFloorSplitSetVal(double setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(FloorSplitSetFieldName))
            {
                data[FloorSplitSetFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns -1 for missing, empty or unparsable text.
        /// </summary>
        public double GetFloorSplitSetVal()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return -1;
            }

            if (data.ContainsKey(FloorSplitSetFieldName))
            {
                string result = data[FloorSplitSetFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return -1;
                }
                double D = 0;

                if (double.TryParse(result, out D))
                {
                    return D;
                }
            }
            return -1;
        }

        /// <summary>
        /// Stores the document-changed flag as "True" or "False".
        /// </summary>
        public void SetIsDocumentChanged(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsDocumentChangedFieldName))
            {
                data[IsDocumentChangedFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Unlike the first-open and column-split flags, this flag defaults to false when the value
        /// is missing or empty.
        /// </summary>
        public bool GetIsDocumentChanged()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return false;
            }

            if (data.ContainsKey(IsDocumentChangedFieldName))
            {
                string result = data[IsDocumentChangedFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return false;
                }

                return bool.Parse(result);
            }

            return false;
        }

        /// <summary>
        /// Serializes the whole map to JSON, replacing the stored relation table instead of merging
        /// into it.
        /// </summary>
        public void SetParentChildRelation(Dictionary<string, string> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ParentChildRelationFieldName))
            {
                data[ParentChildRelationFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns null for missing or empty text; otherwise the JSON is parsed into a
        /// string-to-string map.
        /// </summary>
        public Dictionary<string, string> GetParentChildRelation()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ParentChildRelationFieldName))
            {
                string result = data[ParentChildRelationFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, string>>(result);
            }

            return null;
        }

        /// <summary>
        /// Replaces the stored wall attachment table with the JSON of setVal.
        /// </summary>
        public void SetWallAttchElement(Dictionary<string, IList<string>> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(WallAttachElementFieldName))
            {
                data[WallAttachElementFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Parses the stored JSON back into string keys with string lists; missing or empty text
        /// gives null.
        /// </summary>
        public Dictionary<string, IList<string>> GetWallAttchElement()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(WallAttachElementFieldName))
            {
                string result = data[WallAttachElementFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, IList<string>>>(result);
            }

            return null;
        }

        /// <summary>
        /// Replaces the stored no-parent table with the JSON of setVal.
        /// </summary>
        public void SetNoParentElement(Dictionary<string, List<int>> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(NoParentElementFieldName))
            {
                data[NoParentElementFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Parses the stored JSON into string keys with int lists; missing or empty text gives
        /// null.
        /// </summary>
        public Dictionary<string, List<int>> GetNoParentElement()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(NoParentElementFieldName))
            {
                string result = data[NoParentElementFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, List<int>>>(result);
            }

            return null;
        }

        /// <summary>
        /// Takes no argument. It rebuilds the transform table from RevitModel's RevitDataCollection
        /// exactly as WriteUniversalExtendData does, so both produce the same layout.
        /// </summary>
        public void SetElementTransData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            //构件转化界面用户的选择
            Dictionary<string, Dictionary<string, string>> d6 = new Dictionary<string, Dictionary<string, string>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                int curKey = elementData.UniqueID;

                string curKeyStr = curKey.ToString();

                Dictionary<string, string> tempDict = new Dictionary<string, string>();

                foreach (var e in elementData.ElementTransData)
                {
                    tempDict[_json.Serialize(e.Key)] = _json.Serialize(e.Value);
                }

                d6[curKeyStr] = tempDict;
            }

            string d6_Str = _json.Serialize(d6);

            // The table is built before the key check, but it is written only when the key already
            // exists from a full write.
            if (data.ContainsKey(ElementTransDataFieldName))
            {
                data[ElementTransDataFieldName] = d6_Str;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Reverses the two-level encoding: outer keys are parsed back to ints, inner keys to
        /// FamilyTag objects and inner values to ElementTransInfo objects.
        /// </summary>
        public Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> GetElementTransData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ElementTransDataFieldName))
            {
                string result = data[ElementTransDataFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                Dictionary<string, Dictionary<string, string>> content = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(result);

                if (null == content)
                {
                    return null;
                }

                Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> transData = new Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>>();

                foreach (var d in content)
                {
                    int uniqueIndex = -1;

                    // Outer keys that do not parse as ints are skipped, so a malformed entry drops
                    // only that element's data.
                    if (int.TryParse(d.Key, out uniqueIndex))
                    {
                        // Every deserialized FamilyTag is a new object, so the dictionary matches
                        // keys with FamilyTagComparer.Comparer instead of FamilyTag's default
                        // equality. If two keys compare equal, the later one wins.
                        Dictionary<FamilyTag, ElementTransInfo> realData = new Dictionary<FamilyTag, ElementTransInfo>(FamilyTagComparer.Comparer);

                        foreach (var dict in d.Value)
                        {
                            FamilyTag tag = _json.Deserialize<FamilyTag>(dict.Key);

                            ElementTransInfo transInfo = _json.Deserialize<ElementTransInfo>(dict.Value);

                            realData[tag] = transInfo;
                        }
                        transData[uniqueIndex] = realData;
                    }
                }
                return transData;
            }

            return null;
        }

        /// <summary>
        /// 保存导出报告统计数据
        /// </summary>
        /// <param name="setVal"></param>
        public void SetExportReportNum(string setVal)
        {
            // Stores the report count text exactly as given, with no JSON encoding.
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ExportReportNumFieldName))
            {
                data[ExportReportNumFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the raw stored text, or an empty string when nothing is stored or the key is
        /// absent. WriteUniversalExtendData uses this to carry the value over.
        /// </summary>
        public string GetExportReportNum()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(ExportReportNumFieldName))
            {
                return data[ExportReportNumFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the report text exactly as given.
        /// </summary>
        public void SetExportReportData(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ExportReportDataFieldName))
            {
                data[ExportReportDataFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the raw report text or an empty string; this class never parses it.
        /// </summary>
        public string GetExportReportData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(ExportReportDataFieldName))
            {
                return data[ExportReportDataFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Encodes the export selection as JSON nested inside JSON: each level is a list of
        /// strings, and every inner list is serialized to a string before it joins its parent. For
        /// key 5 with one QCElementInfo of category C that has one detail named N, the innermost
        /// list is N, the JSON of the tag keys and the JSON of the tag values. That becomes one
        /// string in [C, details], which becomes one string in ["5", infos].
        /// </summary>
        private string GetExportElementDataStr(Dictionary<int, HashSet<QCElementInfo>> setVal)
        {
            List<string> Level1 = new List<string>();

            foreach (var kv in setVal)
            {
                List<string> Level2 = new List<string>();

                // Position 0 of each key's list always holds the dictionary key as text, and
                // GetExportElementData reads it back with int.TryParse.
                Level2.Add(kv.Key.ToString());

                List<string> Level3 = new List<string>();

                foreach (var qc in kv.Value)
                {
                    List<string> Level4 = new List<string>();

                    foreach (var qcDetail in qc.Detail)
                    {
                        List<string> Level5 = new List<string>();

                        Dictionary<FamilyTag, bool> tag = qcDetail.Tag;

                        // The tag dictionary is split into two parallel lists filled in the same
                        // enumeration order, so keys[i] and values[i] belong together, and the
                        // reader pairs them by index.
                        List<FamilyTag> keys = new List<FamilyTag>();

                        List<bool> values = new List<bool>();

                        foreach (var kv2 in tag)
                        {
                            keys.Add(kv2.Key);

                            values.Add(kv2.Value);
                        }

                        // Order inside this list is fixed: name at 0, keys at 1, values at 2.
                        // GetExportElementData reads by exactly these positions.
                        Level5.Add(qcDetail.Name);

                        Level5.Add(_json.Serialize(keys));

                        Level5.Add(_json.Serialize(values));

                        Level4.Add(_json.Serialize(Level5));
                    }

                    List<string> Level3_2 = new List<string>();

                    // The category goes at position 0 and the serialized detail list at 1, the
                    // positions GetExportElementData expects.
                    Level3_2.Add(qc.Category);

                    Level3_2.Add(_json.Serialize(Level4));

                    Level3.Add(_json.Serialize(Level3_2));
                }

                Level2.Add(_json.Serialize(Level3));

                Level1.Add(_json.Serialize(Level2));
            }

            return _json.Serialize(Level1);
        }

        /// <summary>
        /// 保存文件列表检查用户导出界面选择的界面
        /// </summary>
        /// <param name="setVal"></param>
        public void SetExportElementData(Dictionary<int, HashSet<QCElementInfo>> setVal)
        {
            // Replaces the stored export selection with setVal as encoded by
            // GetExportElementDataStr.
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            string tmpResultStr = GetExportElementDataStr(setVal);

            if (data.ContainsKey(ExportElementDataFieldName))
            {
                data[ExportElementDataFieldName] = tmpResultStr;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Decodes the layout built by GetExportElementDataStr, deserializing one string level at a
        /// time. Missing or empty text gives null; otherwise each outer entry yields its int key
        /// and a set of QCElementInfo rebuilt from the nested lists.
        /// </summary>
        public Dictionary<int, HashSet<QCElementInfo>> GetExportElementData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ExportElementDataFieldName))
            {
                if (string.IsNullOrEmpty(data[ExportElementDataFieldName]))
                {
                    return null;
                }

                List<string> Level1 = _json.Deserialize<List<string>>(data[ExportElementDataFieldName]);

                if (null == Level1)
                {
                    return null;
                }

                Dictionary<int, HashSet<QCElementInfo>> tDict = new Dictionary<int, HashSet<QCElementInfo>>();

                foreach (var l3 in Level1)
                {
                    // The set uses QCElementInfoComparer.Comparer, so rebuilt entries that this
                    // comparer treats as equal collapse into one.
                    HashSet<QCElementInfo> hashSet = new HashSet<QCElementInfo>(QCElementInfoComparer.Comparer);

                    int key = -1;

                    List<string> level2 = _json.Deserialize<List<string>>(l3);

                    for (int jj = 0; jj < level2.Count; jj++)
                    {
                        if (jj == 0)
                        {
                            // If the key text does not parse, int.TryParse leaves key at 0, and
                            // the set is stored under 0.
                            int.TryParse(level2[jj], out key);
                        }
                        else
                        {
                            // Each entry after position 0 holds a serialized list of QCElementInfo
                            // strings.
                            List<string> level3 = _json.Deserialize<List<string>>(level2[jj]);

                            foreach (string eg in level3)
                            {
                                List<string> level3_2 = _json.Deserialize<List<string>>(eg);

                                // An empty inner list carries no category, so it is skipped
                                // instead of adding a blank QCElementInfo.
                                if (level3_2.Count() == 0)
                                {
                                    continue;
                                }

                                QCElementInfo qc = new QCElementInfo();

                                // Reads by position: 0 is the category and 1 is the serialized
                                // detail list; later positions are ignored.
                                for (int iii = 0; iii < level3_2.Count(); iii++)
                                {
                                    if (iii == 0)
                                    {
                                        qc.Category = level3_2[iii];
                                    }

                                    if (iii == 1)
                                    {
                                        List<string> level4 = _json.Deserialize<List<string>>(level3_2[iii]);

                                        foreach (string ll in level4)
                                        {
                                            List<string> level5 = _json.Deserialize<List<string>>(ll);

                                            // An empty detail list adds no QCElementDetail.
                                            if (level5.Count() == 0)
                                            {
                                                continue;
                                            }

                                            QCElementDetail detail = new QCElementDetail();

                                            for (int z1 = 0; z1 < level5.Count(); z1++)
                                            {
                                                if (z1 == 0)
                                                {
                                                    detail.Name = level5[z1];
                                                }

                                                // Position 1 holds the keys and position 2 the
                                                // values, so both lists are read together when z1 is
                                                // 1 and then paired by index. The loop does nothing
                                                // further when z1 reaches 2.
                                                if (z1 == 1)
                                                {
                                                    List<FamilyTag> keys = _json.Deserialize<List<FamilyTag>>(level5[z1]);

                                                    List<bool> values = _json.Deserialize<List<bool>>(level5[z1 + 1]);

                                                    for (int z2 = 0; z2 < keys.Count; z2++)
                                                    {
                                                        detail.Tag[keys[z2]] = values[z2];
                                                    }
                                                }
                                            }
                                            qc.Detail.Add(detail);
                                        }
                                    }
                                }
                                hashSet.Add(qc);
                            }

                            tDict[key] = hashSet;
                        }
                    }
                }
                return tDict;
            }

            return null;
        }

        /// <summary>
        /// Replaces the stored floor list with its JSON. An empty list is still serialized here,
        /// while WriteUniversalExtendData writes an empty string for it.
        /// </summary>
        public void SetExportFloorData(List<GFloor> floors)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ExportFloorDataFieldName))
            {
                data[ExportFloorDataFieldName] = _json.Serialize(floors);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Parses the stored JSON into GFloor objects; missing or empty text gives null.
        /// </summary>
        public List<GFloor> GetExportFloorData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ExportFloorDataFieldName))
            {
                if (string.IsNullOrEmpty(data[ExportFloorDataFieldName]))
                {
                    return null;
                }

                List<GFloor> floors = _json.Deserialize<List<GFloor>>(data[ExportFloorDataFieldName]);

                return floors;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the floor-belonging table from RevitDataCollection with the same encoding as
        /// WriteUniversalExtendData: UniqueID text, then the JSON of each GFloor mapped to a JSON
        /// int list.
        /// </summary>
        public void SetFloorBelongData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            Dictionary<string, Dictionary<string, string>> d6 = new Dictionary<string, Dictionary<string, string>>();

            //构件楼层的归属关系
            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                int curKey = elementData.UniqueID;

                Dictionary<string, string> tempDict = new Dictionary<string, string>();

                foreach (var e in elementData.FloorBelongTable)
                {
                    string keyStr = _json.Serialize(e.Key);

                    List<int> valList = new List<int>();

                    valList.AddRange(e.Value);

                    string valStr = _json.Serialize(valList);

                    tempDict[keyStr] = valStr;
                }

                d6[curKey.ToString()] = tempDict;
            }

            if (data.ContainsKey(FloorBelongDataFieldName))
            {
                data[FloorBelongDataFieldName] = _json.Serialize(d6);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Decodes the floor-belonging table back into UniqueID, GFloor and a set of ints.
        /// </summary>
        public Dictionary<int, Dictionary<GFloor, HashSet<int>>> GetFloorBelongData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(FloorBelongDataFieldName))
            {
                if (string.IsNullOrEmpty(data[FloorBelongDataFieldName]))
                {
                    return null;
                }

                var content = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(data[FloorBelongDataFieldName]);

                if (null == content)
                {
                    return null;
                }

                Dictionary<int, Dictionary<GFloor, HashSet<int>>> d = new Dictionary<int, Dictionary<GFloor, HashSet<int>>>();

                foreach (var kv in content)
                {
                    int index = -1;

                    if (int.TryParse(kv.Key, out index))
                    {
                        // Drops entries whose UniqueID no longer matches a RevitData in
                        // RevitModel, so data for elements that are gone is not returned. No other
                        // decoder in this class makes this check.
                        RevitData tempData = RevitModel.FindRevtiDataById(index);

                        if (null == tempData)
                        {
                            continue;
                        }

                        // Uses GFloorInfoComparer.Comparer because every deserialized GFloor is a
                        // new object.
                        Dictionary<GFloor, HashSet<int>> tempDict = new Dictionary<GFloor, HashSet<int>>(GFloorInfoComparer.Comparer);

                        foreach (var dict in kv.Value)
                        {
                            GFloor floor = _json.Deserialize<GFloor>(dict.Key);

                            List<int> vals = _json.Deserialize<List<int>>(dict.Value);

                            // The stored list becomes a HashSet, so repeated ids collapse; for
                            // example, 4, 4, 9 comes back as the set 4, 9.
                            HashSet<int> valSet = new HashSet<int>();

                            valSet.UnionWith(vals);

                            tempDict[floor] = valSet;
                        }
                        d[index] = tempDict;
                    }
                }
                return d;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the type table from each element data's NORMERIXTypeTable, keyed by UniqueID
        /// text and then by the JSON of each FamilyTag.
        /// </summary>
        public void SetNORMERIXTypeTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            //GLD修改类别的数据暂时也放到文档数据中
            Dictionary<string, Dictionary<string, string>> d = new Dictionary<string, Dictionary<string, string>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, string> dt = new Dictionary<string, string>();

                foreach (var kv in elementData.NORMERIXTypeTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d[elementData.UniqueID.ToString()] = dt;
            }

            if (data.ContainsKey(GLDTypeTableFieldName))
            {
                data[GLDTypeTableFieldName] = _json.Serialize(d);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Decodes the type table. Outer keys that are not ints are skipped, and inner keys are
        /// deserialized into FamilyTag objects compared with FamilyTagComparer.Comparer.
        /// </summary>
        public Dictionary<int, Dictionary<FamilyTag, string>> GetNORMERIXTypeTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(GLDTypeTableFieldName))
            {
                if (string.IsNullOrEmpty(data[GLDTypeTableFieldName]))
                {
                    return null;
                }

                var d = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(data[GLDTypeTableFieldName]);

                if (null == d)
                {
                    return null;
                }

                Dictionary<int, Dictionary<FamilyTag, string>> dataTable = new Dictionary<int, Dictionary<FamilyTag, string>>();

                foreach (var dem in d)
                {
                    int index = -1;

                    if (int.TryParse(dem.Key, out index))
                    {
                        Dictionary<FamilyTag, string> typeTable = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);

                        var tD = dem.Value;

                        foreach (var kv in tD)
                        {
                            typeTable[_json.Deserialize<FamilyTag>(kv.Key)] = kv.Value;
                        }

                        dataTable[index] = typeTable;
                    }
                }
                return dataTable;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the symbol visibility table from each element data's VData. With an empty
        /// collection it serializes an empty dictionary instead of writing an empty string.
        /// </summary>
        public void SetSymbolVisibleTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            //存储构件显隐界面的记录信息
            Dictionary<string, Dictionary<string, int>> d = new Dictionary<string, Dictionary<string, int>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> dt = new Dictionary<string, int>();

                foreach (var kv in elementData.VData.SymbolVisibleTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d[elementData.UniqueID.ToString()] = dt;
            }

            if (data.ContainsKey(SymbolVisibleTableFieldName))
            {
                data[SymbolVisibleTableFieldName] = _json.Serialize(d);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Decodes the symbol visibility table into UniqueID, FamilyTag and int. Missing or empty
        /// text gives null, and outer keys that are not ints are skipped.
        /// </summary>
        public Dictionary<int, Dictionary<FamilyTag, int>> GetSymbolVisibleTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(SymbolVisibleTableFieldName))
            {
                if (string.IsNullOrEmpty(data[SymbolVisibleTableFieldName]))
                {
                    return null;
                }

                var log = _json.Deserialize<Dictionary<string, Dictionary<string, int>>>(data[SymbolVisibleTableFieldName]);

                if (null == log)
                {
                    return null;
                }

                Dictionary<int, Dictionary<FamilyTag, int>> repo = new Dictionary<int, Dictionary<FamilyTag, int>>();

                foreach (var kv in log)
                {
                    int index = -1;

                    if (int.TryParse(kv.Key, out index))
                    {
                        Dictionary<FamilyTag, int> news = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);

                        foreach (var d in kv.Value)
                        {
                            news[_json.Deserialize<FamilyTag>(d.Key)] = d.Value;
                        }

                        repo[index] = news;
                    }
                }

                return repo;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the floor visibility table from each element data's VData, encoding the GFloor
        /// keys as JSON.
        /// </summary>
        public void SetFloorVisibleTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            //存储楼层显隐界面的记录信息
            Dictionary<string, Dictionary<string, int>> d = new Dictionary<string, Dictionary<string, int>>();

            foreach (var elementData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> dt = new Dictionary<string, int>();

                foreach (var kv in elementData.VData.FloorVisibleTable)
                {
                    dt[_json.Serialize(kv.Key)] = kv.Value;
                }
                d[elementData.UniqueID.ToString()] = dt;
            }

            if (data.ContainsKey(FloorVisibleTableFieldName))
            {
                data[FloorVisibleTableFieldName] = _json.Serialize(d);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Decodes the floor visibility table, using GFloorInfoComparer.Comparer for the rebuilt
        /// GFloor keys.
        /// </summary>
        public Dictionary<int, Dictionary<GFloor, int>> GetFloorVisibleTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(FloorVisibleTableFieldName))
            {
                if (string.IsNullOrEmpty(data[FloorVisibleTableFieldName]))
                {
                    return null;
                }

                var log = _json.Deserialize<Dictionary<string, Dictionary<string, int>>>(data[FloorVisibleTableFieldName]);

                if (null == log)
                {
                    return null;
                }

                Dictionary<int, Dictionary<GFloor, int>> repo = new Dictionary<int, Dictionary<GFloor, int>>();

                foreach (var kv in log)
                {
                    int index = -1;

                    if (int.TryParse(kv.Key, out index))
                    {
                        Dictionary<GFloor, int> news = new Dictionary<GFloor, int>(GFloorInfoComparer.Comparer);

                        foreach (var d in kv.Value)
                        {
                            news[_json.Deserialize<GFloor>(d.Key)] = d.Value;
                        }

                        repo[index] = news;
                    }
                }

                return repo;
            }
            return null;
        }

        /// <summary>
        /// Stores setVal as given. WriteUniversalExtendData writes the JSON of
        /// FloorSettingInfoTable with string keys, so callers must pass text in that same form for
        /// readers to parse it.
        /// </summary>
        public void SetFloorSetInfo(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(FloorSetInfoFieldName))
            {
                data[FloorSetInfoFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the stored text unparsed, or an empty string.
        /// </summary>
        public string GetFloorSetInfo()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(FloorSetInfoFieldName))
            {
                return data[FloorSetInfoFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the project id text as given; every full write carries it over.
        /// </summary>
        public void SetProjectId(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ProjectIdFieldName))
            {
                data[ProjectIdFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the stored id, or an empty string when nothing is stored.
        /// </summary>
        public string GetProjectId()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(ProjectIdFieldName))
            {
                return data[ProjectIdFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the level type choice as a raw string.
        /// </summary>
        public void SetFloorType(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(RFloorTypeFieldName))
            {
                data[RFloorTypeFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the stored level type text or an empty string; it holds the value
        /// WriteUniversalExtendData takes from FloorModel's CurFloorType.
        /// </summary>
        public string GetFloorType()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(RFloorTypeFieldName))
            {
                return data[RFloorTypeFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the full check result text as given.
        /// </summary>
        public void SetCheckResult(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(LSResultFieldName))
            {
                data[LSResultFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the stored check result text or an empty string; a full write carries it over
        /// unchanged.
        /// </summary>
        public string GetCheckResult()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(LSResultFieldName))
            {
                return data[LSResultFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Replaces the stored graphic table with its JSON.
        /// </summary>
        public void SetGraphicTable(Dictionary<string, string> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(GraphicTableFieldName))
            {
                data[GraphicTableFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Parses the graphic table. Missing or empty text gives null, which
        /// WriteUniversalExtendData turns back into an empty string.
        /// </summary>
        public Dictionary<string, string> GetGraphicTable()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(GraphicTableFieldName))
            {
                string result = data[GraphicTableFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, string>>(result);
            }

            return null;
        }

        /// <summary>
        /// Stores the ignored-items text as given.
        /// </summary>
        public void SetIgnoreCheckResult(string setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IgnoreResultFieldName))
            {
                data[IgnoreResultFieldName] = setVal;

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Returns the ignored-items text or an empty string; a full write carries it over.
        /// </summary>
        public string GetIgnoreCheckResult()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return string.Empty;
            }

            if (data.ContainsKey(IgnoreResultFieldName))
            {
                return data[IgnoreResultFieldName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the level selection as the JSON of a string-to-bool map.
        /// </summary>
        public void SetChooseRFloor(Dictionary<string, bool> setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(ChosedRFloorFieldName))
            {
                data[ChosedRFloorFieldName] = _json.Serialize(setVal);

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Parses the level selection; missing or empty text gives null.
        /// </summary>
        public Dictionary<string, bool> GetChooseRFloor()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return null;
            }

            if (data.ContainsKey(ChosedRFloorFieldName))
            {
                string result = data[ChosedRFloorFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                return _json.Deserialize<Dictionary<string, bool>>(result);
            }

            return null;
        }

        /// <summary>
        /// Stores the first-analysis flag as "True" or "False".
        /// </summary>
        public void SetIsFirstAnalysisData(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsFirstAnalysisDataFieldName))
            {
                data[IsFirstAnalysisDataFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Missing or empty text defaults to true, so an analysis counts as the first one until
        /// false has been stored.
        /// </summary>
        public bool GetIsFirstAnalysisData()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return true;
            }

            if (data.ContainsKey(IsFirstAnalysisDataFieldName))
            {
                string result = data[IsFirstAnalysisDataFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return true;
                }

                return bool.Parse(result);
            }

            return true;
        }

        /// <summary>
        /// Stores the IsIdlingProcessChanged flag as "True" or "False".
        /// </summary>
        public void SetIsIdlingProcessChangedElement(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsIdlingProcessChangedElementFieldName))
            {
                data[IsIdlingProcessChangedElementFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Missing or empty text defaults to false.
        /// </summary>
        public bool GetIsIdlingProcessChangedElement()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return false;
            }

            if (data.ContainsKey(IsIdlingProcessChangedElementFieldName))
            {
                string result = data[IsIdlingProcessChangedElementFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return false;
                }

                return bool.Parse(result);
            }

            return false;
        }

        /// <summary>
        /// Stores the IsIdlingStoreAnalysisDataElement flag as "True" or "False".
        /// </summary>
        public void SetIsIdlingStoreAnalysisDataElement(bool setVal)
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return;
            }

            if (data.ContainsKey(IsIdlingStoreAnalysisDataElementFieldName))
            {
                data[IsIdlingStoreAnalysisDataElementFieldName] = setVal.ToString();

                SetExtensiveDataByField(_mainFieldName, data);
            }
        }

        /// <summary>
        /// Missing or empty text defaults to false, the same as GetIsIdlingProcessChangedElement.
        /// </summary>
        public bool GetIsIdlingStoreAnalysisDataElement()
        {
            Dictionary<string, string> data = ReadUniversalExtendData();

            if (null == data)
            {
                return false;
            }

            if (data.ContainsKey(IsIdlingStoreAnalysisDataElementFieldName))
            {
                string result = data[IsIdlingStoreAnalysisDataElementFieldName];

                if (string.IsNullOrEmpty(result))
                {
                    return false;
                }

                return bool.Parse(result);
            }

            return false;
        }

        #endregion
    }
}
