/*
 * Saves project settings and per-model tables inside the open Revit document through Extensible
 * Storage, so the data travels with the model file. One shared instance serves the process.
 * GetInstance points it at the given document and picks the main schema name from RevitModel's
 * product name. A write either gathers every value into _totalData (WriteUniversalExtendData) or
 * reads the stored dictionary, replaces one key and writes it all back (the Set methods). Both
 * paths end in WriteExtensiveData, which rebuilds the schema when the key set changes and replaces
 * the entity in one transaction. Complex tables are stored as nested JSON strings, and the
 * matching Get methods decode them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Web.Script.Serialization;
using System.Collections;
using Revit2GFCModel.Floor;

namespace Revit2GFCModel
{
    /// <summary>
    /// Holds the schema-name map, the bound document, the serializer and the last written
    /// dictionary. The public Set and Get methods all go through GetInstance, passing either
    /// _curDoc or RevitModel.Current().CurDocument, so each call re-reads the product name and may
    /// point the shared instance at another document.
    /// </summary>
    public class StoragerManager
    {
        #region 数据存储类别
        /// <summary>
        /// 唯一实例
        /// </summary>
        private static StoragerManager _uniqueInstance = null;

        /// <summary>
        /// 存储名称与GUID的对应表
        /// </summary>
        private Dictionary<string, string> SchemaNameGuidPair { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        private StoragerManager(Document doc)
        {
            // _curDoc is set before BuildSchemaMap runs. The map does not depend on the document,
            // so it is built once for the life of the shared instance.
            _curDoc = doc;
            BuildSchemaMap();
        }
        /// <summary>
        /// 获得存储实例
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static StoragerManager GetInstance(Document doc)
        {
            //第一次使用会创建类对象实例
            if (_uniqueInstance == null)
            {
                // The document given on the first call is only used to build the instance. The two
                // lines below overwrite the binding on every call, including this first one.
                _uniqueInstance = new StoragerManager(doc);
            }
            // Rebinding on every call lets one instance serve whichever document is passed in.
            // Every holder of the returned reference shares this state, so the last caller decides
            // which document later reads and writes touch.
            _uniqueInstance._curDoc = doc;
            // This is re-evaluated on every call, so a change of ProductName takes effect at the
            // next GetInstance. An unknown product gives an empty name. With an empty name, every
            // guarded read returns null and every write returns without touching the document.
            _uniqueInstance._curMainSchemaName = GetProductSchemaName();
            return _uniqueInstance;
        }

        /// <summary>
        /// 产品主数据存储名称
        /// </summary>
        /// <returns></returns>
        private static string GetProductSchemaName()
        {
            // Maps the product name to one of the four schema-name constants, each of which has a
            // fixed GUID in SchemaNameGuidPair. For example, "GGJ" gives DBSchemaName_GGJ. That
            // one name then selects both the DataStorage element, matched by its Name, and the
            // schema GUID used to find the entity on it.
            switch (RevitModel.Current().ProductName)
            {
                case "GQI":
                    return DBSchemaName_GQI;
                case "DORLETOR":
                    return DBSchemaName_DORLETOR;
                case "GGJ":
                    return DBSchemaName_GGJ;
                case "GMP":
                    return DBSchemaName;
                default:
                    // Empty means this product has no storage. GetDataStorage, createDataStorage,
                    // SetExtensiveDataByField, WriteUniversalExtendData and GetSpecificFieldValue
                    // all test for the empty name and stop early.
                    return string.Empty;
            }
        }

        private void BuildSchemaMap()
        {
            // Fixed GUIDs give each main schema the same identity in every session and file, so
            // Schema.Lookup finds data written earlier. A name missing from this map gets a fresh
            // random GUID each time GetSchemaByName runs. The four keys are distinct constants, so
            // Add cannot throw on a duplicate.
            SchemaNameGuidPair = new Dictionary<string, string>();
            SchemaNameGuidPair.Add(DBSchemaName, "FA47F0AB-EEDC-487C-A66C-0E0A4D89FF2C");
            SchemaNameGuidPair.Add(DBSchemaName_GQI, "6A0614F6-59F5-461A-803D-291F89564E23");
            SchemaNameGuidPair.Add(DBSchemaName_DORLETOR, "8CDAEC46-8EB1-4503-8B20-C1F5767328E0");
            SchemaNameGuidPair.Add(DBSchemaName_GGJ, "225484DC-F228-4A23-ACED-A81DF1B2DD80");
        }

        /// <summary>
        /// Both access levels are Public, so entities of these schemas can be read and written
        /// without a vendor check. The levels are applied in both places that build a schema.
        /// </summary>
        private Autodesk.Revit.DB.ExtensibleStorage.AccessLevel _readAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public;

        private Autodesk.Revit.DB.ExtensibleStorage.AccessLevel _writeAccessLevel = Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public;

        /// <summary>
        /// 
        /// vendorId是GLOD
        /// </summary>
        private string _vendorId = "VALRITO";
        /// <summary>
        /// Set by GetInstance. Every collector, transaction, element lookup and DataStorage.Create
        /// call in this class uses this document.
        /// </summary>
        private Document _curDoc = null;
        /// <summary>
        /// 序例化工具
        /// </summary>
        private JavaScriptSerializer _json = new JavaScriptSerializer();
        /// <summary>
        /// 主实体
        /// </summary>
        private Entity _totalEntity = null;
        /// <summary>
        /// 主数据结构
        /// </summary>
        private Dictionary<string, object> _totalData = new Dictionary<string, object>();
        /// <summary>
        /// 当前主模式名称
        /// </summary>
        private string _curMainSchemaName = string.Empty;
        #region 当前使用的标准的随模型文件存储的序列化后的数据
        #region 存储类型
        /// <summary>
        /// 默认工程
        /// </summary>
        private const string DBSchemaName = "数据库";
        /// <summary>
        /// 质检版
        /// </summary>
        private const string DBSchemaName_GQI = "GQI数据库";
        /// <summary>
        /// 翻模版
        /// </summary>
        private const string DBSchemaName_DORLETOR = "GCL数据库";
        /// <summary>
        /// 规则版
        /// </summary>
        private const string DBSchemaName_GGJ = "GGJ数据库";
        #endregion 存储类型

        #region 字段数据
        #region 多个 build 共享的

        /// <summary>
        /// 多个build共享的工程设置
        /// 样式:名称-值.示例："墙长度"-"toinner","容错"-"1"
        /// </summary>
        private const string ProjectSetFieldName = "工程设置";

        /// <summary>
        /// 是否为第一次进入工程
        /// </summary>
        private const string IsFirstOpenFieldName = "是否为第一次进入工程";

        /// <summary>
        /// 墙面特殊判断的设定值
        /// </summary>
        private const string WallFaceSetFieldName = "墙面特殊判断的设定值";

        /// <summary>
        /// 楼地面特殊判断的设定值
        /// </summary>
        private const string FloorFaceSetFieldName = "楼地面特殊判断的设定值";

        /// <summary>
        /// 楼层拆分的设定值
        /// </summary>
        private const string FloorSplitSetFieldName = "楼层拆分的设定值";

        /// <summary>
        /// 柱是否拆分
        /// </summary>
        private const string IsSplitColumnFieldName = "柱是否拆分";

        /// <summary>
        /// 多个build共享的文档是否发生改变
        /// 在检测的时候改变的是之前的值
        /// </summary>
        private const string IsDocumentChangedFieldName = "文档是否发生了改变";

        #endregion
        #region Build2Model使用的数据
        /// <summary>
        /// Build2Model模型使用的父子关系表
        /// </summary>
        private const string ParentChildRelationFieldName = "父子关系";

        /// <summary>
        /// Build2Model模型使用的墙相关的父子关系表
        /// </summary>
        private const string WallAttachElementFieldName = "墙相关的父子关系";

        /// <summary>
        /// Build2Model模型使用的无父级的构件id
        /// </summary>
        private const string NoParentElementFieldName = "图元无主体的错误信息";

        /// <summary>
        /// Build2Model模型使用的构件数据
        /// </summary>
        private const string ElementTransDataFieldName = "构件转化界面信息";
        #endregion
        #region 导出报告和构件
        /// <summary>
        /// 导出报告和构件使用的导出数据，这个仅存储创建整个报告的数据
        /// </summary>
        private const string ExportReportNumFieldName = "导出报告构件数量的数据";

        /// <summary>
        /// 这个是该项目成图的导出数据的所有check结果的存储
        /// </summary>
        private const string ExportReportDataFieldName = "导出报告数据";

        /// <summary>
        /// 导出报告和构件使用的用户选择的构件
        /// </summary>
        private const string ExportElementDataFieldName = "导出界面用户选择的构件";

        /// <summary>
        /// 导出报告和构件使用的用户选择的楼层
        /// </summary>
        private const string ExportFloorDataFieldName = "导出界面用户选择的楼层";
        #endregion
        #region 分楼层归属
        /// <summary>
        /// 分楼层归属使用的构件和楼层的对应数据
        /// </summary>
        private const string FloorBelongDataFieldName = "楼层归属数据";

        #endregion
        #region 构件显隐
        /// <summary>
        /// 构件类型映射表对应的工程字段
        /// </summary>
        private const string GLDTypeTableFieldName = "文档存储的映射关系";

        /// <summary>
        /// 构件显隐用的
        /// 构件显隐用的族的tag是否被用户选定显示
        /// 为了批量升级方便，本该是重构版和翻模版添加这个存储字段的，可是还是添加到共享表来了。后面改到 alone 里
        /// </summary>
        private const string SymbolVisibleTableFieldName = "构件显隐用户选定显示的Revit类别";

        /// <summary>
        /// 构件显隐用的
        /// 构件显隐用的族的楼层是否被用户选定是否显示,在重构版和翻模版初始化
        /// 为了批量升级方便，本该是重构版和翻模版添加这个存储字段的，可是还是添加到共享表来了。后面改到 alone 里
        /// </summary>
        private const string FloorVisibleTableFieldName = "构件显隐用户选定显示的楼层";
        #endregion
        #region 楼板处理
        /// <summary>
        /// 楼板处理使用的楼层配置信息
        /// </summary>
        private const string FloorSetInfoFieldName = "楼层配置信息";

        /// <summary>
        /// 楼板处理使用的工程设置的工程ID
        /// </summary>
        private const string ProjectIdFieldName = "工程ID";

        /// <summary>
        /// 当前选择是建筑标高还是结构标高
        /// </summary>
        private const string RFloorTypeFieldName = "当前选择是建筑标高还是结构标高";
        #endregion
        #region 预检构件
        /// <summary>
        /// 因为依赖多个build模型，预检构件选择默认显示的构件还是直接放在同一个文档里了
        /// </summary>
        private const string LSResultFieldName = "全部检查结果";

        /// <summary>
        /// 界面实体类别颜色改变的这个存储还是放在同一个存储字每项目的
        /// </summary>
        private const string GraphicTableFieldName = "实体的颜色改变存储";

        /// <summary>
        /// 预检构件的忽略项预期是重构版保存，用于过滤，单是不同模型的过滤都在同一个document里面。后面可以考虑使用全局数据存储比如settings()单例模式。保存到system名称空间下
        /// </summary>
        private const string IgnoreResultFieldName = "用户忽略项";
        #endregion
        #region 复原对象
        /// <summary>
        /// 用户选择的标高
        /// </summary>
        private const string ChosedRFloorFieldName = "用户选择的标高";
        #endregion
        #endregion

        #endregion 当前使用的标准的随模型文件存储的序列化后的数据

        #endregion 数据存储类别

        #region 序列化反序列通用操作
        /// <summary>
        /// 检测是否为正常的存储字段
        /// </summary>
        /// <param name="schemaName"></param>
        /// <returns></returns>
        bool CheckIsSchemaNameAvailable(string schemaName)
        {
            // Only the four main schema names are in the map, not field names. This is why nested
            // dictionary fields behave differently in SetFieldValue and SetExtensiveDataToEntity.
            return SchemaNameGuidPair.ContainsKey(schemaName);
        }

        /// <summary>
        /// Returns the fixed GUID text for a known schema name, otherwise an empty string. Every
        /// caller checks CheckIsSchemaNameAvailable first, so only real GUID text reaches the Guid
        /// constructor.
        /// </summary>
        string GetSchemaGuidFromName(string schemaName)
        {
            string result = string.Empty;
            if (SchemaNameGuidPair.ContainsKey(schemaName))
            {
                result = SchemaNameGuidPair[schemaName];
            }
            return result;
        }

        /// <summary>
        /// Finds the storage element by its Name, which equals the current main schema name.
        /// Because the name ties the element to the product, each product gets its own element in
        /// the same document, and switching products reads a different element.
        /// </summary>
        DataStorage GetDataStorage()
        {
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return null;
            }
            FilteredElementCollector collector = new FilteredElementCollector(_curDoc);
            // OfClass narrows the collector to DataStorage elements before the LINQ filter on Name
            // runs, and OfType then casts the matches to DataStorage.
            IEnumerable<DataStorage> data = collector.OfClass(typeof(Autodesk.Revit.DB.ExtensibleStorage.DataStorage)).Where(elem => elem.Name == _curMainSchemaName).OfType<DataStorage>();
            // Count() runs the query once and FirstOrDefault runs it again. When several elements
            // share the name, the first one in collector order is used and the others are ignored.
            if (data.Count() > 0)
            {
                return data.FirstOrDefault();
            }

            return null;
        }


        /// <summary>
        /// Returns the existing element, or creates one named after the main schema.
        /// DataStorage.Create changes the document, so this must run inside an open transaction, as
        /// WriteExtensiveData provides.
        /// </summary>
        DataStorage createDataStorage()
        {
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return null;
            }

            DataStorage dataStorage = GetDataStorage();
            if (dataStorage == null)
            {
                // The new element takes the schema name at once, so later GetDataStorage calls in
                // the same transaction and in later sessions find it by Name.
                dataStorage = DataStorage.Create(_curDoc);
                dataStorage.Name = _curMainSchemaName;
            }
            return dataStorage;
        }

        /// <summary>
        /// Adds one field to the schema being built and picks the field kind from the runtime type
        /// of the sample value. Values whose type matches no branch, such as a List or a
        /// Dictionary&lt;string, int&gt;, add no field, and SetExtensiveDataToEntity writes nothing
        /// for them either. A null value fails at GetType, and WriteExtensiveData's catch then
        /// rolls the transaction back.
        /// </summary>
        void SetFieldValue(SchemaBuilder builder, string name, object value)
        {
            Type type = value.GetType();
            if (type.Equals(typeof(double))
                || type.Equals(typeof(float))
                || type.Equals(typeof(XYZ))
                || type.Equals(typeof(UV)))
            {
                // Floating-point, XYZ and UV fields need units. NeedsUnits is true for them, so
                // the spec is set to Length.
                FieldBuilder fb = builder.AddSimpleField(name, type);
                if (fb.NeedsUnits())
                {

                    // This Length spec is why SetExtensiveDataToEntity and GetEntityDataByField
                    // pass millimetres for these types. A stored 1200.0 is converted from
                    // millimetres to the internal length unit on write and comes back as 1200.0 on
                    // read.
                    fb.SetSpec(SpecTypeId.Length);
                }
            }
            else if (type.Equals(typeof(int))
                     || type.Equals(typeof(byte))
                     || type.Equals(typeof(short))
                     || type.Equals(typeof(bool))
                     || type.Equals(typeof(string))
                     || type.Equals(typeof(Autodesk.Revit.DB.ElementId))
                     || type.Equals(typeof(System.Guid)))
            {
                // Integer, byte, short, bool, string, ElementId and Guid fields are unitless, so
                // they are added without a spec.
                FieldBuilder fb = builder.AddSimpleField(name, type);
            }
            else if (type.Equals(typeof(Dictionary<string, object>)))
            {
                // A nested dictionary becomes a sub-entity field. Its own schema is built from the
                // nested dictionary by GetSchemaByName, using the field name as the schema name,
                // and is linked to the parent field by GUID.
                Schema childSchema = GetSchemaByName(name, value as Dictionary<string, object>);
                FieldBuilder fb = builder.AddSimpleField(name, typeof(Entity));
                fb.SetSubSchemaGUID(childSchema.GUID);
            }
            else if (type.Equals(typeof(Dictionary<string, string>)))
            {
                // Only string-to-string maps become map fields. GetEntityDataByField reads them
                // back as IDictionary<string, string>, which is what the Get methods for
                // dictionary settings test for.
                FieldBuilder fb = fb = builder.AddMapField(name, typeof(string), typeof(string));
            }
        }

        /// <summary>
        /// 检测数据结构是否变化
        /// </summary>
        /// <param name="preDataStruct">前一次数据结构</param>
        /// <param name="curDataStruct">当前数据结构</param>
        /// <returns></returns>
        bool IsKeyChanged(Dictionary<string, object> preDataStruct, Dictionary<string, object> curDataStruct)
        {
            //新添加的字段
            foreach (KeyValuePair<string, object> dataKeyVal in curDataStruct)
            {
                // Any key in the new data that is not in the stored data counts as a change.
                // Example: stored {A, B} and new {A, B, C} return true when C is reached.
                if (!preDataStruct.ContainsKey(dataKeyVal.Key))
                {
                    return true;
                }
            }

            // Then any stored key missing from the new data counts as a change. Example: stored
            // {A, B, C} and new {A, B} return true at C. Only key names are compared, never value
            // types.
            foreach (KeyValuePair<string, object> dataKeyVal in preDataStruct)
            {
                //删除的字段
                if (!curDataStruct.ContainsKey(dataKeyVal.Key))
                {
                    return true;
                }
            }
            // Both key sets are equal regardless of order, so the caller keeps the existing schema
            // and rewrites only the entity.
            return false;
        }

        /// <summary>
        /// Looks up or builds the schema for a name. With dataStruct null it only looks up, which
        /// is how ReadExtensiveData and GetSpecificFieldValue call it. With data, and no schema
        /// registered under the GUID, it builds one whose fields mirror the dictionary keys.
        /// </summary>
        Schema GetSchemaByName(string schemaName, Dictionary<string, object> dataStruct)
        {
            Guid guid;
            // A known main schema name gets its fixed GUID.
            if (CheckIsSchemaNameAvailable(schemaName))
            {
                guid = new Guid(GetSchemaGuidFromName(schemaName));
            }
            else
            {
                // Any other name, such as a nested field name, gets a new random GUID on each
                // call. Lookup then finds nothing, so a read returns null and a write builds a new
                // schema.
                guid = System.Guid.NewGuid();
            }
            // A GUID that SchemaBuilder rejects yields null. The write path treats null as nothing
            // to store.
            if (false == SchemaBuilder.GUIDIsValid(guid))
            {
                return null;
            }

            // Lookup searches the schemas known to the session. A registered schema is returned
            // as-is even when dataStruct has other keys, and WriteExtensiveData compares keys
            // afterwards to catch that case.
            Schema schema = Schema.Lookup(guid);
            if (schema != null)
            {
                return schema;
            }
            else if (dataStruct == null)
            {
                return null;
            }

            // Vendor id, access levels, name and documentation are set before the fields.
            // WriteExtensiveData repeats the same settings when it rebuilds a schema, so a change
            // here must be copied there.
            SchemaBuilder sb = new SchemaBuilder(guid);
            sb.SetVendorId(_vendorId);
            sb.SetReadAccessLevel(_readAccessLevel);
            sb.SetWriteAccessLevel(_writeAccessLevel);
            sb.SetSchemaName(schemaName);
            sb.SetDocumentation(string.Format("DataStorage for {0}", schemaName));
            foreach (KeyValuePair<string, object> dataKeyVal in dataStruct)
            {
                SetFieldValue(sb, dataKeyVal.Key, dataKeyVal.Value);
            }
            // Finish registers the schema under the GUID. From then on Lookup returns it, and its
            // fields can no longer change.
            schema = sb.Finish();
            return schema;
        }

        /// <summary>
        /// 在当前文档设置一组数据
        /// </summary>
        /// <param name="universalData">存储的数据字段</param>
        /// <param name="schemaName">存储字段名称</param>
        void WriteExtensiveData(Dictionary<string, object> universalData, string schemaName)
        {
            // Every storage change happens in this one transaction: creating the element, erasing
            // and rebuilding the schema, and replacing the entity. The document must therefore
            // accept a new transaction when this method is called.
            Autodesk.Revit.DB.Transaction tran = new Transaction(_curDoc, "WriteExtensiveData");
            try
            {
                // The transaction has to be open before createDataStorage, because creating the
                // element modifies the document.
                tran.Start();
                //获得主实体
                DataStorage dataStorage = createDataStorage();
                // dataStorage is null only when the main schema name is empty. Nothing is then
                // written, and the transaction commits with no changes.
                if (dataStorage != null)
                {
                    // A schema already registered under the fixed GUID is returned unchanged.
                    // Otherwise a new one is built from universalData's keys.
                    Schema schema = GetSchemaByName(schemaName, universalData);
                    if (schema != null)
                    {
                        //检测数据结构是否变化
                        Dictionary<string, object> preDataStruct = GetExtensiveDataBySchema(schema);
                        // The stored data is read from the element just fetched or created. When
                        // there is none, or it is empty, the comparison is skipped and the schema
                        // from the step above is used.
                        if (preDataStruct != null && preDataStruct.Count != 0)
                        {
                            bool isChanged = IsKeyChanged(preDataStruct, universalData);
                            // Adding or removing any key forces a rebuild, since a schema's field
                            // list is fixed once Finish has run.
                            if (isChanged)
                            {
                                //重新生成guid并更新schema
                                // The host keeps one layout per GUID, so the old schema is erased
                                // before it is built again with the new fields.
                                Schema.EraseSchemaAndAllEntities(schema, false);
                                // The GUID is worked out exactly as in GetSchemaByName, so a main
                                // schema name gets its fixed GUID back, now paired with the new
                                // field list.
                                Guid guid;
                                if (CheckIsSchemaNameAvailable(schemaName))
                                {
                                    guid = new Guid(GetSchemaGuidFromName(schemaName));
                                }
                                else
                                {
                                    guid = System.Guid.NewGuid();
                                }
                                if (SchemaBuilder.GUIDIsValid(guid))
                                {
                                    // The fields come from universalData, so the rebuilt schema
                                    // has exactly the keys being written.
                                    SchemaBuilder sb = new SchemaBuilder(guid);
                                    sb.SetVendorId(_vendorId);
                                    sb.SetReadAccessLevel(_readAccessLevel);
                                    sb.SetWriteAccessLevel(_writeAccessLevel);
                                    sb.SetSchemaName(schemaName);
                                    sb.SetDocumentation(string.Format("DataStorage for {0}", schemaName));
                                    foreach (KeyValuePair<string, object> dataKeyVal in universalData)
                                    {
                                        SetFieldValue(sb, dataKeyVal.Key, dataKeyVal.Value);
                                    }
                                    schema = sb.Finish();
                                }
                            }
                        }
                        //先移除
                        Entity entity = dataStorage.GetEntity(schema);
                        // The old entity is removed before the new one is set, so no earlier value
                        // survives unless universalData carries it. This is why
                        // SetExtensiveDataByField reads the whole dictionary before writing one
                        // field.
                        if (entity != null)
                        {
                            dataStorage.DeleteEntity(schema);
                        }
                        // Every key is written into the new entity before it is attached. Each
                        // value's runtime type must match the field kind SetFieldValue chose for
                        // that key when the schema was built.
                        entity = new Entity(schema);
                        SetExtensiveDataToEntity(entity, universalData);
                        dataStorage.SetEntity(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by Entity.Set, rolls back every document
                // change made in this call. The exception is not rethrown, so the method returns
                // normally either way.
                if (tran.HasStarted())
                {
                    tran.RollBack();
                }
            }
            finally
            {
                // Runs after success and after a rollback alike. Only a transaction still in the
                // Started state is committed, so a rolled-back one is left alone.
                if (tran.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Writes each key into the field of the same name. A key with no matching field in the
        /// entity's schema makes Entity.Set throw, which WriteExtensiveData catches.
        /// </summary>
        void SetExtensiveDataToEntity(Entity entity, Dictionary<string, object> propertyStruct)
        {
            foreach (KeyValuePair<string, object> kv in propertyStruct)
            {
                SetExtensiveDataToEntity(entity, kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// 对实体设置指定字段
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SetExtensiveDataToEntity(Entity entity, string name, object value)
        {
            // Dispatches on the short runtime type name, matching the field kinds SetFieldValue
            // chose. Double, Single, XYZ and UV values are given in millimetres, so 1200.0 is
            // converted to the internal length unit before it is stored.
            switch (value.GetType().Name)
            {
                case "Double":
                    entity.Set(name, (double)value, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                    break;
                case "Single":
                    entity.Set(name, (float)value, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                    break;
                case "XYZ":
                    entity.Set(name, value as XYZ, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                    break;
                case "UV":
                    entity.Set(name, value as UV, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                    break;

                // Integer, boolean, text, id and Guid values are stored as they are, without a
                // unit.
                case "Int32":
                    entity.Set(name, (int)value);
                    break;
                case "Int16":
                    entity.Set(name, (short)value);
                    break;
                case "Byte":
                    entity.Set(name, (byte)value);
                    break;
                case "Boolean":
                    entity.Set(name, (bool)value);
                    break;

                case "String":
                    entity.Set(name, value as string);
                    break;
                case "ElementId":
                    entity.Set(name, value as ElementId);
                    break;
                case "Guid":
                    entity.Set(name, (System.Guid)value);
                    break;

                default:
                    // A Dictionary<string, string> goes into the string-to-string map field built
                    // for it. Only that exact runtime type is matched here.
                    if (value.GetType().Equals(typeof(Dictionary<string, string>)))
                    {
                        IDictionary<string, string> dicVal = value as IDictionary<string, string>;
                        entity.Set(name, dicVal);
                    }
                    else if (value.GetType().Equals(typeof(Dictionary<string, object>)))
                    {
                        // A nested dictionary is written only when its field name is one of the
                        // four main schema names and that schema is already registered. Then a
                        // child entity of that schema is filled recursively and stored as a
                        // sub-entity; otherwise the field is left unset.
                        if (CheckIsSchemaNameAvailable(name))
                        {
                            Schema childSchema = Schema.Lookup(new Guid(GetSchemaGuidFromName(name)));
                            if (childSchema != null)
                            {
                                Entity childEntity = new Entity(childSchema);
                                SetExtensiveDataToEntity(childEntity, value as Dictionary<string, object>);
                                entity.Set(name, childEntity);
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Depth-first search of the dictionary tree for the first non-dictionary entry named
        /// fieldName. On a match the value is replaced in place and true is returned. If the key is
        /// nowhere in the tree, nothing changes and false is returned, so a single-field Set can
        /// never add a new field.
        /// </summary>
        bool RecursiveSetValue(string fieldName, object fieldValue, Dictionary<string, object> dataStruct)
        {
            foreach (KeyValuePair<string, object> item in dataStruct)
            {
                // A nested dictionary is searched before the siblings that follow it, and a
                // dictionary-valued entry is never itself replaced. The method returns right after
                // an assignment, so enumeration never continues over a dictionary that has just
                // been changed.
                if (item.Value.GetType().Equals(typeof(Dictionary<string, object>)))
                {
                    if (RecursiveSetValue(fieldName, fieldValue, item.Value as Dictionary<string, object>))
                    {
                        return true;
                    }
                }
                else
                {
                    // string.Compare with no options is case-sensitive, so "A" and "a" are
                    // different field names.
                    if (string.Compare(item.Key, fieldName) == 0)
                    {
                        dataStruct[item.Key] = fieldValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 设置当前数据存储的指定属性值
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        void SetExtensiveDataByField(string fieldName, object fieldValue)
        {
            // With no schema name for the product there is nothing to patch.
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return;
            }
            // Reads the whole stored dictionary, because WriteExtensiveData replaces the entity as
            // a unit. Before WriteUniversalExtendData has stored anything, this returns null and
            // the Set does nothing. So the full write must run once before any single-field Set
            // takes effect.
            Dictionary<string, object> universalData = ReadExtensiveData(_curMainSchemaName);
            if (universalData != null)
            {
                RecursiveSetValue(fieldName, fieldValue, universalData);
                // Patching leaves the key set unchanged, so IsKeyChanged reports false and the
                // existing schema is reused.
                WriteExtensiveData(universalData, _curMainSchemaName);
            }
        }
        /// <summary>
        /// 写入主数据
        /// </summary>
        public void WriteUniversalExtendData()
        {
            // No product schema name means nothing is gathered and nothing is written.
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return;
            }
            #region 多个 build 共享的
            //工程设置
            _totalData[ProjectSetFieldName] = RevitModel.Current().ProjectInfoSettingTable;
            //是否为第一次进入工程
            _totalData[IsFirstOpenFieldName] = RevitModel.Current().IsFirstSetProject;
            //墙面以及楼地面
            _totalData[WallFaceSetFieldName] = RevitModel.Current().WallRefValue;
            _totalData[FloorFaceSetFieldName] = RevitModel.Current().GroundRefValue;
            //楼层拆分以及柱子拆分，感觉放到新版里了，本质上将和转化毫无关系，方便后面批量升级版的处理，放到这里
            _totalData[IsSplitColumnFieldName] = RevitModel.Current().BreakByFloor;
            _totalData[FloorSplitSetFieldName] = RevitModel.Current().FloorBelongValue;
            //文档是否发生了改变
            _totalData[IsDocumentChangedFieldName] = RevitModel.Current().DocumentChanged;
            #endregion
            #region Build2Model使用的数据

            //父子关系
            _totalData[ParentChildRelationFieldName] = RevitModel.Current().ChildParentTable;
            //墙相关的父子关系
            string wallAttchElement = _json.Serialize(RevitModel.Current().WallAttchElementTable);
            // The table is encoded as a JSON string, so the field stays a plain string field
            // whatever the table holds. GetWallAttchElement decodes it with the same serializer.
            _totalData[WallAttachElementFieldName] = wallAttchElement;
            //无主体的以及族相关构件错误信息
            string noParentElement = _json.Serialize(RevitModel.Current().NoParentElemTable);
            _totalData[NoParentElementFieldName] = noParentElement;
            //构件转化界面信息
            Dictionary<string, Dictionary<string, string>> elementTransDataTable = new Dictionary<string, Dictionary<string, string>>();
            // The outer table is keyed by each model's UniqueID as text. Each FamilyTag key and
            // its ElementTransInfo are serialized separately, so the result is a JSON object whose
            // inner keys and values are themselves JSON strings. SetElementTransData builds the
            // same shape, and the two must stay in step for GetElementTransData to read either.
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                int key = revitData.UniqueID;
                // The int id is turned into text because JavaScriptSerializer only handles
                // dictionaries whose keys are strings or objects. The same reason explains every
                // UniqueID.ToString() and key serialization below.
                string keyStr = key.ToString();
                Dictionary<string, string> tagInfoTable = new Dictionary<string, string>();
                foreach (KeyValuePair<FamilyTag, ElementTransInfo> tagInfo in revitData.ElementTransData)
                {
                    tagInfoTable[_json.Serialize(tagInfo.Key)] = _json.Serialize(tagInfo.Value);
                }
                elementTransDataTable[keyStr] = tagInfoTable;
            }
            // The second Serialize wraps the already-encoded inner strings. A reader must
            // therefore decode twice: first the outer table, then each key and value.
            _totalData[ElementTransDataFieldName] = _json.Serialize(elementTransDataTable);
            #endregion
            #region 导出报告和构件

            //导出报告构件数量的数据
            string reportNumStr = GetExportReportNum();
            // The export report values are not held in RevitModel. They are read back from storage
            // and written again unchanged, so a full write keeps whatever SetExportReportNum and
            // SetExportReportData stored. Reading first is possible because no transaction is open
            // yet.
            _totalData[ExportReportNumFieldName] = reportNumStr;
            //导出报告数据
            string reportDataStr = GetExportReportData();
            _totalData[ExportReportDataFieldName] = reportDataStr;
            //用户选择的构件
            Dictionary<int, HashSet<QCElementInfo>> elementTable = GetExportElementData();
            // An empty or missing selection is stored as an empty string instead of leaving the
            // key out. That keeps the key set the same from one write to the next, so the schema
            // is not rebuilt and the reader's empty-string check returns null.
            string exportElementDataList = string.Empty;
            if (elementTable != null && elementTable.Count > 0)
            {
                //使用Newtonsoft6.0.8在客户端反序列化失败，而且返回结果为非Serializable类型，无法获得正确的结果，需要后期优化
                //下面提供变通的构造字符串的方法，所有分割点表示为HashSet
                //{key1:{val1:{val11,val12},val2:val21},key2:{val1:{val11,val12},val2:val21}}
                exportElementDataList = GetExportElementDataStr(elementTable);
            }
            // The key is always assigned, with either the encoded string or the empty string.
            _totalData[ExportElementDataFieldName] = exportElementDataList;

            //用户选择的楼层
            List<GFloor> floorTable = GetExportFloorData();
            // Same rule as the element selection: an empty floor list is stored as an empty
            // string, so GetExportFloorData returns null for it.
            string floorTableStr = string.Empty;
            if (floorTable != null && floorTable.Count > 0)
            {
                floorTableStr = _json.Serialize(floorTable);
            }
            _totalData[ExportFloorDataFieldName] = floorTableStr;
            #endregion
            #region 分楼层归属
            //分楼层归属数据
            Dictionary<string, Dictionary<string, string>> floorBelongTable = new Dictionary<string, Dictionary<string, string>>();
            // Same encoding as SetFloorBelongData. Each floor is serialized as the inner key and
            // its element set becomes a JSON list of integer ids. Example: one floor holding
            // elements 101 and 102 gives an inner value of "[101,102]".
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                int key = revitData.UniqueID;
                Dictionary<string, string> elements = new Dictionary<string, string>();
                foreach (KeyValuePair<GFloor, HashSet<Autodesk.Revit.DB.Element>> item in revitData.FloorBelongTable)
                {
                    string keyStr = _json.Serialize(item.Key);
                    List<int> elemIdList = new List<int>();
                    foreach (Autodesk.Revit.DB.Element elem in item.Value)
                    {
                        // Only the integer id is kept. GetFloorBelongData looks the ids up again
                        // in the owning model's document and drops any that no longer exist.
                        elemIdList.Add(elem.Id.IntegerValue);
                    }
                    string valStr = _json.Serialize(elemIdList);
                    elements[keyStr] = valStr;
                }
                floorBelongTable[key.ToString()] = elements;
            }
            _totalData[FloorBelongDataFieldName] = _json.Serialize(floorBelongTable);
            #endregion
            #region 构件显隐
            //构件类型映射表
            Dictionary<string, Dictionary<string, string>> gldTypeTable = new Dictionary<string, Dictionary<string, string>>();
            // Maps each model's serialized FamilyTag keys to the stored type text, keyed by
            // UniqueID as text. SetGLDTypeTable builds the same structure.
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, string> tableVale = new Dictionary<string, string>();
                foreach (KeyValuePair<FamilyTag, string> item in revitData.GLDTypeTable)
                {
                    tableVale[_json.Serialize(item.Key)] = item.Value;//修改多个模型共同使用类型字段，造成序列化结果相同，html反序列化失败
                }
                gldTypeTable[revitData.UniqueID.ToString()] = tableVale;
            }
            _totalData[GLDTypeTableFieldName] = _json.Serialize(gldTypeTable);

            //构件显隐用户选定显示的Revit类别
            Dictionary<string, Dictionary<string, int>> symbolVisibleTable = new Dictionary<string, Dictionary<string, int>>();
            // The symbol visibility flags are encoded per model with serialized FamilyTag keys and
            // int values. GetSymbolVisibleTable rebuilds the keys using FamilyTagComparer.
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> val = new Dictionary<string, int>();
                foreach (KeyValuePair<FamilyTag, int> item in revitData.VData.SymbolVisibleTable)
                {
                    val[_json.Serialize(item.Key)] = item.Value;
                }
                symbolVisibleTable[revitData.UniqueID.ToString()] = val;
            }
            string symbolVisibleTableVale = string.Empty;
            // The outer table gets one entry per model even when that model's table is empty. So
            // the empty-string case happens only when RevitDataCollection has no models.
            if (symbolVisibleTable.Count > 0)
            {
                symbolVisibleTableVale = _json.Serialize(symbolVisibleTable);
            }
            _totalData[SymbolVisibleTableFieldName] = symbolVisibleTableVale;

            //构件显隐用户选定显示的楼层
            Dictionary<string, Dictionary<string, int>> floorVisibleTable = new Dictionary<string, Dictionary<string, int>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> val = new Dictionary<string, int>();
                foreach (KeyValuePair<GFloor, int> item in revitData.VData.FloorVisibleTable)
                {
                    val[_json.Serialize(item.Key)] = item.Value;
                }
                floorVisibleTable[revitData.UniqueID.ToString()] = val;
            }
            string floorVisibilityTableValue = string.Empty;
            if (floorVisibleTable.Count > 0)
            {
                floorVisibilityTableValue = _json.Serialize(floorVisibleTable);
            }
            _totalData[FloorVisibleTableFieldName] = floorVisibilityTableValue;
            #endregion
            #region 楼板处理
            #region 楼层配置信息

            // The project id is not held in RevitModel. Like the export values, it is read from
            // storage and written back unchanged.
            string projectId = GetProjectId();
            _totalData[ProjectIdFieldName] = projectId;
            // FloorSettingInfoTable is keyed by int, so its keys are converted to text first
            // because JavaScriptSerializer needs string dictionary keys. The values are looked up
            // again through FloorModel.Current() for each key.
            Dictionary<string, List<ElementSetNode>> floorSettingInfoTable = FloorModel.Current().FloorSettingInfoTable.Keys.ToDictionary<int, string, List<ElementSetNode>>(id => id.ToString(), id => FloorModel.Current().FloorSettingInfoTable[id]);
            string floorSettingInfoTableVale = _json.Serialize(floorSettingInfoTable);
            _totalData[FloorSetInfoFieldName] = floorSettingInfoTableVale;
            #endregion
            #region 标高归属
            //当前选择是建筑标高还是结构标高
            _totalData[RFloorTypeFieldName] = FloorModel.Current().CurFloorType;
            #endregion
            #region 预检构件
            #region 全部检查结果
            // The check results and the ignored items below also come from storage, so a full
            // write keeps what SetCheckResult and SetIgnoreCheckResult last stored.
            string resultJson = GetCheckResult();
            _totalData[LSResultFieldName] = resultJson;
            //预检构件界面实体列表的变色，这应该是打开预检构件界面时，会自动的变色，界面和模型的变色存储为一个字段
            Dictionary<string, string> graphicTable = GetGraphicTable();
            // When no table exists, an empty string is stored in its place. GetGraphicTable
            // accepts only a Dictionary<string, string>, so it returns null for that case.
            if (graphicTable == null)
            {
                _totalData[GraphicTableFieldName] = string.Empty;
            }
            else
            {
                _totalData[GraphicTableFieldName] = graphicTable;
            }
            #endregion
            #region 用户忽略项
            // Read back from storage and stored again as a string.
            string ignoreResult = GetIgnoreCheckResult();
            _totalData[IgnoreResultFieldName] = ignoreResult;
            #region 用户选择的标高
            // Stored as JSON text. GetChooseRFloor decodes it as Dictionary<string, bool>.
            _totalData[ChosedRFloorFieldName] = _json.Serialize(FloorModel.Current().LevelSelectTable);
            #endregion
            #endregion
            #endregion
            #endregion
            // _totalData lives for the life of the shared instance, so its keys carry over between
            // calls and each full write overwrites every value. Everything is written in a single
            // transaction.
            WriteExtensiveData(_totalData, _curMainSchemaName);
        }

        /// <summary>
        /// Lookup only. The result is null when no schema is registered under the name's GUID, or
        /// when there is no stored element or entity.
        /// </summary>
        Dictionary<string, object> ReadExtensiveData(string schemaName)
        {
            Schema schema = GetSchemaByName(schemaName, null);
            if (schema == null)
            {
                return null;

            }
            return GetExtensiveDataBySchema(schema);

        }

        /// <summary>
        /// Returns null when either the storage element or the entity is missing.
        /// WriteExtensiveData treats a null result as having no earlier data.
        /// </summary>
        Dictionary<string, object> GetExtensiveDataBySchema(Schema schema)
        {
            // The element is found by the current main schema name, not by the given schema. So
            // reads for any schema look on the current product's element.
            DataStorage dataStorage = GetDataStorage();
            if (dataStorage == null)
            {
                return null;
            }
            // Only the entity of this schema is read. Entities of other schemas on the same
            // element are ignored.
            Entity entity = dataStorage.GetEntity(schema);
            if (entity == null)
            {
                return null;
            }
            return GetExtensiveDataFromEntity(entity);
        }
        /// <summary>
        /// 获取实体的所有扩展数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        Dictionary<string, object> GetExtensiveDataFromEntity(Entity entity, bool isRecursive = true)
        {
            // Returns a dictionary of field name to value for every field of the entity's schema.
            // Sub-entity fields are expanded into nested dictionaries, which is the same shape
            // WriteExtensiveData and IsKeyChanged work with.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            if (entity.Schema != null)
            {
                foreach (Field field in entity.Schema.ListFields())
                {
                    object val = GetEntityDataByField(entity, field);
                    // isRecursive applies only at this level, because the nested call below uses
                    // the default of true.
                    if (val.GetType().Equals(typeof(Entity)) && isRecursive)
                    {
                        Entity childEntity = val as Entity;
                        if (childEntity != null && childEntity.IsValid())
                        {
                            val = GetExtensiveDataFromEntity(childEntity);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // A schema's field names are unique, so Add cannot meet a duplicate key. The
                    // order follows ListFields.
                    dic.Add(field.FieldName, val);
                }
            }
            return dic;
        }

        object GetEntityDataByFieldName(Entity entity, string fieldName)
        {
            return GetEntityDataByField(entity, entity.Schema.GetField(fieldName));
        }

        /// <summary>
        /// Reads a field's value as the type its schema declares. Map fields are read only when
        /// their values are string or Entity. Array fields and any value type not listed below
        /// return null.
        /// </summary>
        object GetEntityDataByField(Entity entity, Field field)
        {
            object result = null;
            switch (field.ContainerType)
            {
                // Array fields are not read here. No branch in SetFieldValue creates one.
                case ContainerType.Array:
                    break;
                // Map keys are taken as string in both branches, matching the only map kind
                // SetFieldValue creates.
                case ContainerType.Map:
                    if (field.ValueType.Equals(typeof(string)))
                    {
                        result = entity.Get<IDictionary<string, string>>(field);
                    }
                    else if (field.ValueType.Equals(typeof(Entity)))
                    {
                        result = entity.Get<IDictionary<string, Entity>>(field);
                    }
                    break;
                case ContainerType.Simple:
                    switch (field.ValueType.Name)
                    {
                        case "Double":
                            // Length-spec values are read back in millimetres, the same unit used
                            // on write, so they come back unchanged.
                            result = entity.Get<double>(field, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                            break;
                        case "Single":
                            result = entity.Get<float>(field, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                            break;
                        case "XYZ":
                            result = entity.Get<XYZ>(field, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                            break;
                        case "UV":
                            result = entity.Get<UV>(field, Autodesk.Revit.DB.UnitTypeId.Millimeters);
                            break;

                        case "Int32":
                            result = entity.Get<int>(field);
                            break;
                        case "Int16":
                            result = entity.Get<short>(field);
                            break;
                        case "Byte":
                            result = entity.Get<byte>(field);
                            break;
                        case "Boolean":
                            result = entity.Get<bool>(field);
                            break;

                        case "String":
                            result = entity.Get<string>(field);
                            break;
                        case "ElementId":
                            result = entity.Get<ElementId>(field);
                            break;
                        case "Guid":
                            result = entity.Get<System.Guid>(field);
                            break;
                        // A sub-entity is returned as an Entity. GetExtensiveDataFromEntity and
                        // RecursiveGetValue check IsValid before using it.
                        case "Entity":
                            result = entity.Get<Entity>(field);
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 在数据结构中获得值，多套模式le
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="dataStruct"></param>
        /// <returns></returns>
        object GetValueFromDataStruct(string fieldName, Dictionary<string, object> dataStruct)
        {
            // Works like RecursiveGetValue, but on a dictionary tree. It searches depth-first and
            // returns the first non-dictionary value whose key equals fieldName, or null when the
            // key is absent or the tree is null.
            if (dataStruct == null)
            {
                return null;
            }
            foreach (KeyValuePair<string, object> item in dataStruct)
            {
                // A nested dictionary is searched before later siblings. A null result from it
                // lets the scan carry on.
                if (item.Value.GetType().Equals(typeof(Dictionary<string, object>)))
                {
                    object result = GetValueFromDataStruct(fieldName, item.Value as Dictionary<string, object>);
                    if (result != null)
                    {
                        return result;
                    }
                }
                else
                {
                    if (string.Compare(item.Key, fieldName) == 0)
                    {
                        return item.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the entity's fields for one named fieldName and returns its value. It goes down
        /// only into a sub-entity that has that same name, searching it for the same name again. So
        /// on the main entity only top-level fields are found, which matches the flat layout
        /// WriteUniversalExtendData writes.
        /// </summary>
        object RecursiveGetValue(Entity entity, string fieldName, bool isRecursive = true)
        {
            if (entity.Schema != null)
            {
                foreach (Field field in entity.Schema.ListFields())
                {
                    if (string.Compare(field.FieldName, fieldName) == 0)
                    {
                        object val = GetEntityDataByField(entity, field);
                        // Only a sub-entity is searched again, and only when isRecursive is true.
                        // Any other value, or a sub-entity with isRecursive false, is returned
                        // directly.
                        if (val.GetType().Equals(typeof(Entity)) && isRecursive)
                        {
                            Entity childEntity = val as Entity;
                            if (childEntity != null && childEntity.IsValid())
                            {
                                object result = RecursiveGetValue(childEntity, fieldName);
                                if (result != null)
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                // An invalid sub-entity is skipped, and the scan moves on to later
                                // fields.
                                continue;
                            }
                        }
                        else
                        {
                            return val;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each read resolves schema, element and entity again, so it sees the state left by the
        /// latest committed write to the bound document.
        /// </summary>
        object GetSpecificFieldValue(string fieldName)
        {
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return null;
            }

            // Lookup only, never a build. The result is null until a schema exists under the main
            // name's fixed GUID.
            Schema schema = GetSchemaByName(_curMainSchemaName, null);
            if (schema == null)
            {
                return null;
            }

            DataStorage dataStorage = GetDataStorage();

            if (dataStorage == null)
            {
                return null;
            }
            // _totalEntity holds the entity from the most recent read and is replaced on every
            // call.
            _totalEntity = dataStorage.GetEntity(schema);
            if (_totalEntity == null)
            {
                return null;
            }
            //用以前的方式读取
            object result = RecursiveGetValue(_totalEntity, fieldName);
            return result;
        }


        /// <summary>
        /// 设置工程设置
        /// </summary>
        /// <param name="setVal"></param>
        public void SetProjectSetInfo(IDictionary<string, string> setVal)
        {
            // Goes through SetExtensiveDataByField, so it only has an effect after
            // WriteUniversalExtendData has stored the full dictionary. The new value must have the
            // same runtime type as the one that built the field.
            GetInstance(_curDoc).SetExtensiveDataByField(ProjectSetFieldName, setVal);
        }
        /// <summary>
        /// 获得工程设置
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetProjectSetInfo()
        {
            // Any stored value that is not exactly a Dictionary<string, string> reads as null.
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ProjectSetFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(Dictionary<string, string>)))
                {
                    return (Dictionary<string, string>)result;
                }
            }
            return null;
        }
        /// <summary>
        /// 设置是否为第一次进入工程
        /// </summary>
        /// <param name="setVal"></param>
        public void SetIsFirstOpen(bool setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(IsFirstOpenFieldName, setVal);
        }
        /// <summary>
        /// 获得是否为第一次进入工程
        /// </summary>
        /// <returns></returns>
        public bool GetIsFirstOpen()
        {
            // Falls back to true when nothing is stored or the value is not a bool. A document
            // with no stored flag is therefore treated as opened for the first time.
            object result = GetInstance(_curDoc).GetSpecificFieldValue(IsFirstOpenFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(bool)))
                {
                    return (bool)result;
                }
            }
            // This true default is also what is returned when the product has no schema name.
            return true;
        }
        /// <summary>
        /// 墙面特殊判断
        /// </summary>
        /// <param name="setVal"></param>
        public void SetWallFaceSetVal(double setVal)
        {
            // Stored as a double field with the Length spec, so the value goes through millimetre
            // conversion on write and on read.
            GetInstance(_curDoc).SetExtensiveDataByField(WallFaceSetFieldName, setVal);
        }
        /// <summary>
        /// 获得墙面设图
        /// </summary>
        /// <returns></returns>
        public double GetWallFaceSetVal()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(WallFaceSetFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(double)))
                {
                    return (double)result;
                }
            }
            // -1 is the "not stored" result here and for the other double settings below. Callers
            // must read -1 as unset, not as a real measurement.
            return -1;
        }

        /// <summary>
        /// 楼地面特殊判断
        /// </summary>
        /// <param name="setVal"></param>
        public void SetFloorFaceSetVal(double setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(FloorFaceSetFieldName, setVal);
        }
        /// <summary>
        /// 获得楼地面设图
        /// </summary>
        /// <returns></returns>
        public double GetFloorFaceSetVal()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(FloorFaceSetFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(double)))
                {
                    return (double)result;
                }
            }
            // As with the wall value, -1 means nothing is stored or the stored value is not a
            // double.
            return -1;
        }

        /// <summary>
        /// 是否拆分
        /// </summary>
        /// <param name="setVal"></param>
        public void SetIsSplitColumn(bool setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(IsSplitColumnFieldName, setVal);
        }
        /// <summary>
        /// 获得柱是否拆分
        /// </summary>
        /// <returns></returns>
        public bool GetIsSplitColumn()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(IsSplitColumnFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(bool)))
                {
                    return (bool)result;
                }
            }
            // Falls back to true when the flag is missing, so columns count as split unless false
            // was stored.
            return true;
        }

        /// <summary>
        /// 楼层拆分问题
        /// </summary>
        /// <param name="setVal"></param>
        public void SetFloorSplitSetVal(double setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(FloorSplitSetFieldName, setVal);
        }
        /// <summary>
        /// 获得楼层拆分的设定值
        /// </summary>
        /// <returns></returns>
        public double GetFloorSplitSetVal()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(FloorSplitSetFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(double)))
                {
                    return (double)result;
                }
            }
            // -1 when no floor-split value is stored or it is not a double.
            return -1;
        }

        /// <summary>
        /// 设置文档是否发生改变
        /// </summary>
        /// <param name="setVal"></param>
        public void SetIsDocumentChanged(bool setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(IsDocumentChangedFieldName, setVal);
        }
        /// <summary>
        /// 获得文档是否发生改变
        /// </summary>
        /// <returns></returns>
        public bool GetIsDocumentChanged()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(IsDocumentChangedFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(bool)))
                {
                    return (bool)result;
                }
            }
            // Falls back to false, so a document with no stored flag is treated as unchanged.
            return false;
        }

        /// <summary>
        /// 设置模型父子关系
        /// </summary>
        /// <param name="setVal"></param>
        public void SetParentChildRelation(Dictionary<string, string> setVal)
        {
            // Replaces the stored dictionary as a whole. The map field is rewritten with exactly
            // these entries.
            GetInstance(_curDoc).SetExtensiveDataByField(ParentChildRelationFieldName, setVal);
        }
        /// <summary>
        /// 获得模型父子关系
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetParentChildRelation()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ParentChildRelationFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(Dictionary<string, string>)))
                {
                    return (Dictionary<string, string>)result;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置墙相关的父子关系
        /// </summary>
        /// <param name="setVal"></param>
        public void SetWallAttchElement(Dictionary<string, IList<string>> setVal)
        {
            // Encoded as a JSON string before storage, so the field keeps the string type that
            // WriteUniversalExtendData gave it.
            string wallAttchElement = _json.Serialize(setVal);
            GetInstance(_curDoc).SetExtensiveDataByField(WallAttachElementFieldName, wallAttchElement);
        }
        /// <summary>
        /// 获得墙相关的父子关系
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, IList<string>> GetWallAttchElement()
        {
            // Reads through RevitModel's current document rather than _curDoc, which also rebinds
            // the shared instance to that document.
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(WallAttachElementFieldName);
            if (result != null)
            {
                string wallAttchElement = (string)result;
                if (!string.IsNullOrEmpty(wallAttchElement))
                {
                    // A missing or empty string returns null before any decoding. The serializer
                    // builds the IList<string> values from the JSON arrays.
                    return _json.Deserialize<Dictionary<string, IList<string>>>(wallAttchElement);
                }
            }

            return null;
        }

        /// <summary>
        /// 设置模型无父级的ElementID
        /// </summary>
        /// <param name="setVal"></param>
        public void SetNoParentElement(Dictionary<string, List<int>> setVal)
        {
            // Encoded as JSON, matching the string stored by the full write, so both paths give
            // the same field type.
            string noParentElement = _json.Serialize(setVal);
            GetInstance(_curDoc).SetExtensiveDataByField(NoParentElementFieldName, noParentElement);
        }
        /// <summary>
        /// 获得无父级的ElementID
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<int>> GetNoParentElement()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(NoParentElementFieldName);
            if (result != null)
            {
                string noParentElement = (string)result;
                if (!string.IsNullOrEmpty(noParentElement))
                {
                    return _json.Deserialize<Dictionary<string, List<int>>>(noParentElement);
                }
            }

            return null;
        }

        /// <summary>
        /// 设置构件转化界面信息
        /// </summary>
        public void SetElementTransData()
        {
            // Uses the same two-level encoding as the full write: an outer table keyed by UniqueID
            // text, with inner keys and values that are separately serialized tags and infos.
            Dictionary<string, Dictionary<string, string>> elementTransDataTable = new Dictionary<string, Dictionary<string, string>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                int key = revitData.UniqueID;
                string keyStr = key.ToString();
                Dictionary<string, string> tagInfoTable = new Dictionary<string, string>();
                foreach (KeyValuePair<FamilyTag, ElementTransInfo> tagInfo in revitData.ElementTransData)
                {
                    tagInfoTable[_json.Serialize(tagInfo.Key)] = _json.Serialize(tagInfo.Value);
                }
                elementTransDataTable[keyStr] = tagInfoTable;
            }
            // The outer Serialize produces the single string that replaces the stored field.
            string elementTransData = _json.Serialize(elementTransDataTable);
            GetInstance(_curDoc).SetExtensiveDataByField(ElementTransDataFieldName, elementTransData);
        }
        /// <summary>
        /// 获得构件转化界面信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> GetElementTransData()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(ElementTransDataFieldName);
            if (result != null)
            {
                string elementTransData = (string)result;
                if (!string.IsNullOrEmpty(elementTransData))
                {
                    // Decodes the outer object into string-keyed tables of JSON strings, then
                    // decodes each inner key and value separately. This reverses the two-level
                    // encoding used on write.
                    var elementTransDataTable = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(elementTransData);
                    if (elementTransDataTable == null)
                    {
                        return null;
                    }
                    Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> resultTable = new Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>>();
                    foreach (var item in elementTransDataTable)
                    {
                        int id = -1;
                        // Model keys that are not integers are skipped instead of failing the
                        // whole read. Example: key "12" becomes 12, and key "x" is dropped.
                        if (!int.TryParse(item.Key, out id))
                        {
                            continue;
                        }
                        // FamilyTagComparer decides key equality. Two decoded tags that it counts
                        // as equal collapse into one entry, and the later value wins.
                        Dictionary<FamilyTag, ElementTransInfo> tagInfo = new Dictionary<FamilyTag, ElementTransInfo>(FamilyTagComparer.Comparer);
                        foreach (var tagInfoItem in item.Value)
                        {
                            tagInfo[_json.Deserialize<FamilyTag>(tagInfoItem.Key)] = _json.Deserialize<ElementTransInfo>(tagInfoItem.Value);
                        }
                        resultTable[id] = tagInfo;
                    }
                    return resultTable;
                }
            }

            return null;
        }

        /// <summary>
        /// 设置导出报告构件复数量数据
        /// </summary>
        /// <param name="setVal"></param>
        public void SetExportReportNum(string setVal)
        {
            // Stored as-is. The full write reads this value back and stores it again, so it
            // survives later full writes.
            GetInstance(_curDoc).SetExtensiveDataByField(ExportReportNumFieldName, setVal);
        }
        /// <summary>
        /// 获得导出报告构件数量数据
        /// </summary>
        /// <returns></returns>
        public string GetExportReportNum()
        {
            // An empty string stands for both "never stored" and "stored empty".
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ExportReportNumFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 设置导出报告数据
        /// </summary>
        /// <param name="setVal"></param>
        public void SetExportReportData(string setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(ExportReportDataFieldName, setVal);
        }
        /// <summary>
        /// 获得导出报告数据
        /// </summary>
        /// <returns></returns>
        public string GetExportReportData()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ExportReportDataFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 转化 Dictionary<int, HashSet<QCElementInfo>> 为字符串
        /// 可以用以下来快速测试
        /// GetInstance(_curDoc).SetExportElementData(_curRevitData.ExportElementInfo);
        /// </summary>
        /// <param name="setVal"></param>
        /// <returns></returns>
        private string GetExportElementDataStr(Dictionary<int, HashSet<QCElementInfo>> setVal)
        {
            // Encodes the export table as nested JSON arrays of strings, laid out by position for
            // GetExportElementData to read back by index. Each item is [key, infoList], each info
            // is [Category, detailList], and each detail is [Name, tagKeys, tagValues]. Every
            // inner array is serialized to a string before it goes into its parent, so each level
            // decodes as a List<string>.
            List<string> resultList = new List<string>();
            foreach (KeyValuePair<int, HashSet<QCElementInfo>> item in setVal)
            {
                List<string> itemList = new List<string>();
                itemList.Add(item.Key.ToString());
                List<string> infoList = new List<string>();
                foreach (QCElementInfo info in item.Value)
                {
                    List<string> detailList = new List<string>();
                    foreach (QCElementDetail detail in info.Detail)
                    {
                        List<string> tagList = new List<string>();
                        // The tag dictionary is split into two parallel lists because its keys are
                        // objects, which the serializer cannot use as dictionary keys. Entry i of
                        // the key list pairs with entry i of the flag list.
                        Dictionary<FamilyTag, bool> detailReslut = detail.Tag;
                        List<FamilyTag> keyReslut = new List<FamilyTag>();
                        List<bool> valueReslt = new List<bool>();
                        foreach (KeyValuePair<FamilyTag, bool> tagInfo in detailReslut)
                        {
                            keyReslut.Add(tagInfo.Key);
                            valueReslt.Add(tagInfo.Value);
                        }
                        tagList.Add(detail.Name);
                        tagList.Add(_json.Serialize(keyReslut));
                        tagList.Add(_json.Serialize(valueReslt));

                        // Each detail becomes one JSON string, so the detail list is a list of
                        // strings.
                        detailList.Add(_json.Serialize(tagList));

                    }
                    List<string> tempList = new List<string>();
                    tempList.Add(info.Category);
                    // Category comes first and the encoded detail list second. The reader depends
                    // on this order.
                    tempList.Add(_json.Serialize(detailList));
                    infoList.Add(_json.Serialize(tempList));
                }
                itemList.Add(_json.Serialize(infoList));
                resultList.Add(_json.Serialize(itemList));
            }
            // Example: key 5 holding one info of category "C", with one detail "D" whose single
            // tag maps to true, becomes a one-element list. That element is the string form of
            // ["5", "[...]"], whose second entry encodes the info list.
            string setValStr = _json.Serialize(resultList);
            return setValStr;
        }
        /// <summary>
        /// 设置导出报告和构件导出数据
        /// </summary>
        /// <param name="setVal"></param>
        public void SetExportElementData(Dictionary<int, HashSet<QCElementInfo>> setVal)
        {
            //使用Newtonsoft6.0.8在客户端反序列化失败，而且返回结果为非Serializable类型，无法获得正确的结果，需要后期优化
            //下面提供变通的构造字符串的方法，所有分割点表示为HashSet
            //{key1:{val1:{val11,val12},val2:val21},key2:{val1:{val11,val12},val2:val21}}
            string setValStr = GetExportElementDataStr(setVal);
            // Goes through SetExtensiveDataByField, so it needs an earlier full write to have
            // taken effect.
            GetInstance(_curDoc).SetExtensiveDataByField(ExportElementDataFieldName, setValStr);
        }
        /// <summary>
        /// 获得导出数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, HashSet<QCElementInfo>> GetExportElementData()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ExportElementDataFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    string resultStr = (string)result;
                    if (!string.IsNullOrEmpty(resultStr))
                    {
                        // Reverses GetExportElementDataStr level by level. Each level is a JSON
                        // array whose entries are themselves JSON-array strings.
                        List<string> resultList = _json.Deserialize<List<string>>(resultStr);
                        if (resultList == null)
                        {
                            return null;
                        }
                        Dictionary<int, HashSet<QCElementInfo>> elementTable = new Dictionary<int, HashSet<QCElementInfo>>();
                        foreach (string item in resultList)
                        {
                            // QCElementInfoComparer decides which infos count as the same. Adding
                            // an info equal to one already in the set leaves the set unchanged.
                            HashSet<QCElementInfo> hashSet = new HashSet<QCElementInfo>(QCElementInfoComparer.Comparer);
                            int key = -1;
                            List<string> itemResult = _json.Deserialize<List<string>>(item);
                            // Position 0 holds the integer key and position 1 the info list. A key
                            // that fails to parse leaves key as 0, since TryParse sets its output
                            // to 0 on failure.
                            for (int i = 0; i < itemResult.Count; i++)
                            {
                                if (i == 0)
                                {
                                    int.TryParse(itemResult[i], out key);
                                }
                                else
                                {
                                    // The info list is decoded from the string at this position,
                                    // and each entry is decoded again below.
                                    List<string> infoList = _json.Deserialize<List<string>>(itemResult[i]);
                                    foreach (string info in infoList)
                                    {
                                        List<string> infoDetaiList = _json.Deserialize<List<string>>(info);
                                        // An empty inner array is skipped, so it adds no info.
                                        if (infoDetaiList.Count == 0)
                                        {
                                            continue;
                                        }
                                        QCElementInfo infoVal = new QCElementInfo();
                                        // Positions are fixed: 0 is Category and 1 is the encoded
                                        // detail list. Any further positions are ignored.
                                        for (int j = 0; j < infoDetaiList.Count; j++)
                                        {
                                            if (j == 0)
                                            {
                                                infoVal.Category = infoDetaiList[j];
                                            }
                                            if (j == 1)
                                            {
                                                List<string> detailList = _json.Deserialize<List<string>>(infoDetaiList[j]);
                                                foreach (string detail in detailList)
                                                {
                                                    List<string> detailResult = _json.Deserialize<List<string>>(detail);
                                                    if (detailResult.Count == 0)
                                                    {
                                                        continue;
                                                    }
                                                    QCElementDetail detailVal = new QCElementDetail();
                                                    for (int k = 0; k < detailResult.Count; k++)
                                                    {
                                                        if (k == 0)
                                                        {
                                                            detailVal.Name = detailResult[k];
                                                        }
                                                        // Position 1 holds the tag keys and position 2 their
                                                        // flags, and both are read when k is 1. Pairs are
                                                        // rebuilt by index, so the two lists must have equal
                                                        // length, with the keys first.
                                                        if (k == 1)
                                                        {
                                                            List<FamilyTag> tagKeys = _json.Deserialize<List<FamilyTag>>(detailResult[k]);
                                                            List<bool> tagValues = _json.Deserialize<List<bool>>(detailResult[k + 1]);
                                                            for (int t = 0; t < tagKeys.Count; t++)
                                                            {
                                                                // Assigning through the indexer means a repeated tag
                                                                // overwrites the earlier flag.
                                                                detailVal.Tag[tagKeys[t]] = tagValues[t];
                                                            }
                                                        }
                                                    }
                                                    infoVal.Detail.Add(detailVal);
                                                }
                                            }
                                        }
                                        // Infos are added to the key's set one at a time, then the
                                        // set is stored under the key.
                                        hashSet.Add(infoVal);
                                    }
                                    elementTable[key] = hashSet;
                                }
                            }
                        }
                        return elementTable;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 设置导出界面选择的楼层数据
        /// </summary>
        /// <param name="floors"></param>
        public void SetExportFloorData(List<GFloor> floors)
        {
            // Encoded to JSON before storage. An empty list becomes "[]" here, while
            // WriteUniversalExtendData stores an empty string for it.
            GetInstance(_curDoc).SetExtensiveDataByField(ExportFloorDataFieldName, _json.Serialize(floors));
        }

        /// <summary>
        /// 获得导出界面选项的楼层数据
        /// </summary>
        /// <returns></returns>
        public List<GFloor> GetExportFloorData()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(ExportFloorDataFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    string resultStr = (string)result;
                    if (!string.IsNullOrEmpty(resultStr))
                    {
                        // Decodes straight into a List<GFloor>. An empty string has already
                        // returned null above.
                        List<GFloor> floorData = _json.Deserialize<List<GFloor>>(resultStr);
                        return floorData;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 设置楼层归属数据
        /// </summary>
        public void SetFloorBelongData()
        {
            // Same encoding as the floor-ownership block in WriteUniversalExtendData: per-model
            // tables of serialized floors mapped to JSON lists of integer element ids.
            Dictionary<string, Dictionary<string, string>> floorBelongTable = new Dictionary<string, Dictionary<string, string>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                int key = revitData.UniqueID;
                Dictionary<string, string> elements = new Dictionary<string, string>();
                foreach (KeyValuePair<GFloor, HashSet<Autodesk.Revit.DB.Element>> item in revitData.FloorBelongTable)
                {
                    string keyStr = _json.Serialize(item.Key);
                    List<int> elemIdList = new List<int>();
                    foreach (Autodesk.Revit.DB.Element elem in item.Value)
                    {
                        elemIdList.Add(elem.Id.IntegerValue);
                    }
                    string valStr = _json.Serialize(elemIdList);
                    elements[keyStr] = valStr;
                }
                floorBelongTable[key.ToString()] = elements;
            }
            GetInstance(_curDoc).SetExtensiveDataByField(FloorBelongDataFieldName, _json.Serialize(floorBelongTable));
        }
        /// <summary>
        /// 获得分楼层归属数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<GFloor, HashSet<Autodesk.Revit.DB.Element>>> GetFloorBelongData()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(FloorBelongDataFieldName);
            if (result != null)
            {
                string resultStr = (string)result;
                if (!string.IsNullOrEmpty(resultStr))
                {
                    var floorBelongTable = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(resultStr);
                    if (floorBelongTable == null)
                    {
                        return null;
                    }
                    Dictionary<int, Dictionary<GFloor, HashSet<Autodesk.Revit.DB.Element>>> belongTable = new Dictionary<int, Dictionary<GFloor, HashSet<Autodesk.Revit.DB.Element>>>();
                    foreach (var item in floorBelongTable)
                    {
                        int id = -1;
                        if (!int.TryParse(item.Key, out id))
                        {
                            continue;
                        }
                        // The model is found by the stored id. Models that no longer exist are
                        // skipped along with all of their floors.
                        RevitData revitData = RevitModel.FindRevtiDataById(id);
                        if (revitData == null)
                        {
                            continue;
                        }
                        // GFloorInfoComparer decides floor equality, and ElementComparer decides
                        // element equality in the sets below.
                        Dictionary<GFloor, HashSet<Autodesk.Revit.DB.Element>> floorWithElement = new Dictionary<GFloor, HashSet<Autodesk.Revit.DB.Element>>(GFloorInfoComparer.Comparer);
                        foreach (var floorItem in item.Value)
                        {
                            GFloor floor = _json.Deserialize<GFloor>(floorItem.Key);
                            HashSet<Autodesk.Revit.DB.Element> elements = new HashSet<Autodesk.Revit.DB.Element>(ElementComparer.Comparer);
                            List<int> elemIdList = _json.Deserialize<List<int>>(floorItem.Value);
                            foreach (int elemId in elemIdList)
                            {
                                // new ElementId(int) rebuilds the id from its integer value.
                                // Elements deleted since the write come back null and are dropped.
                                Autodesk.Revit.DB.Element elem = revitData.Document.GetElement(new ElementId(elemId));
                                if (elem != null)
                                {
                                    elements.Add(elem);
                                }
                            }
                            floorWithElement[floor] = elements;
                        }
                        belongTable[id] = floorWithElement;
                    }
                    return belongTable;
                }
            }
            return null;
        }

        /// <summary>
        /// 批量升级
        /// 设置构件和GLD构件类型映射表
        /// </summary>
        public void SetGLDTypeTable()
        {
            Dictionary<string, Dictionary<string, string>> gldTypeTable = new Dictionary<string, Dictionary<string, string>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, string> tableVale = new Dictionary<string, string>();
                foreach (KeyValuePair<FamilyTag, string> item in revitData.GLDTypeTable)
                {
                    tableVale[_json.Serialize(item.Key)] = item.Value;
                }
                gldTypeTable[revitData.UniqueID.ToString()] = tableVale;
            }
            // The outer table is keyed by UniqueID text, and inner keys are serialized FamilyTags
            // mapped to the stored type text.
            GetInstance(_curDoc).SetExtensiveDataByField(GLDTypeTableFieldName, _json.Serialize(gldTypeTable));
        }

        /// <summary>
        /// 批量升级
        /// 获得构件和GLD构件类型映射表
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<FamilyTag, string>> GetGLDTypeTable()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(GLDTypeTableFieldName);
            if (result != null)
            {
                string resultStr = (string)result;
                if (!string.IsNullOrEmpty(resultStr))
                {
                    // Decodes the outer table, then turns each serialized tag key back into a
                    // FamilyTag.
                    var floorBelongTable = _json.Deserialize<Dictionary<string, Dictionary<string, string>>>(resultStr);
                    if (floorBelongTable == null)
                    {
                        return null;
                    }
                    Dictionary<int, Dictionary<FamilyTag, string>> belongTable = new Dictionary<int, Dictionary<FamilyTag, string>>();
                    foreach (var item in floorBelongTable)
                    {
                        int id = -1;
                        if (!int.TryParse(item.Key, out id))
                        {
                            continue;
                        }
                        Dictionary<FamilyTag, string> result2 = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
                        foreach (var subItem in item.Value)
                        {
                            // Keys are matched with FamilyTagComparer, so tags it counts as equal
                            // collapse and the later value wins.
                            result2[_json.Deserialize<FamilyTag>(subItem.Key)] = subItem.Value;
                        }
                        belongTable[id] = result2;
                    }
                    return belongTable;
                }
            }
            return null;
        }

        /// <summary>
        /// 批量升级
        /// 设置构件显隐用户选定显示的Revit类别
        /// </summary>
        public void SetSymbolVisibleTable()
        {
            Dictionary<string, Dictionary<string, int>> symbolVisibleTable = new Dictionary<string, Dictionary<string, int>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> val = new Dictionary<string, int>();
                foreach (KeyValuePair<FamilyTag, int> item in revitData.VData.SymbolVisibleTable)
                {
                    val[_json.Serialize(item.Key)] = item.Value;
                }
                symbolVisibleTable[revitData.UniqueID.ToString()] = val;
            }
            // The whole per-model table is serialized into one string and replaces the stored
            // field.
            GetInstance(_curDoc).SetExtensiveDataByField(SymbolVisibleTableFieldName, _json.Serialize(symbolVisibleTable));
        }
        /// <summary>
        /// 批量升级
        /// 获得构件显隐用户选定显示的Revit类别
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<FamilyTag, int>> GetSymbolVisibleTable()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(SymbolVisibleTableFieldName);
            if (result != null)
            {
                string resultStr = (string)result;
                if (!string.IsNullOrEmpty(resultStr))
                {
                    var symbolVisibleTable = _json.Deserialize<Dictionary<string, Dictionary<string, int>>>(resultStr);
                    if (symbolVisibleTable == null)
                    {
                        return null;
                    }
                    Dictionary<int, Dictionary<FamilyTag, int>> symbolTable = new Dictionary<int, Dictionary<FamilyTag, int>>();
                    foreach (var item in symbolVisibleTable)
                    {
                        int id = -1;
                        if (!int.TryParse(item.Key, out id))
                        {
                            continue;
                        }
                        // Tag keys are rebuilt with FamilyTagComparer, and the int values are
                        // copied over unchanged.
                        Dictionary<FamilyTag, int> result2 = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);
                        foreach (var subItem in item.Value)
                        {
                            result2[_json.Deserialize<FamilyTag>(subItem.Key)] = subItem.Value;
                        }
                        symbolTable[id] = result2;
                    }
                    return symbolTable;
                }
            }
            return null;
        }

        /// <summary>
        /// 批量升级
        /// 设置构件显隐用户选定是否显示
        /// </summary>
        public void SetFloorVisibleTable()
        {
            Dictionary<string, Dictionary<string, int>> floorVisibleTable = new Dictionary<string, Dictionary<string, int>>();
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                Dictionary<string, int> val = new Dictionary<string, int>();
                foreach (KeyValuePair<GFloor, int> item in revitData.VData.FloorVisibleTable)
                {
                    val[_json.Serialize(item.Key)] = item.Value;
                }
                floorVisibleTable[revitData.UniqueID.ToString()] = val;
            }
            // Floors are serialized as inner keys with their int flags as values, keyed per model
            // by UniqueID text.
            GetInstance(_curDoc).SetExtensiveDataByField(FloorVisibleTableFieldName, _json.Serialize(floorVisibleTable));
        }
        /// <summary>
        /// 批量升级
        /// 获得构件显隐用户选定是否显示
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, Dictionary<GFloor, int>> GetFloorVisibleTable()
        {
            object result = GetInstance(RevitModel.Current().CurDocument).GetSpecificFieldValue(FloorVisibleTableFieldName);
            if (result != null)
            {
                string resultStr = (string)result;
                if (!string.IsNullOrEmpty(resultStr))
                {
                    var floorVisibleTable = _json.Deserialize<Dictionary<string, Dictionary<string, int>>>(resultStr);
                    if (floorVisibleTable == null)
                    {
                        return null;
                    }
                    Dictionary<int, Dictionary<GFloor, int>> symbolTable = new Dictionary<int, Dictionary<GFloor, int>>();
                    foreach (var item in floorVisibleTable)
                    {
                        int id = -1;
                        if (!int.TryParse(item.Key, out id))
                        {
                            continue;
                        }
                        Dictionary<GFloor, int> result2 = new Dictionary<GFloor, int>(GFloorInfoComparer.Comparer);
                        foreach (var subItem in item.Value)
                        {
                            // Floor keys are decoded and matched with GFloorInfoComparer, so
                            // floors it counts as equal collapse into one entry.
                            result2[_json.Deserialize<GFloor>(subItem.Key)] = subItem.Value;
                        }
                        symbolTable[id] = result2;
                    }
                    return symbolTable;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置楼层配置信息
        /// </summary>
        /// <param name="setVal"></param>
        public void SetFloorSetInfo(string setVal)
        {
            // The value is stored as given. The full write encodes FloorSettingInfoTable itself
            // and overwrites this field.
            GetInstance(_curDoc).SetExtensiveDataByField(FloorSetInfoFieldName, setVal);
        }
        /// <summary>
        /// 获得楼层配置信息
        /// </summary>
        public string GetFloorSetInfo()
        {
            // An empty string means nothing is stored or the value is not a string.
            object result = GetInstance(_curDoc).GetSpecificFieldValue(FloorSetInfoFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 设置工程ID
        /// </summary>
        /// <param name="setVal"></param>
        public void SetProjectId(string setVal)
        {
            // This is the value the full write reads back and stores again.
            GetInstance(_curDoc).SetExtensiveDataByField(ProjectIdFieldName, setVal);
        }
        /// <summary>
        /// 获得工程ID
        /// </summary>
        public string GetProjectId()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ProjectIdFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置当前选择是建筑标高还是结构标高
        /// </summary>
        /// <param name="setVal"></param>
        public void SetFloorType(string setVal)
        {
            // The full write overwrites this field from FloorModel.Current().CurFloorType.
            GetInstance(_curDoc).SetExtensiveDataByField(RFloorTypeFieldName, setVal);
        }
        /// <summary>
        /// 获得当前选择是建筑标高还是结构标高
        /// </summary>
        public string GetFloorType()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(RFloorTypeFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置预检构件全部预检结果
        /// </summary>
        /// <param name="setVal"></param>
        public void SetCheckResult(string setVal)
        {
            GetInstance(_curDoc).SetExtensiveDataByField(LSResultFieldName, setVal);
        }
        /// <summary>
        /// 获得预检构件全部预检结果
        /// </summary>
        /// <returns></returns>
        public string GetCheckResult()
        {
            // The full write reads this back, so a stored result survives later full writes.
            object result = GetInstance(_curDoc).GetSpecificFieldValue(LSResultFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置预检构件界面实体类别颜色改变的存储
        /// </summary>
        /// <param name="setVal"></param>
        public void SetGraphicTable(Dictionary<string, string> setVal)
        {
            // Stored as a string map field. The new value must keep the same runtime type as when
            // the schema was built.
            GetInstance(_curDoc).SetExtensiveDataByField(GraphicTableFieldName, setVal);
        }
        /// <summary>
        /// 获得预检构件界面实体类别颜色改变的存储
        /// </summary>
        public Dictionary<string, string> GetGraphicTable()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(GraphicTableFieldName);
            if (result != null)
            {
                // Only a Dictionary<string, string> is returned. The empty string stored when no
                // table existed reads as null.
                if (result.GetType().Equals(typeof(Dictionary<string, string>)))
                {
                    return (Dictionary<string, string>)result;
                }
            }
            return null;
        }
        /// <summary>
        /// 设置用户忽略选项
        /// </summary>
        /// <param name="setVal"></param>
        public void SetIgnoreCheckResult(string setVal)
        {
            // The full write reads this back, so the ignore list survives later full writes.
            GetInstance(_curDoc).SetExtensiveDataByField(IgnoreResultFieldName, setVal);
        }
        /// <summary>
        /// 获得用户忽略选项，如果Revit关闭comboBox默认显示的图元，这个存储就不能再继续存储当前页面的ignoreTable，而应该从这里读取，同时传入到下一个页面，因为显示的规则字段需要依赖这个进行可见性显示。
        /// 上面还有个说法，如果关闭了两种模型依赖的字典，下次打开文档全部解析
        /// 不同文档已经做了存储隔离
        /// </summary>
        /// <returns></returns>
        public string GetIgnoreCheckResult()
        {
            // Any non-string value reads as the empty string.
            object result = GetInstance(_curDoc).GetSpecificFieldValue(IgnoreResultFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    return (string)result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 设置用户选择的标高
        /// </summary>
        /// <param name="setVal"></param>
        public void SetChooseRFloor(Dictionary<string, bool> setVal)
        {
            // Encoded to JSON text, matching what the full write stores from LevelSelectTable.
            GetInstance(_curDoc).SetExtensiveDataByField(ChosedRFloorFieldName, _json.Serialize(setVal));
        }
        /// <summary>
        /// 获得用户选择的标高
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, bool> GetChooseRFloor()
        {
            object result = GetInstance(_curDoc).GetSpecificFieldValue(ChosedRFloorFieldName);
            if (result != null)
            {
                if (result.GetType().Equals(typeof(string)))
                {
                    string resultStr = (string)result;
                    if (!string.IsNullOrEmpty(resultStr))
                    {
                        // A missing or empty string returns null. Otherwise the JSON object is
                        // decoded into name-to-bool pairs.
                        return _json.Deserialize<Dictionary<string, bool>>(resultStr);
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
