/*
 * Stores nested key/value data on a Revit element through extensible storage and reads it back. A
 * derived class supplies the document, the target element in _curStoreObj, the main schema name
 * and the name-to-GUID map. WriteExtensiveData then builds or reuses a schema whose fields mirror
 * the dictionary's keys and value types, replaces the element's entity for that schema name, and
 * fills it. Nested Dictionary<string, object> values become sub-schemas named after their key, and
 * their GUIDs are kept in the same map so writing can find them again. Reads turn an entity back
 * into nested dictionaries, and the field-level helpers read the main schema's data, replace one
 * leaf value and write the whole structure again.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Revit2GFCModel.DataStorager
{
    public class StoragerBase
    {
        protected string _mainFieldName = "Data";

        /// <summary>
        /// Maps each schema name to its GUID string, for the main schema and every sub-schema
        /// alike. CreateSchemaByName adds entries and WriteIntoElement overwrites one when the keys
        /// change, so the latest GUID for a name is the one used to look up sub-schemas while
        /// writing. It has to be assigned before any schema is created or looked up.
        /// </summary>
        protected Dictionary<string, string> SchemaNameGuidPair { get; set; }
        protected Document _curDoc = null;
        protected JavaScriptSerializer _json = new JavaScriptSerializer();

        /// <summary>
        /// Element that reads and writes act on; it must be set before WriteIntoElement or
        /// GetCurObjEntity run, as both call into it directly.
        /// </summary>
        protected Element _curStoreObj = null;
        /// <summary>
        /// Schema name used by SetExtensiveDataByField and GetSpecificFieldValue; both return
        /// without effect while it is null or empty.
        /// </summary>
        protected string _curMainSchemaName = string.Empty;

        /// <summary>
        /// Only keeps the document; the element, the main schema name and the name-to-GUID map are
        /// left for the derived class to set.
        /// </summary>
        protected StoragerBase(Document doc)
        {
            _curDoc = doc;
        }

        protected bool CheckIsSchemaNameAvailable(string schemaName)
        {
            return SchemaNameGuidPair.ContainsKey(schemaName);
        }

        /// <summary>
        /// Returns an empty string for an unknown name, which is why callers check
        /// CheckIsSchemaNameAvailable first: new Guid on an empty string throws.
        /// </summary>
        protected string GetSchemaGuidFromName(string schemaName)
        {
            string schemaGuid = string.Empty;
            if (SchemaNameGuidPair.ContainsKey(schemaName))
            {
                schemaGuid = SchemaNameGuidPair[schemaName];
            }
            return schemaGuid;
        }

        /// <summary>
        /// Adds one field to the builder, typed by the runtime type of value, so value must not be
        /// null. Floating types, XYZ and UV get the length unit type, which Revit requires for
        /// those field types; the writer later stores them as millimeters. A nested
        /// Dictionary&lt;string, object&gt; becomes a sub-schema named after the field plus an
        /// Entity field bound to its GUID, and Dictionary&lt;string, string&gt; becomes a string
        /// map. Any other type, such as long or a list, adds no field.
        /// </summary>
        protected void SetFieldValue(SchemaBuilder builder, string name, object value)
        {
            Type dataType = value.GetType();

            FieldBuilder fieldBuilder;
            if (dataType.Equals(typeof(double))
                || dataType.Equals(typeof(float))
                || dataType.Equals(typeof(XYZ))
                || dataType.Equals(typeof(UV)))
            {
                fieldBuilder = builder.AddSimpleField(name, dataType);
                fieldBuilder.SetUnitType(UnitType.UT_Length);
            }
            else if (dataType.Equals(typeof(int))
                || dataType.Equals(typeof(byte))
                || dataType.Equals(typeof(short))
                || dataType.Equals(typeof(bool))
                || dataType.Equals(typeof(string))
                || dataType.Equals(typeof(ElementId))
                || dataType.Equals(typeof(Guid)))
            {
                fieldBuilder = builder.AddSimpleField(name, dataType);
            }
            else if (dataType.Equals(typeof(Dictionary<string, object>)))
            {
                Schema subSchema = CreateSchemaByName(name, value as Dictionary<string, object>);
                // An empty nested dictionary yields no sub-schema, so that key is left out of the
                // schema entirely.
                if (null == subSchema)
                {
                    return;
                }
                fieldBuilder = builder.AddSimpleField(name, typeof(Entity));
                fieldBuilder.SetSubSchemaGUID(subSchema.GUID);
            }
            else if (dataType.Equals(typeof(Dictionary<string, string>)))
            {
                fieldBuilder = fieldBuilder = builder.AddMapField(name, typeof(string), typeof(string));
            }
        }

        /// <summary>
        /// True when the two key sets differ in either direction. Value types are not compared, so
        /// a key whose value changed from int to string counts as unchanged. Example: previous keys
        /// {A, B} and current keys {A, C} return true when C is reached.
        /// </summary>
        private bool IsKeyChanged(Dictionary<string, object> preDataStruct, Dictionary<string, object> curDataStruct)
        {
            foreach (KeyValuePair<string, object> item in curDataStruct)
            {
                if (!preDataStruct.ContainsKey(item.Key))
                {
                    return true;
                }
            }
            foreach (KeyValuePair<string, object> item in preDataStruct)
            {
                if (!curDataStruct.ContainsKey(item.Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same key-set test, made against the field names of an existing schema: the first loop
        /// catches a field missing from the data, the second a data key with no field.
        /// </summary>
        private bool IsKeyChanged(Schema preSchema, Dictionary<string, object> curDataStruct)
        {
            List<string> curKeys = new List<string>();
            foreach (Field field in preSchema.ListFields())
            {
                curKeys.Add(field.FieldName);
                if (!curDataStruct.ContainsKey(field.FieldName))
                {
                    return true;
                }
            }
            foreach (KeyValuePair<string, object> item in curDataStruct)
            {
                if (!curKeys.Contains(item.Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first schema with an entity on this element whose name equals schemaName
        /// under a culture-sensitive CompareTo. It returns null for a null element or when nothing
        /// matches. GUIDs that are invalid, or that have no schema loaded in the session, are
        /// skipped.
        /// </summary>
        protected Schema GetExistSchemaByName(Element storeEle, string schemaName)
        {
            if (null == storeEle)
            {
                return null;
            }

            IList<Guid> allSchemaGuids = storeEle.GetEntitySchemaGuids();
            if (null != allSchemaGuids)
            {
                foreach (Guid id in allSchemaGuids)
                {
                    if (!Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder.GUIDIsValid(id))
                    {
                        continue;
                    }
                    Schema tempSchema = Schema.Lookup(id);
                    if (null == tempSchema)
                    {
                        continue;
                    }
                    string tempName = tempSchema.SchemaName;
                    if (tempName.CompareTo(schemaName) == 0)
                    {
                        return tempSchema;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every schema loaded in the session, not just those with an entity on this
        /// element, and returns the first whose name matches.
        /// </summary>
        protected virtual Schema GetCurProjectSchema(Dictionary<string, object> universalData, string schemaName)
        {
            IList<Schema> extensibleSchemas = Schema.ListSchemas();
            if (null == extensibleSchemas) return null;
            foreach (Schema schemaItem in extensibleSchemas)
            {
                if (schemaName.CompareTo(schemaItem.SchemaName) == 0)
                {
                    return schemaItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a schema whose fields mirror dataStruct, under the GUID recorded for schemaName,
        /// or under a new GUID that is then recorded. It returns null for null or empty data.
        /// Nested dictionaries recurse through SetFieldValue, so their sub-schemas are finished
        /// before the outer builder. Read and write access are both public.
        /// </summary>
        protected virtual Schema CreateSchemaByName(string schemaName, Dictionary<string, object> dataStruct)
        {
            if (dataStruct == null || dataStruct.Count == 0) return null;

            //获得或创建Schema的GUID
            Guid schemaGuid;
            if (CheckIsSchemaNameAvailable(schemaName))
            {
                // A recorded GUID is reused, so WriteIntoElement forces a new schema by storing a
                // fresh GUID in the map before calling here.
                schemaGuid = new Guid(GetSchemaGuidFromName(schemaName));
            }
            else
            {
                schemaGuid = Guid.NewGuid();
                SchemaNameGuidPair.Add(schemaName, schemaGuid.ToString());
            }

            //添加GUID
            if (!Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder.GUIDIsValid(schemaGuid))
            {
                return null;
            }
            Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder schemaBuilder = new Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder(schemaGuid);

            schemaBuilder.SetVendorId("VALRITO");
            schemaBuilder.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            schemaBuilder.SetSchemaName(schemaName);
            schemaBuilder.SetDocumentation(string.Format("DataStorage for {0}", schemaName));

            foreach (KeyValuePair<string, object> item in dataStruct)
            {
                SetFieldValue(schemaBuilder, item.Key, item.Value);
            }

            // Finish registers the schema in the session, after which the field set is fixed for
            // that GUID.
            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Reads this element's entity for the given schema; _curStoreObj must already be set.
        /// </summary>
        protected virtual Entity GetCurObjEntity(Schema schema)
        {
            Entity entity = _curStoreObj.GetEntity(schema);
            return entity;
        }

        /// <summary>
        /// Removes from the element every entity whose schema has this name, whatever its GUID, and
        /// leaves the entities of other schemas in place.
        /// </summary>
        private void DeleteElementEntity(Element storeEle, string schemaName)
        {
            if (null == storeEle)
            {
                return;
            }

            IList<Guid> allSchemaGuids = storeEle.GetEntitySchemaGuids();
            if (null != allSchemaGuids)
            {
                foreach (Guid id in allSchemaGuids)
                {
                    if (!Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder.GUIDIsValid(id))
                    {
                        continue;
                    }
                    Schema tempSchema = Schema.Lookup(id);
                    if (null == tempSchema)
                    {
                        continue;
                    }
                    string tempName = tempSchema.SchemaName;
                    if (tempName.CompareTo(schemaName) == 0)
                    {
                        storeEle.DeleteEntity(tempSchema);
                    }
                }
            }

        }

        /// <summary>
        /// Picks the schema to write with, in three cases: the element already has one of this
        /// name, some loaded schema has the name, or none does. It then replaces the element's
        /// entity for that name with one built from universalData.
        /// </summary>
        protected virtual void WriteIntoElement(Dictionary<string, object> universalData, string schemaName)
        {
            //初次获得数据
            Schema curProSchema = GetExistSchemaByName(_curStoreObj, schemaName);
            if (null == curProSchema)
            {
                //当前项目中没有数据
                curProSchema = GetCurProjectSchema(universalData, schemaName);
                if (null != curProSchema)
                {
                    // A schema with this name already exists in the session but is not on this
                    // element. It is reused only when its field names match the data keys exactly.
                    // Otherwise a schema is built again from the data, under a new GUID, as the
                    // GUID of the existing one cannot take other fields.
                    bool isKeyChanged = IsKeyChanged(curProSchema, universalData);
                    if (isKeyChanged)
                    {
                        //创建新的Schema
                        SchemaNameGuidPair[schemaName] = Guid.NewGuid().ToString();
                        curProSchema = CreateSchemaByName(schemaName, universalData);
                    }
                }
                else
                {
                    //创建新的Schema
                    curProSchema = CreateSchemaByName(schemaName, universalData);
                }
            }
            else
            {
                //在构件上已经存储过信息了
                Dictionary<string, object> preDataStruct = GetExtensiveDataBySchema(curProSchema);
                // Data that reads back with no fields gives nothing to compare against, so the
                // schema already on the element is kept.
                if (preDataStruct.Count != 0)
                {
                    bool isKeyChanged = IsKeyChanged(preDataStruct, universalData);
                    if (isKeyChanged)
                    {
                        //重新生成新的Schema
                        // The old schema is kept for the other elements that store data under
                        // it; the new one is built under a new GUID.
                        SchemaNameGuidPair[schemaName] = Guid.NewGuid().ToString();
                        curProSchema = CreateSchemaByName(schemaName, universalData);
                    }
                }
            }

            //删除构件上的所有Entity(多次保存时，会有冲突)
            DeleteElementEntity(_curStoreObj, schemaName);

            // The entity under any older schema of this name was removed just above, so after
            // SetEntity the element holds one entity for the name and GetExistSchemaByName finds
            // this one. Nested dictionaries are filled through the sub-schema GUIDs recorded in
            // the map.
            Entity dataEntity = new Entity(curProSchema);
            SetExtensiveDataToEntity(dataEntity, universalData);

            //存储组件
            _curStoreObj.SetEntity(dataEntity);
        }

        /// <summary>
        /// Runs WriteIntoElement inside its own transaction by default. Pass false when the caller
        /// already has one open, since Revit accepts model changes only inside a transaction. In
        /// this method's own transaction, an exception is rolled back and not rethrown; with
        /// isStartTrans false, exceptions reach the caller.
        /// </summary>
        protected void WriteExtensiveData(Dictionary<string, object> universalData, string schemaName, bool isStartTrans = true)
        {
            if (isStartTrans)
            {
                Transaction trans = new Transaction(_curDoc, "WriteExtensiveData");
                try
                {
                    trans.Start();
                    WriteIntoElement(universalData, schemaName);
                }
                catch (Exception)
                {
                    if (trans.HasStarted())
                        trans.RollBack();
                }
                finally
                {
                    // After a rollback the status is no longer Started, so only a write that
                    // finished is committed.
                    if (trans.GetStatus() == TransactionStatus.Started)
                        trans.Commit();
                }
            }
            else
            {
                WriteIntoElement(universalData, schemaName);
            }
        }

        private void SetExtensiveDataToEntity(Entity entity, Dictionary<string, object> propertyStruct)
        {
            foreach (KeyValuePair<string, object> item in propertyStruct)
            {
                SetExtensiveDataToEntity(entity, item.Key, item.Value);
            }
        }

        /// <summary>
        /// Dispatches on the short type name of value, matching the field types that SetFieldValue
        /// created. Lengths are given in millimeters and Revit converts them to its internal feet:
        /// 1000.0 is stored as about 3.2808 and read back as 1000.0 by GetEntityDataByField. Values
        /// of other types are skipped, as no field was made for them.
        /// </summary>
        private void SetExtensiveDataToEntity(Entity entity, string name, object value)
        {
            switch (value.GetType().Name)
            {
                case "Double": entity.Set<double>(name, (double)value, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                case "Single": entity.Set<float>(name, (float)value, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                case "XYZ": entity.Set<XYZ>(name, value as XYZ, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                case "UV": entity.Set<UV>(name, value as UV, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                case "Int32": entity.Set<int>(name, (int)value); break;
                case "Int16": entity.Set<short>(name, (short)value); break;
                case "Byte": entity.Set<byte>(name, (byte)value); break;
                case "Boolean": entity.Set<bool>(name, (bool)value); break;
                case "String": entity.Set<string>(name, value as string); break;
                case "ElementId": entity.Set<ElementId>(name, value as ElementId); break;
                case "Guid": entity.Set<Guid>(name, (Guid)value); break;
                default:
                    if (value.GetType().Equals(typeof(Dictionary<string, string>)))
                    {
                        IDictionary<string, string> tempDic = value as IDictionary<string, string>;
                        entity.Set<IDictionary<string, string>>(name, tempDic); break;
                    }
                    else if (value.GetType().Equals(typeof(Dictionary<string, object>)))
                    {
                        //预先生成该object对应的Schema
                        if (CheckIsSchemaNameAvailable(name))
                        {
                            // The sub-schema is found through the GUID now recorded for the key
                            // name, the same entry that CreateSchemaByName used. It is filled
                            // recursively and then set as this field's value; with no recorded
                            // GUID or no loaded schema, the field is left unset.
                            Schema newSchema = Schema.Lookup(new Guid(GetSchemaGuidFromName(name)));
                            if(null !=newSchema)
                            {
                                Entity newEntity = new Entity(newSchema);
                                SetExtensiveDataToEntity(newEntity, value as Dictionary<string, object>);

                                entity.Set<Entity>(name, newEntity); break;
                            }
                        }
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Walks dataStruct depth-first in enumeration order, replaces the first leaf whose key
        /// equals fieldName and returns true. Keys that hold nested dictionaries are only descended
        /// into, never replaced. Example: for {A:1, Sub:{B:2}}, setting B to 5 gives {A:1,
        /// Sub:{B:5}}, while setting Sub matches nothing and returns false.
        /// </summary>
        private bool RecursiveSetValue(string fieldName, object fieldValue,Dictionary<string, object> dataStruct)
        {
            foreach (KeyValuePair<string, object> item in dataStruct)
            {
                if (item.Value.GetType().Equals(typeof(Dictionary<string, object>)))
                {
                    if(RecursiveSetValue(fieldName, fieldValue, item.Value as Dictionary<string, object>))
                    {
                       return true;
                    }
                }
                else
                {
                    if (string.Compare(item.Key, fieldName) == 0)
                    {
                        // The method returns right after this write, so enumeration of the
                        // modified dictionary does not continue.
                        dataStruct[item.Key]= fieldValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Read-modify-write of one leaf value. It reads the main schema's data as nested
        /// dictionaries, replaces the value and writes the whole structure back in a new
        /// transaction. The result of RecursiveSetValue is not checked, so an unknown field name
        /// still rewrites the unchanged data.
        /// </summary>
        protected void SetExtensiveDataByField(string fieldName,object fieldValue)
        {
            if (string.IsNullOrEmpty(_curMainSchemaName)) { return; }

            //获得指定数据
            Dictionary<string, object> fieldStruct = ReadExtensiveData(_curMainSchemaName);
            if (null != fieldStruct)
            {
                //合并字段
                RecursiveSetValue(fieldName, fieldValue,fieldStruct);
                WriteExtensiveData(fieldStruct, _curMainSchemaName);
            }
        }

        /// <summary>
        /// Returns null when the element has no schema of this name.
        /// </summary>
        private Dictionary<string, object> ReadExtensiveData(string schemaName)
        {
            Schema curSchema = GetExistSchemaByName(_curStoreObj, schemaName);
            if (null == curSchema)
                return null;
            return GetExtensiveDataBySchema(curSchema);
        }

        private Dictionary<string, object> GetExtensiveDataBySchema(Schema schema)
        {
            Entity dataEntity = GetCurObjEntity(schema);
            if (null == dataEntity)
                return null;
            return GetExtensiveDataFromEntity(dataEntity);
        }

        /// <summary>
        /// Converts an entity into a dictionary keyed by field name. With isRecursive true,
        /// sub-entity fields become nested dictionaries, giving the same shape that
        /// WriteExtensiveData takes, so the result can be edited and written back. An invalid
        /// sub-entity is left out of the dictionary, and map fields come back as IDictionary
        /// values.
        /// </summary>
        private Dictionary<string, object> GetExtensiveDataFromEntity(Entity entity, bool isRecursive = true)
        {
            Dictionary<string, object> fieldValues = new Dictionary<string, object>();
            if (null != entity.Schema)
            {
                foreach (Field field in entity.Schema.ListFields())
                {
                    object fieldObj= GetEntityDataByField(entity, field);
                    if (fieldObj.GetType().Equals(typeof(Entity)) && isRecursive)
                    {
                        Entity subEntity = fieldObj as Entity;
                        if(null!= subEntity && subEntity.IsValid())
                        {
                            fieldObj = GetExtensiveDataFromEntity(subEntity, true);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    fieldValues.Add(field.FieldName, fieldObj);
                }
            }
            return fieldValues;
        }

        private object GetEntityDataByFieldName(Entity entity, string fieldName)
        {
            return GetEntityDataByField(entity, entity.Schema.GetField(fieldName));
        }

        /// <summary>
        /// Reads one field according to its container type. String and Entity maps come back as
        /// dictionaries, while array fields and unmatched value types give null. Simple fields are
        /// read by the short name of their value type, with lengths in millimeters as they were
        /// written.
        /// </summary>
        protected object GetEntityDataByField(Entity entity, Field field)
        {
            object fieldValue = null;
            switch (field.ContainerType)
            {
                case Autodesk.Revit.DB.ExtensibleStorage.ContainerType.Map:
                    if (field.ValueType.Equals(typeof(string)))
                    {
                        fieldValue = entity.Get<IDictionary<string, string>>(field);
                    }
                    else if (field.ValueType.Equals(typeof(Entity)))
                    {
                        fieldValue = entity.Get<IDictionary<string, Entity>>(field);
                    }
                    break;
                case Autodesk.Revit.DB.ExtensibleStorage.ContainerType.Array: break;
                case Autodesk.Revit.DB.ExtensibleStorage.ContainerType.Simple:

                    switch (field.ValueType.Name)
                    {
                        case "Double": fieldValue = entity.Get<double>(field, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                        case "Single": fieldValue = entity.Get<float>(field, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                        case "XYZ": fieldValue = entity.Get<XYZ>(field, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                        case "UV": fieldValue = entity.Get<UV>(field, Autodesk.Revit.DB.DisplayUnitType.DUT_MILLIMETERS); break;
                        case "Int32": fieldValue = entity.Get<int>(field); break;
                        case "Int16": fieldValue = entity.Get<short>(field); break;
                        case "Byte": fieldValue = entity.Get<byte>(field); break;
                        case "Boolean": fieldValue = entity.Get<bool>(field); break;
                        case "String": fieldValue = entity.Get<string>(field); break;
                        case "ElementId": fieldValue = entity.Get<ElementId>(field); break;
                        case "Guid": fieldValue = entity.Get<Guid>(field); break;
                        case "Entity": fieldValue = entity.Get<Entity>(field); break;//注意此处，仍然是Entity类型
                    }
                    break;
            }
            return fieldValue;
        }

        private object GetValueFromDataStruct(string fieldName, Dictionary<string, object> dataStruct)
        {
            if (null == dataStruct)
            {
                return null;
            }
            else
            {
                foreach (KeyValuePair<string, object> item in dataStruct)
                {
                    if (item.Value.GetType().Equals(typeof(Dictionary<string, object>)))
                    {
                        object lastData= GetValueFromDataStruct(fieldName, item.Value as Dictionary<string, object>);
                            if (null != lastData) return lastData;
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
        }

        /// <summary>
        /// Looks for a field named fieldName on the entity and returns a non-entity value at once.
        /// If that field holds a valid sub-entity, the search goes on inside it for a field of the
        /// same name; an invalid one is skipped. Fields with other names are not descended into.
        /// Example: if field Size holds a sub-entity whose own Size field is 12, the result is 12.
        /// </summary>
        private object RecursiveGetValue(Entity entity, string fieldName, bool isRecursive = true)
        {
            if (null != entity.Schema)
            {
                foreach (Field field in entity.Schema.ListFields())
                {
                    if (string.Compare(field.FieldName, fieldName) == 0)
                    {
                        object fieldObj = GetEntityDataByField(entity, field);
                        if (fieldObj.GetType().Equals(typeof(Entity)) && isRecursive)
                        {
                            Entity subEntity = fieldObj as Entity;
                            if (null != subEntity && subEntity.IsValid())
                            {
                                 object returnData=RecursiveGetValue(subEntity, fieldName, true);
                                if (null != returnData) return returnData;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            return fieldObj;
                        }
                    }                 
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one value from the element's main-schema entity. It returns null when no main
        /// schema name is set, when the element has no schema of that name, when no entity comes
        /// back, or when no field matches.
        /// </summary>
        protected object GetSpecificFieldValue(string fieldName)
        {
            //增加对主Schema名称null的判断   
            if (string.IsNullOrEmpty(_curMainSchemaName))
            {
                return null;
            }
            //获得存储有数据的Schema
            Schema foundSchema = GetExistSchemaByName(_curStoreObj, _curMainSchemaName);
            if (null == foundSchema)
            {
                return null;
            }

            Entity existEntity = GetCurObjEntity(foundSchema);
            if (null == existEntity)
            {
                return null;
            }

            object fooData = RecursiveGetValue(existEntity, fieldName, true);
            return fooData;
        }
    }
}
