/*
 * Stores and reads per-element data in Revit extensible storage, choosing one of twelve schema
 * GUIDs by the kind of data and the current product type. The constructor first fills the
 * schema-name-to-GUID map for the requested StoreDataType, then picks the schema name that matches
 * RevitModel.Current().ProductType, so both steps run before any read or write.
 * WriteModelAnalysisData turns each solid's property dictionary into JSON text and passes the
 * keyed strings to the inherited WriteExtensiveData. ReadModelAnalysisData reverses this from the
 * element's entity. The two static helpers find elements, or build a filter, for the product's
 * monitor-data schema only.
 */
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Revit2GFCModel.DataStorager
{
    public class ElementStoragerManager : StoragerBase
    {
        //转化数据的Json数据
        private const string GMPConGuidDesc = "67967F8C-CE02-4DF4-9B59-C9AF9ADD4EAC";
        private const string GQIConGuidDesc = "46342425-E4CE-4428-A01F-77039AD2A831";
        private const string DORLETORConGuidDesc = "4B9EC2EF-DED1-4040-8F48-B4C9CE538592";
        private const string GGJConGuidDesc = "12C1BE3B-DFCF-4ACB-828C-2FEB40DAAE30";
        //监控项的Json数据
        private const string GMPMonGuidDesc = "C62BAA06-B47B-4419-AE93-904E28BC50EB";
        private const string GQIMonGuidDesc = "B8B23CC6-CC6A-4171-85AE-3C8C7FC71AA0";
        private const string DORLETORMonGuidDesc = "4CEA031C-E8BF-41CC-A851-8451A5CA46EC";
        private const string GGJMonGuidDesc = "1899002B-44F1-4C9F-918D-C16DB77AEE3A";
        //链接模型监控项的Json数据
        private const string GMPLinkGuidDesc = "02B3CFB5-7AED-46B8-9C69-1836582CE01A";
        private const string GQILinkGuidDesc = "D98E24E3-1553-4428-B51C-6964465975B0";
        private const string DORLETORLinkGuidDesc = "0006F7A9-20BB-4242-9D9A-223F8EA8E287";
        private const string GGJLinkGuidDesc = "F7C8C2DC-2587-4562-A4C0-1E8EBB605497";

        /// <summary>
        /// Schema names for the GMP, GQI, DORLETOR and GGJ products; they stay empty until
        /// BuildSchemaMap assigns them for one StoreDataType.
        /// </summary>
        private string StoredMainSchemaName = string.Empty;

        private string StoreMainSchemaName_GQI = string.Empty;

        private string StoreMainSchemaName_DORLETOR = string.Empty;

        private string StoreMainSchemaName_GGJ = string.Empty;

        private string StoreMainFieldName = string.Empty;

        public ElementStoragerManager(Document doc, Element element, StoreDataType dataType) : base(doc)
        {
            // Must come before GetProductSchemaName, which only returns names this call assigns;
            // for a StoreDataType outside the three handled cases the names stay empty, and reads
            // and writes then return early.
            BuildSchemaMap(dataType);

            _curStoreObj = element;
            //当前schemaname，根据产品类型来判断
            _curMainSchemaName = GetProductSchemaName();
        }

        /// <summary>
        /// 获取模型中包含该订阅的元素
        /// </summary>
        /// <param name="elementIds">指定搜索的元素id集合</param>
        public static IList<Element> GetElementsBySchema(Document doc, ICollection<ElementId> elementIds = null)
        {
            FilteredElementCollector filteredElementCollector = null;

            // Without ids the whole document is searched; with ids only those elements are tested.
            if (null == elementIds)
            {
                filteredElementCollector = new FilteredElementCollector(doc);
            }
            else
            {
                filteredElementCollector = new FilteredElementCollector(doc, elementIds);
            }

            //对应的监控数据存储schema的guid描述
            string guidDesc = string.Empty;
            string productType = RevitModel.Current().ProductType;
            // Always selects the monitor-data GUID, whatever StoreDataType an instance uses. Only
            // the four listed product types set a GUID; any other leaves guidDesc empty, and the
            // Guid constructor below then throws a FormatException.
            switch (productType)
            {
                case "GMP":
                    {
                        guidDesc = GMPMonGuidDesc;
                        break;
                    }
                case "GQI":
                    {
                        guidDesc = GQIMonGuidDesc;
                        break;
                    }
                case "DORLETOR":
                    {
                        guidDesc = DORLETORMonGuidDesc;
                        break;
                    }
                case "GGJ":
                    {
                        guidDesc = GGJMonGuidDesc;
                        break;
                    }
            }

            ExtensibleStorageFilter filter = new ExtensibleStorageFilter(new Guid(guidDesc));

            // Element types are excluded, so only instance elements that carry an entity of that
            // schema are returned.
            return filteredElementCollector.WherePasses(filter).WhereElementIsNotElementType().ToElements();
        }

        /// <summary>
        /// Builds the same monitor-data filter as GetElementsBySchema but returns it instead of
        /// applying it; the same product-type rule and exception apply.
        /// </summary>
        public static ExtensibleStorageFilter GetExtensibleFilter(Document doc)
        {
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);

            //对应的监控数据存储schema的guid描述
            string guidDesc = string.Empty;
            string productType = RevitModel.Current().ProductType;
            switch (productType)
            {
                case "GMP":
                    {
                        guidDesc = GMPMonGuidDesc;
                        break;
                    }
                case "GQI":
                    {
                        guidDesc = GQIMonGuidDesc;
                        break;
                    }
                case "DORLETOR":
                    {
                        guidDesc = DORLETORMonGuidDesc;
                        break;
                    }
                case "GGJ":{
                        guidDesc = GGJMonGuidDesc;
                        break;
                    }
            }

            ExtensibleStorageFilter filter = new ExtensibleStorageFilter(new Guid(guidDesc));

            return filter;
        }

        /// <summary>
        /// 构建调整后所需要的Schema映射关系
        /// </summary>
        /// <param name="dataType"></param>
        private void BuildSchemaMap(StoreDataType dataType)
        {
            // A fresh map on each call; each case adds four distinct names, so Add never meets a
            // duplicate key.
            SchemaNameGuidPair = new Dictionary<string, string>();
            switch (dataType)
            {
                case StoreDataType.ModelAnalysisData:
                    {
                        StoredMainSchemaName = "模型转化数据";

                        StoreMainSchemaName_GQI = "GQI模型转化数据";

                        // The DORLETOR product uses names with the GCL prefix in every data type.
                        StoreMainSchemaName_DORLETOR = "GCL模型转化数据";

                        StoreMainSchemaName_GGJ = "GGJ模型转化数据";

                        StoreMainFieldName = "转化完的数据";

                        SchemaNameGuidPair.Add(StoredMainSchemaName, GMPConGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GQI, GQIConGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_DORLETOR, DORLETORConGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GGJ, GGJConGuidDesc);

                        break;
                    }
                case StoreDataType.MonitorAnalysisData:
                    {
                        StoredMainSchemaName = "模型监控数据";

                        StoreMainSchemaName_GQI = "GQI模型监控数据";

                        StoreMainSchemaName_DORLETOR = "GCL模型监控数据";

                        StoreMainSchemaName_GGJ = "GGJ模型监控数据";

                        StoreMainFieldName = "获取的监控数据";

                        SchemaNameGuidPair.Add(StoredMainSchemaName, GMPMonGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GQI, GQIMonGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_DORLETOR, DORLETORMonGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GGJ, GGJMonGuidDesc);

                        break;
                    }
                case StoreDataType.LinkMonitorData:
                    {
                        StoredMainSchemaName = "链接模型监控数据";

                        StoreMainSchemaName_GQI = "GQI链接模型监控数据";

                        StoreMainSchemaName_DORLETOR = "GCL链接模型监控数据";

                        StoreMainSchemaName_GGJ = "GGJ链接模型监控数据";

                        StoreMainFieldName = "获取的链接模型监控数据";

                        SchemaNameGuidPair.Add(StoredMainSchemaName, GMPLinkGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GQI, GQILinkGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_DORLETOR, DORLETORLinkGuidDesc);

                        SchemaNameGuidPair.Add(StoreMainSchemaName_GGJ, GGJLinkGuidDesc);

                        break;
                    }
            }
        }

        /// <summary>
        /// 根据产品名称获取当前数据存储对应的Schemaname
        /// </summary>
        private string GetProductSchemaName()
        {
            // Example: with MonitorAnalysisData and product "GQI" the result is "GQI模型监控数据", whose
            // GUID in SchemaNameGuidPair is GQIMonGuidDesc. Unrecognized product types fall back
            // to the GMP name.
            string productType = RevitModel.Current().ProductType;
            switch (productType)
            {
                case "GQI":
                    {
                        return StoreMainSchemaName_GQI;
                    }
                case "DORLETOR":
                    {
                        return StoreMainSchemaName_DORLETOR;
                    }
                case "GGJ":
                    {
                        return StoreMainSchemaName_GGJ;
                    }
                case "GMP":
                    {
                        return StoredMainSchemaName;
                    }
            }
            return StoredMainSchemaName;
        }

        /// <param name="solidInfos">key is solidkey</param>
        /// <param name="isStartTrans"></param>
        public void WriteModelAnalysisData(Dictionary<string, Dictionary<string, string>> solidInfos, bool isStartTrans)
        {
            // An empty name means BuildSchemaMap matched no StoreDataType; nothing is written.
            if (String.IsNullOrEmpty(_curMainSchemaName))
            {
                return;
            }

            // Each solid key maps to the JSON text of its property dictionary, e.g. {"s1":
            // {"Area": "2"}} becomes {"s1": JSON text of {"Area": "2"}}; a null solidInfos throws
            // in the loop below.
            Dictionary<string, string> solidInfoDic = new Dictionary<string, string>();

            foreach (KeyValuePair<string, Dictionary<string, string>> kv in solidInfos)
            {
                string jsonInfo = _json.Serialize(kv.Value);

                solidInfoDic[kv.Key]=jsonInfo;
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();

            // The whole map is stored as one field whose name comes from the inherited
            // _mainFieldName.
            dic[_mainFieldName] = solidInfoDic;

            // isStartTrans is passed through to WriteExtensiveData unchanged.
            WriteExtensiveData(dic, _curMainSchemaName, isStartTrans);
        }

        public Dictionary<string, Dictionary<string, string>> ReadModelAnalysisData()
        {
            if (String.IsNullOrEmpty(_curMainSchemaName))
            {
                return null;
            }

            // Returns null in three cases: no schema name, no schema found by
            // GetExistSchemaByName, or no entity for it; callers must handle null.
            Schema schema = GetExistSchemaByName(_curStoreObj, _curMainSchemaName);

            if (null == schema)
            {
                return null;
            }
            Entity entity = GetCurObjEntity(schema);

            if (null == entity)
            {
                return null;
            }

            Dictionary<string, Dictionary<string, string>> jsonInfo = new Dictionary<string, Dictionary<string, string>>();

            // Every field of the schema is tried, but only values that are string-to-string
            // dictionaries are kept; other field types are skipped.
            foreach (Field f in entity.Schema.ListFields())
            {
                object fieldInfo = GetSpecificFieldValue(f.FieldName);
                if (fieldInfo is Dictionary<string, string>)
                {
                    jsonInfo[f.FieldName] = fieldInfo as Dictionary<string, string>;
                }
            }

            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();

            // Flattens all kept fields into one map keyed by solid key; if two fields hold the
            // same key, the later field's value overwrites the earlier one.
            foreach (KeyValuePair<string, Dictionary<string, string>> kv in jsonInfo)
            {
                Dictionary<string, string> jsonDic = kv.Value;

                foreach (KeyValuePair<string, string> _kv in jsonDic)
                {
                    // Reverses the serialization done in WriteModelAnalysisData, giving back each
                    // solid's property dictionary under its solid key.
                    Dictionary<string, string> data = _json.Deserialize<Dictionary<string, string>>(_kv.Value);

                    result[_kv.Key] = data;
                }
            }

            return result;
        }
    }
}
