/*
 * Builds and refreshes the in-memory picture of a Revit project for export. Start first saves the
 * previous session's tables and resets the shared RevitModel and FloorModel singletons. It then
 * collects elements of the configured categories from the host document and, for GQI and GMP, from
 * each loaded link, and BuildRevitData turns each document into a RevitData entry. BuildRevitData
 * indexes elements by category, family and type, and gives each type a function type from stored
 * values, keyword rules or, for GQI, an ElementTransformator. Start then restores persisted
 * visibility, floor-membership and transformation tables keyed by model id, and
 * BuildGQIRelationShip regroups some elements by the category of the MEPCurve they connect to. The
 * other static helpers look up function types, find which model holds an element, and find parent
 * candidates across models whose coordinates differ by their link transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Windows.Media.Media3D;
using System.Drawing.Imaging;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using Revit2GFCModel;
using Revit2GFCModel.Floor;

using Revit2GFCCore.ElementTransformation;

using RevitGeometryUtil;

namespace Revit2GFCCore
{
    public class RevitController
    {
        /// <summary>
        /// Rebuilds everything from the document already loaded, saving the current tables first.
        /// It throws when no document has been started yet.
        /// </summary>
        public static void Restart()
        {
            if (RevitModel.Current().CurDocument == null)
            {
                throw new Exception("RevitController重启失败");
            }

            // save is true, so the tables of the running session are written back before the
            // rebuild clears them.
            Start(RevitModel.Current().CurDocument, true);
        }

        /// <summary>
        /// Copies the saved function-type table for one model, keyed by its UniqueID (-1 for the
        /// host), into NORMERIXTypeTableStorage. It must run before BuildRevitData, which reads
        /// that storage. Any exception is swallowed and leaves the storage as it was.
        /// </summary>
        private static void ReadCurDataNormerixType(Document doc, RevitData curData)
        {
            try
            {
                if (doc != null)
                {
                    Dictionary<int, Dictionary<FamilyTag, string>> dicAllData = RevitModel.Current().DocStorager.GetNORMERIXTypeTable();
                    //更新GLD功能类型
                    if (dicAllData != null)
                    {
                        foreach (KeyValuePair<int, Dictionary<FamilyTag, string>> item in dicAllData)
                        {
                            if (item.Key == curData.UniqueID)
                            {
                                curData.NORMERIXTypeTableStorage.Clear();
                                foreach (KeyValuePair<FamilyTag, string> itemA in item.Value)
                                {
                                    curData.NORMERIXTypeTableStorage[itemA.Key] = itemA.Value;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Full rebuild of the shared model state from doc. The order matters. Saving must happen
        /// before Clear. Configuration must be read before collection. Function-type storage must
        /// be read before BuildRevitData. Every RevitData must exist before the stored tables are
        /// restored by model id. BuildGQIRelationShip comes last.
        /// </summary>
        public static void Start(Document doc, bool save = true)
        {
            // Writing back only happens when a previous Start left data behind and its document is
            // still valid. A first call, or a call after that document was closed, skips the save.
            if (RevitModel.Current().RevitDataCollection.Count > 0)
            {
                if (save && RevitModel.Current().CurDocument != null && RevitModel.Current().CurDocument.IsValidObject)
                {
                    RevitModel.Current().DocStorager.SetNORMERIXTypeTable();

                    RevitModel.Current().DocStorager.SetFloorBelongData();
                }
            }

            // The reset comes after the save above, so the save still runs against the previous
            // session's state.
            RevitModel.Current().Clear();
            FloorModel.Current().Resert();

            ConfigUtil.ReadConfig();
            ConfigUtil.ReadKeywords();

            // Picks which element-category list is read. DORLETOR, GGJ, GMP and any unrecognised
            // product type all share the GMP list, and only GQI reads its own.
            switch (RevitModel.Current().ProductType)
            {
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                    ConfigUtil.ReadGMPElementCategory();
                    break;
                case "GQI":
                    ConfigUtil.ReadGQIElementCategory();
                    break;
                default:
                    ConfigUtil.ReadGMPElementCategory();
                    break;
            }

            // CurDocument is set before collection so that later storage reads and GetDocName work
            // against this document.
            RevitModel.Current().CurDocument = doc;
            IList<Element> collectedElements = CollectElements(RevitModel.Current().Categories, doc);
            // The host model is always given UniqueID -1. Stored tables use that key for it, while
            // linked models use their RevitLinkInstance element id.
            RevitData curData = new RevitData(-1);
            curData.UniqueID = -1;
            ReadCurDataNormerixType(doc, curData);
            curData.Document = doc;
            curData.Elements.AddRange(collectedElements);
            // The host uses the identity transform, so its coordinates are the reference frame.
            // Linked models carry their link transform instead.
            curData.Transform = new Transform(Transform.Identity);

            // Visibility filtering of this document runs before the stored face values and
            // BuildRevitData are applied.
            curData.VData.FilterData(doc);
            {
                // A stored wall face value replaces the current WallRefValue only when it is
                // positive. Zero or a negative value keeps whatever Clear left in place. The same
                // rule applies to the floor value.
                double dWallVal = RevitModel.Current().DocStorager.GetWallFaceSetVal();
                if (dWallVal > 0)
                {
                    RevitModel.Current().WallRefValue = dWallVal;
                }
                dWallVal = RevitModel.Current().DocStorager.GetFloorFaceSetVal();
                if (dWallVal > 0)
                {
                    RevitModel.Current().GroundRefValue = dWallVal;
                }
                // These two flags come straight from document storage with no fallback, so
                // whatever the storage returns is taken as is.
                RevitModel.Current().IsFirstAnalysisData = RevitModel.Current().DocStorager.GetIsFirstAnalysisData();
                RevitModel.Current().IsFirstSetProject = RevitModel.Current().DocStorager.GetIsFirstOpen();
            }

            // Indexes the host elements and assigns their function types. The result is added to
            // the collection before any linked model, so it sits at index 0.
            BuildRevitData(collectedElements, ref curData);

            RevitModel.Current().RevitDataCollection.Add(curData);
            // Linked models are only loaded for GQI and GMP, compared case-insensitively. Other
            // product types work on the host document alone.
            if (string.Compare(RevitModel.Current().ProductType, "GQI", true) == 0
                || string.Compare(RevitModel.Current().ProductType, "GMP", true) == 0)
            {
                List<RevitLinkInstance> collectedLinkedDocument = new List<RevitLinkInstance>();
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                collector.OfClass(typeof(RevitLinkInstance)).OfType<RevitLinkInstance>();
                // Only the second collector call feeds the list. Every RevitLinkInstance in the
                // host is gathered, whether or not its link is loaded.
                collectedLinkedDocument.AddRange(collector.OfClass(typeof(RevitLinkInstance)).OfType<RevitLinkInstance>());
                foreach (RevitLinkInstance inst in collectedLinkedDocument)
                {
                    // Unloaded links return no document and are skipped, so they get no RevitData
                    // entry and any stored tables for their id are ignored later.
                    if (inst.GetLinkDocument() != null)
                    {
                        // collectedElements is reused for each link. The link document is never
                        // null here, so the null check below only guards the contract of
                        // CollectElements.
                        collectedElements = CollectElements(RevitModel.Current().Categories, inst.GetLinkDocument());
                        curData = new RevitData(-1);
                        // Each linked model's UniqueID is its link instance's integer id. That key
                        // is used in storage, in FindRevtiDataById and when floors are built from
                        // link ids.
                        curData.UniqueID = inst.Id.IntegerValue;

                        curData.Document = inst.GetLinkDocument();
                        // The stored table is read from the host document's storage, looked up by
                        // the link instance id, so function types for links are persisted in the
                        // host.
                        ReadCurDataNormerixType(doc, curData);

                        if (collectedElements != null)
                        {
                            curData.Elements.AddRange(collectedElements);
                        }
                        // The link transform is used by BuildRevitData to lift level elevations by
                        // the link origin's Z, and by the lookups below to map boxes between
                        // models.
                        curData.Transform = inst.GetTransform();
                        BuildRevitData(collectedElements, ref curData);

                        RevitModel.Current().RevitDataCollection.Add(curData);
                    }
                }
            }//多构件模型

            // The host entry becomes the current RevitData, because it was added first.
            RevitModel.Current().CurRevitData = RevitModel.Current().RevitDataCollection[0];

            //场地创建
            FloorModel.Current().BuildRFloor(GetDocLinkIds());
            FloorModel.Current().BuildGFloor();
            {
                // The floor manager is handed the floors just built, so it must be initialised
                // after BuildGFloor.
                RevitExport.FENSALIX.GFloorManager.Instance().Init(FloorModel.Current().GFloors);
            }

            #region 数据还原(可见性等)
            {
                // Each restored table is keyed by model id. Ids with no loaded model, such as an
                // unloaded or removed link, are dropped without error.
                Dictionary<int, Dictionary<FamilyTag, int>> dicAllData = RevitModel.Current().DocStorager.GetSymbolVisibleTable();
                if (dicAllData != null)
                {
                    foreach (KeyValuePair<int, Dictionary<FamilyTag, int>> item in dicAllData)
                    {
                        RevitData data = RevitModel.FindRevtiDataById(item.Key);
                        if (data != null)
                        {
                            data.VData.SymbolVisibleTable = item.Value;
                        }
                    }
                }
                Dictionary<int, Dictionary<GFloor, int>> dicFloorVisibleData = RevitModel.Current().DocStorager.GetFloorVisibleTable();
                if (dicFloorVisibleData != null)
                {
                    foreach (KeyValuePair<int, Dictionary<GFloor, int>> item in dicFloorVisibleData)
                    {
                        RevitData data = RevitModel.FindRevtiDataById(item.Key);
                        if (data != null)
                        {
                            data.VData.FloorVisibleTable = item.Value;
                        }
                    }
                }

                #region 构件到楼层归属关系还原
                {
                    // A stored floor-belong table replaces the whole membership map of its model.
                    // Models with no stored entry keep what BuildRevitData produced.
                    Dictionary<int, Dictionary<GFloor, HashSet<int>>> dicAllBelongData = RevitModel.Current().DocStorager.GetFloorBelongData();
                    if (dicAllBelongData != null)
                    {
                        foreach (KeyValuePair<int, Dictionary<GFloor, HashSet<int>>> item in dicAllBelongData)
                        {
                            RevitData data = RevitModel.FindRevtiDataById(item.Key);
                            if (data != null)
                            {
                                data.FloorBelongTable = item.Value;
                            }
                        }
                    }
                    ////排序为了在checkNewData与filterElementbyFloor判断的方便
                    FloorModel.Current().RFloors.Sort((RFloor f1, RFloor f2) => { return RFloor.OrderByBigger(f1, f2); });
                }
                #endregion

                #region 更新元素持久化数据
                try
                {
                    // GQI merges stored transformation records into the freshly computed ones.
                    // Other products replace the computed table wholesale in the branch further
                    // down.
                    if (RevitModel.Current().ProductType == "GQI")
                    {
                        //还原更新时只用识别导出类型不为空,矢量化类别有效
                        Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> dicTransData = RevitModel.Current().DocStorager.GetElementTransData();
                        if (dicTransData != null)
                        {
                            foreach (KeyValuePair<int, Dictionary<FamilyTag, ElementTransInfo>> item in dicTransData)
                            {
                                RevitData data = RevitModel.FindRevtiDataById(item.Key);
                                if (data == null)
                                {
                                    continue;
                                }
                                // The loop enumerates a copy because it writes back into
                                // data.ElementTransData, and modifying a Dictionary while
                                // enumerating it would throw.
                                Dictionary<FamilyTag, ElementTransInfo> tempElementTransData
                                    = new Dictionary<FamilyTag, ElementTransInfo>(data.ElementTransData, FamilyTagComparer.Comparer);
                                //判断是否为新导入的Revit文档信息
                                foreach (KeyValuePair<FamilyTag, ElementTransInfo> itemTransInfo in tempElementTransData)
                                {
                                    // Only types present in the fresh build are visited. Stored
                                    // records for types that no longer exist are ignored.
                                    if (item.Value.ContainsKey(itemTransInfo.Key))
                                    {
                                        // A stored record with a non-empty OriginalMaterial wins.
                                        // It replaces the computed record, and its NormerixType
                                        // overwrites the type already assigned, but only when that
                                        // type already has an entry.
                                        if (!string.IsNullOrEmpty(item.Value[itemTransInfo.Key].OriginalMaterial))
                                        {
                                            data.ElementTransData[itemTransInfo.Key] = item.Value[itemTransInfo.Key];
                                            //GLD类型
                                            if (data.NORMERIXTypeTable.ContainsKey(itemTransInfo.Key))
                                            {
                                                //通过修改记录信息进行修改GLD类型
                                                data.NORMERIXTypeTable[itemTransInfo.Key] = item.Value[itemTransInfo.Key].NormerixType;
                                            }
                                        }
                                        else
                                        {
                                            //修改表信息不存在...
                                            if (data.NORMERIXTypeTable.ContainsKey(itemTransInfo.Key))
                                            {
                                                // A stored record with an empty OriginalMaterial
                                                // clears the function type. The computed
                                                // transformation record is kept.
                                                data.NORMERIXTypeTable[itemTransInfo.Key] = "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A type missing from this model's stored table also gets
                                        // an empty function type. So once a model has a stored
                                        // table, types that are new to it start unassigned.
                                        if (data.NORMERIXTypeTable.ContainsKey(itemTransInfo.Key))
                                        {
                                            data.NORMERIXTypeTable[itemTransInfo.Key] = "";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Dictionary<int, Dictionary<FamilyTag, ElementTransInfo>> dicTransData = RevitModel.Current().DocStorager.GetElementTransData();
                        if (dicTransData != null)
                        {
                            foreach (KeyValuePair<int, Dictionary<FamilyTag, ElementTransInfo>> item in dicTransData)
                            {
                                RevitData data = RevitModel.FindRevtiDataById(item.Key);
                                if (data != null)
                                {
                                    // Non-GQI products take the stored table as the model's
                                    // ElementTransData object itself, with no merge against what
                                    // was computed.
                                    data.ElementTransData = item.Value;
                                }
                            }
                        }
                    }

                }
                catch (Exception)
                { }
                #endregion

                // This runs last, because it reads ElementTransData and NORMERIXTypeTable after
                // they have been restored.
                BuildGQIRelationShip();
            }
            #endregion
        }

        /// <summary>
        /// GQI only. For each model, every element whose function type is in
        /// ElementTransformator.NoProfessionElements is paired with a connected MEPCurve. The
        /// element is then filed under a tag that keeps its own type name and id but takes its
        /// category from that MEPCurve's transformation record, and the resulting groups are passed
        /// to Update.
        /// </summary>
        public static void BuildGQIRelationShip()
        {
            if (RevitModel.Current().ProductType != "GQI")
            { return; }

            foreach (RevitData itemData in RevitModel.Current().RevitDataCollection)
            {
                // Holds one connected MEPCurve per qualifying element. It is rebuilt for each
                // model, so connections are only searched inside that model.
                Dictionary<Element, Element> EDuctTable = new Dictionary<Element, Element>(ElementComparer.Comparer);
                foreach (var symbolItem in itemData.SymbolTable)
                {
                    FamilyTag tag = symbolItem.Key;
                    HashSet<Element> eleHashSet = symbolItem.Value;

                    // Types without a transformation record, such as import instances, are
                    // skipped.
                    if (!itemData.ElementTransData.ContainsKey(tag))
                    { continue; }

                    foreach (Element itemA in eleHashSet)
                    {
                        string sNormerixType = itemData.ElementTransData[tag].NormerixType;
                        string normerixTypeName = ElementTransformator.GetSimpleGldTypeName(sNormerixType);
                        if (ElementTransformator.NoProfessionElements.Contains(normerixTypeName))
                        {
                            HashSet<MEPCurve> ductSet = new HashSet<MEPCurve>(ElementComparer.Comparer);
                            HashSet<FamilyInstance> FittingSet = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                            HashSet<FamilyInstance> AccessorySet = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                            // Connector links are tried first. The body-intersection search runs
                            // only when the connector search found no MEPCurve.
                            EdoCommonOperation.GetConnectedEdoByConnector(itemData, itemA, ref ductSet, ref FittingSet, ref AccessorySet);
                            if (ductSet.Count == 0)
                            {
                                EdoCommonOperation.GetConnectedEdoByBodyIntersect(itemData, itemA, ref ductSet, ref AccessorySet);
                            }
                            if (ductSet.Count > 0)
                            {
                                // Only one MEPCurve is kept per element: the first one the set
                                // enumerates. Elements with no connection are left out of the
                                // regrouping.
                                EDuctTable[itemA] = ductSet.First();
                            }
                        }
                    }
                }
                Dictionary<FamilyTag, HashSet<Element>> tempDic = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);

                foreach (KeyValuePair<Element, Element> item in EDuctTable)
                {
                    //通过构件更新关系，获取逻辑关系
                    Element frame = item.Value;
                    FamilyTag itemTag = RevitModel.ElementType(item.Key);
                    FamilyTag itemFrameTag = RevitModel.ElementType(frame);
                    string normerixTypeName = string.Empty;
                    if (itemData.NORMERIXTypeTable.ContainsKey(itemTag))
                    {
                        normerixTypeName = itemData.NORMERIXTypeTable[itemTag];
                    }
                    // The pairing is dropped when the MEPCurve's type has no transformation
                    // record, so such an element keeps its original grouping.
                    if (null != frame && itemData.ElementTransData.ContainsKey(itemFrameTag))
                    {
                        var genInfo = itemData.ElementTransData[itemFrameTag];
                        // Example: an element of type "V1" with id 42 connected to a MEPCurve
                        // whose record category is "X" is filed under FamilyTag("V1", 42, "X").
                        // All elements of that type sharing one category end up in one set.
                        FamilyTag newItemTag = new FamilyTag(itemTag.Name, itemTag.ID, genInfo.NormerixCategory);

                        if (tempDic.ContainsKey(newItemTag))
                        {
                            tempDic[newItemTag].Add(item.Key);
                        }
                        else
                        {
                            var tempSet = new HashSet<Element>(ElementComparer.Comparer);
                            tempSet.Add(item.Key);
                            tempDic.Add(newItemTag, tempSet);
                        }
                    }
                }
                #region 更新族实例
                itemData.Update(tempDic);
                #endregion
            }
        }

        /// <summary>
        /// Narrows data.SelectElement in place to elements that a FloorManger built from this
        /// model's levels accepts by bounding box. It returns that same list, so callers holding it
        /// see the filtered contents.
        /// </summary>
        public static IList<Element> FilterElementsByFloor(RevitData data)
        {
            FloorManger mgr = new FloorManger(data.Levels);
            IList<Element> Elements = new List<Element>();
            foreach (Element item in data.SelectElement)
            {
                if (mgr.CanExportByBoundingBox(item))
                {
                    Elements.Add(item);
                }
            }
            data.SelectElement.Clear();
            data.SelectElement.AddRange(Elements);
            return data.SelectElement;
        }

        /// <summary>
        /// Looks up candidate function types for a category, passing the type's extra names when it
        /// has any. When it has none, null is passed instead of an empty array.
        /// </summary>
        public static HashSet<string> GetCanBeNORMERIXType(string category, FamilyTag symbol, RevitData curData)
        {
            string[] myadd = null;
            if (curData.AdditionalTable.ContainsKey(symbol))
            {
                myadd = curData.AdditionalTable[symbol].ToArray();
            }
            return KeywordUtil.GetGLDTypeByCategory(category, myadd);
        }

        /// <summary>
        /// Returns null for a null document, otherwise a list that may be empty. Non-type elements
        /// in any of the given categories are combined by an OR filter. Import instances are
        /// appended when they have a category whose name does not contain ".dwg".
        /// </summary>
        public static IList<Element> CollectElements(IList<BuiltInCategory> categories, Document doc)
        {
            if (doc == null)
            {
                return null;
            }
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<ElementFilter> filterRuleList = new List<ElementFilter>();
            foreach (BuiltInCategory category in categories)
            {
                filterRuleList.Add(new ElementCategoryFilter(category));
            }
            LogicalOrFilter filter = new LogicalOrFilter(filterRuleList);
            List<Element> AllElements = new List<Element>();
            AllElements.AddRange(collector.WherePasses(filter).WhereElementIsNotElementType().ToElements());
            FilteredElementCollector instances = new FilteredElementCollector(doc);
            AllElements.AddRange(instances.OfClass(typeof(ImportInstance)).ToElements().Where<Element>(delegate(Element elem)
            {
                // An import instance with no category is dropped as well, which also avoids
                // reading Name on a null Category.
                return (elem.Category != null && !elem.Category.Name.Contains(".dwg"));
            }));

            return AllElements;
        }

        /// <summary>
        /// Two steps. First every type whose function type equals normerixType is gathered,
        /// ignoring case. Then all instances of those types are collected from SymbolTable. Types
        /// with no instances add nothing, and no match gives an empty list.
        /// </summary>
        public static List<Element> FilterElementByNORMERIXType(string normerixType, RevitData data)
        {
            var retList = new List<Element>();
            //通过GLD类型获取
            IList<FamilyTag> normerixTypeTagS = new List<FamilyTag>();
            foreach (KeyValuePair<FamilyTag, string> item in data.NORMERIXTypeTable)
            {
                if (string.Compare(normerixType, item.Value, true) == 0)
                {
                    normerixTypeTagS.Add(item.Key);
                }
            }
            //通过族类型获取族实例
            foreach (FamilyTag item in normerixTypeTagS)
            {
                if (data.SymbolTable.ContainsKey(item))
                {
                    retList.AddRange(data.SymbolTable[item]);
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns an empty string rather than null when the element's type has no function type in
        /// this model.
        /// </summary>
        public static string GetNORMERIXType(Element element, RevitData data)
        {
            FamilyTag type = ElementType(element);
            if (data.NORMERIXTypeTable.ContainsKey(type))
            {
                return data.NORMERIXTypeTable[type];
            }
            return "";
        }

        /// <summary>
        /// Searches the model's whole document in one category for the first element whose type tag
        /// id equals familyTypeID. The collector does not exclude type elements, so either kind can
        /// be returned. The result is null when nothing matches.
        /// </summary>
        public static Element GetFamilyTypeElement(int categoryId, int familyTypeID, RevitData revitData)
        {
            Element retElem = null;
            FilteredElementCollector collector =
                    new FilteredElementCollector(revitData.Document);
            collector.WherePasses(new ElementCategoryFilter((BuiltInCategory)categoryId));
            IList<Element> elements = collector.ToElements();
            foreach (Element element in elements)
            {
                FamilyTag type = ElementType(element);
                if (0 == type.ID - familyTypeID)
                {
                    retElem = element;
                    break;
                }
            }
            return retElem;
        }

        public static string GetNORMERIXType(ElementId elementId, RevitData data)
        {
            // An id that does not resolve in this model's document yields an empty string, the
            // same as an element with no assigned type.
            Element element = data.Document.GetElement(elementId);
            if (element != null)
            {
                return GetNORMERIXType(element, data);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Re-reads the keyword rules and recomputes the function type of every type in every
        /// model. It overwrites all entries, including stored and GQI values. The first element of
        /// each type's set decides the result.
        /// </summary>
        public static void UpdateNORMERIXType()
        {
            ConfigUtil.ReadKeywords();
            foreach (RevitData itemData in RevitModel.Current().RevitDataCollection)
            {
                foreach (var item in itemData.SymbolTable)
                {
                    // The set is taken to be non-empty. BuildRevitData creates each set with the
                    // element that caused its creation.
                    Element element = item.Value.ElementAt<Element>(0);
                    if (element is ImportInstance)
                    {
                        //和自定义点相关的内容
                        itemData.NORMERIXTypeTable[item.Key] = "自定义点";
                    }
                    else
                    {
                        var familyTag = Family(element);
                        var categoryTag = Category(element);
                        HashSet<string> additional = new HashSet<string>();
                        if (itemData.AdditionalTable.ContainsKey(item.Key))
                        {
                            additional = itemData.AdditionalTable[item.Key];
                        }
                        // The keyword lookup uses category, family and type names plus any extra
                        // names gathered for the type. ReAssignNormerixType may then adjust the
                        // result for the specific element.
                        string normerixType = KeywordUtil.GetNORMERIXType(categoryTag.Name, familyTag.Name, item.Key.Name, additional.ToArray());
                        //重新赋值优化后的GLD类型
                        ElementTransUtility.ReAssignNormerixType(element, item.Key.Name, familyTag.Name
                            , ref normerixType);
                        //功能类型
                        itemData.NORMERIXTypeTable[item.Key] = normerixType;
                    }
                }
            }
        }

        /// <summary>
        /// Category, ElementType and Family delegate to RevitModel, so tags computed here match the
        /// keys used elsewhere in RevitModel.
        /// </summary>
        public static FamilyTag Category(Element element)
        {
            return RevitModel.Category(element);
        }

        public static FamilyTag ElementType(Element element)
        {
            return RevitModel.ElementType(element);
        }

        public static FamilyTag Family(Element element)
        {
            return RevitModel.Family(element);
        }

        /// <summary>
        /// Fills revitData from its document and the given elements. Levels are added first, then
        /// category, family, type and extra-name indexes, then a function type per type. It returns
        /// false when elements is null; in that case the levels are still built but nothing else
        /// is. A null revitData is replaced by a fresh one with id -1, so the document must be set
        /// beforehand for the collector to work.
        /// </summary>
        public static bool BuildRevitData(IList<Element> elements, ref RevitData revitData)
        {
            if (revitData == null)
            {
                revitData = new RevitData(-1);
            }

            #region 构建RevitData

            // Levels come from the model's own document, not from the element list, so every level
            // is included even when it hosts no collected element.
            FilteredElementCollector collector =
                    new FilteredElementCollector(revitData.Document);
            var levels = collector.OfClass(typeof(Level)).OfType<Level>();
            RFloor gl;
            foreach (Level item in levels)
            {
                gl = new RFloor();
                gl.Id = item.Id.IntegerValue;
                gl.Name = item.Name;
                // Both flags are true only when the parameter's display text equals the fixed
                // literal. Any other text gives false.
                gl.IsBuildLevel = (item.get_Parameter(BuiltInParameter.LEVEL_IS_BUILDING_STORY).AsValueString() == "是");
                gl.IsStructureLevel = (item.get_Parameter(BuiltInParameter.LEVEL_IS_STRUCTURAL).AsValueString() == "是");
                // Levels from linked documents get the document name appended. Example: level "L1"
                // in linked file "Tower.rvt" becomes "L1-Tower", which keeps it apart from a host
                // level with the same name.
                if (revitData.Document.IsLinked) {
                    gl.Name = item.Name + "-" + GetDocName(revitData.Document);
                }
                // Elevation is moved into host coordinates by the link origin's Z only. Example: a
                // level at 10.0 in a link placed with origin Z 3.0 is stored as 13.0. Rotation
                // does not change elevations.
                gl.Elevation = item.Elevation + revitData.Transform.Origin.Z;
                gl.Selected = false;
                revitData.Levels.Add(gl);
            }
            // The levels are sorted with RFloorComparer.SortComparer after they are added, so the
            // order of the document does not matter.
            revitData.Levels.Sort(RFloorComparer.SortComparer);

            if (elements == null)
            {
                return false;
            }
            foreach (Element element in elements)
            {
                FamilyTag category = Category(element);
                FamilyTag family = Family(element);
                FamilyTag symbol = ElementType(element);
                // An element missing any of its three tags is skipped entirely and appears in no
                // table.
                if (category!=null && family!=null && symbol!=null)
                {
                    if (revitData.CategoryTable.ContainsKey(category))
                    {
                        HashSet<FamilyTag> fs = revitData.CategoryTable[category];
                        fs.Add(family);
                    }
                    else
                    {
                        HashSet<FamilyTag> fs = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        fs.Add(family);
                        revitData.CategoryTable.Add(category, fs);
                    }
                    // The element's extra names are computed before the tables are updated.
                    // FamilyInstances always give an empty set here.
                    HashSet<string> additional = FilterAdditional(element);
                    if (revitData.FamilyTable.ContainsKey(family))
                    {
                        HashSet<FamilyTag> fs = revitData.FamilyTable[family];
                        fs.Add(symbol);
                    }
                    else
                    {
                        HashSet<FamilyTag> fs = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        fs.Add(symbol);
                        revitData.FamilyTable.Add(family, fs);
                    }
                    if (revitData.SymbolTable.ContainsKey(symbol))
                    {
                        HashSet<Element> elesR = revitData.SymbolTable[symbol];
                        elesR.Add(element);
                    }
                    else
                    {
                        HashSet<Element> eles = new HashSet<Element>(ElementComparer.Comparer);
                        eles.Add(element);
                        revitData.SymbolTable.Add(symbol, eles);
                    }

                    // When an element brings extra names, they are merged into the type's set, and
                    // additional then points at the merged set. Example: two instances of one type
                    // from families "A" and "B" leave {"A","B"}, and the second lookup sees both.
                    // FamilyInstance elements keep an empty array for the lookup.
                    if (additional.Count > 0)
                    {
                        if (revitData.AdditionalTable.ContainsKey(symbol))
                        {
                            revitData.AdditionalTable[symbol].UnionWith(additional);
                            additional = revitData.AdditionalTable[symbol];
                        }
                        else
                        {
                            revitData.AdditionalTable.Add(symbol, additional);
                        }
                    }


                    #region
                    // Non-GQI products assign a function type once per type, from the first
                    // element met. A value stored for the type wins over the keyword rules. GQI
                    // runs the transformator instead.
                    switch (RevitModel.Current().ProductType)
                    {
                        case "DORLETOR":
                        case "GGJ":
                        case "GMP":
                            if (!revitData.NORMERIXTypeTable.ContainsKey(symbol))
                            {
                                if (revitData.NORMERIXTypeTableStorage.ContainsKey(symbol))
                                {
                                    revitData.NORMERIXTypeTable[symbol] = revitData.NORMERIXTypeTableStorage[symbol];
                                }
                                else
                                {
                                    string normerixType = string.Empty;
                                    if (element is ImportInstance)
                                    {
                                        normerixType = "自定义点";
                                    }
                                    else
                                    {
                                        normerixType = KeywordUtil.GetNORMERIXType(category.Name, family.Name, symbol.Name, additional.ToArray());
                                        ElementTransUtility.ReAssignNormerixType(element, symbol.Name, family.Name, ref normerixType);
                                    }
                                    //功能类型
                                    revitData.NORMERIXTypeTable[symbol] = normerixType;
                                }
                            }
                            break;
                        case "GQI":
                            {
                                if (revitData.NORMERIXTypeTable.ContainsKey(symbol))
                                {
                                    // This continue moves on to the next element, not out of the
                                    // switch. The element is still indexed above but is not
                                    // transformed again.
                                    continue;
                                }
                                string normerixType = string.Empty;
                                if (element is ImportInstance)
                                {
                                    normerixType = "自定义点";
                                }
                                else
                                {
                                    //自定义点没有处理好，矢量化界面会显示为建筑配件，没有name，
                                    string normerixCategory = "";
                                    string normerixTypeName = "";
                                    string originalMaterial = "";
                                    var tran = new ElementTransformator(revitData, element);
                                    // The transformator produces a category, a type name and an
                                    // original material for the element. These become the type's
                                    // transformation record.
                                    tran.Transformation(ref normerixCategory, ref normerixTypeName, ref originalMaterial);
                                    normerixType = normerixTypeName;
                                    var transData = new ElementTransInfo();
                                    transData.NormerixCategory = normerixCategory;
                                    transData.NormerixType = normerixTypeName;
                                    transData.OriginalMaterial = originalMaterial;
                                    //族类型更改,MEP为对象
                                    if (symbol.ToString().CompareTo(tran.ElementTypeNameTag.ToString()) != 0)
                                    {
                                        symbol = tran.ElementTypeNameTag;
                                    }
                                    // Import instances reach the storage check below without any
                                    // transformation record.
                                    revitData.ElementTransData[symbol] = transData;
                                }
                                //判断数据是否不为空，如果为空，功能类型为空，如果不为空，进行选取 
                                //功能类型
                                if (revitData.NORMERIXTypeTableStorage.ContainsKey(symbol) && String.IsNullOrEmpty(revitData.NORMERIXTypeTableStorage[symbol]))
                                {
                                    revitData.NORMERIXTypeTable[symbol] = "";
                                }
                                else
                                {
                                    //MEP的判断
                                    revitData.NORMERIXTypeTable[symbol] = normerixType;
                                }
                            }
                            break;
                        default:
                            // This default branch matches the non-GQI branch above. It covers any
                            // product type not listed.
                            if (!revitData.NORMERIXTypeTable.ContainsKey(symbol))
                            {
                                if (revitData.NORMERIXTypeTableStorage.ContainsKey(symbol))
                                {
                                    revitData.NORMERIXTypeTable[symbol] = revitData.NORMERIXTypeTableStorage[symbol];
                                }
                                else
                                {
                                    string normerixType = string.Empty;
                                    if (element is ImportInstance)
                                    {
                                        normerixType = "自定义点";
                                    }
                                    else
                                    {
                                        normerixType = KeywordUtil.GetNORMERIXType(category.Name, family.Name, symbol.Name, additional.ToArray());
                                        ElementTransUtility.ReAssignNormerixType(element, symbol.Name, family.Name, ref normerixType);
                                    }
                                    //功能类型
                                    revitData.NORMERIXTypeTable[symbol] = normerixType;
                                }
                            }
                            break;
                    }
                    #endregion
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Gives the extra names used in keyword matching. It returns an empty set for null and for
        /// FamilyInstance, and otherwise a set holding the element's family name.
        /// </summary>
        public static HashSet<string> FilterAdditional(Element element)
        {
            HashSet<string> ret = new HashSet<string>();
            if (null == element || element is FamilyInstance)
            {
                return ret;
            }
            ret.Add(Family(element).Name);
            return ret;
        }

        /// <summary>
        /// Returns the first model whose document resolves the element's UniqueId, or null when
        /// none does. Because the host is first in RevitDataCollection, it wins over links holding
        /// the same id.
        /// </summary>
        public static RevitData GetRevitData(List<RevitData> listData, Element elem)
        {
            RevitData refData = null;

            foreach (var item in listData)
            {
                Element refElem = item.Document.GetElement(elem.UniqueId);
                if (refElem != null)
                {
                    refData = item;
                    break;
                }
            }
            return refData;
        }

        /// <summary>
        /// Same first-match search as above, but starting from a UniqueId string.
        /// </summary>
        public static RevitData GetRevitData(List<RevitData> listData, string strUniqueId)
        {
            RevitData refData = null;

            foreach (var item in listData)
            {
                Element refElem = item.Document.GetElement(strUniqueId);
                if (refElem != null)
                {
                    refData = item;
                    break;
                }
            }
            return refData;
        }

        /// <summary>
        /// Without a parent, this is a first-match search by UniqueId. With a parent, every model
        /// that resolves strUniqueId competes. The winner is the one whose element's box centre,
        /// placed by that model's transform, lies nearest the parent's box centre in host
        /// coordinates.
        /// </summary>
        public static RevitData GetRevitDataByParent(List<RevitData> listData, Element parentElem, RevitData curData, string strUniqueId)
        {
            RevitData retData = null;
            if (parentElem == null)
            {
                foreach (var item in listData)
                {
                    Element refElem = item.Document.GetElement(strUniqueId);
                    if (refElem != null)
                    {
                        retData = item;
                        break;
                    }
                }
                return retData;
            }
            else
            {
                RevitData refData = null;
                Element curElem;

                //父族实例位置
                double nDistance = double.MaxValue;
                BoundingBoxXYZ depBox = parentElem.get_BoundingBox(null);
                XYZ parentMid = depBox.Transform.OfPoint((depBox.Max + depBox.Min) / 2);
                // The parent's centre is moved into host coordinates with curData's transform, so
                // curData must be the model that holds parentElem.
                parentMid = curData.Transform.OfPoint(parentMid);

                foreach (var item in listData)
                {
                    curElem = item.Document.GetElement(strUniqueId);
                    if (curElem != null)
                    {
                        BoundingBoxXYZ depResource = curElem.get_BoundingBox(null);
                        XYZ resourceMid = (depResource.Max + depResource.Min) / 2;
                        resourceMid = item.Transform.OfPoint(resourceMid);
                        double nTemp = resourceMid.DistanceTo(parentMid);
                        // This picks between copies of the same document placed several times.
                        // Example: with the parent centre at the origin and two placements of the
                        // element 10 and 50 away, the 10-unit placement wins.
                        if (nTemp < nDistance)
                        {
                            refData = item;
                            nDistance = nTemp;
                        }
                    }
                }
                return refData;
            }
        }

        /// <summary>
        /// Finds possible parents of elem whose function type is in strParent, searching all
        /// models. A hosted FamilyInstance is answered by its host alone. Other elements use
        /// bounding-box overlap, mapped between the models' coordinate systems. Results are
        /// de-duplicated by UniqueId.
        /// </summary>
        public static List<Element> GetParentRelation(Element elem, List<RevitData> listData, string[] strParent)
        {
            List<Element> parentElems = new List<Element>();
            try
            {
                // revitData supplies the transform of elem's own model. If no model resolves elem,
                // the non-hosted path throws and the catch returns an empty list.
                RevitData revitData = GetRevitData(listData, elem);

                List<Element> allElements = new List<Element>();
                foreach (var item in listData)
                {
                    allElements.AddRange(item.FilterElementByGLDType_All(strParent));
                }

                //当一个构件host到另一个构件上时，构件会被判断成同时在两层
                //因此改用父子关系判断host属性
                List<Element> returnCollection = new List<Element>();
                if (elem is FamilyInstance)
                {
                    FamilyInstance instance = elem as FamilyInstance;
                    // A host that is a Level does not count, so level-based instances fall through
                    // to the box search.
                    if (instance.Host != null && !(instance.Host is Level))
                    {
                        if (allElements.Any(e => e.UniqueId == instance.Host.UniqueId))
                        {
                            returnCollection.Add(instance.Host);
                        }
                        // For a hosted instance the method returns here even when the host is not
                        // among the candidates, giving an empty list instead of trying the box
                        // search.
                        return returnCollection;
                    }
                }

                BoundingBoxXYZ boundingBox = elem.get_BoundingBox(null);
                // Elements without a bounding box have no spatial parent and get an empty list.
                if (boundingBox == null)
                {
                    return new List<Element>();
                }

                Dictionary<RevitData, BoundingBoxIsInsideFilter> insideFilters = new Dictionary<RevitData, BoundingBoxIsInsideFilter>();
                Dictionary<RevitData, BoundingBoxIntersectsFilter> intersectFilters = new Dictionary<RevitData, BoundingBoxIntersectsFilter>();
                // The element's box is moved into host coordinates, then back into each model's
                // local coordinates to build that model's filter. All four plan corners are
                // moved, so a model turned in plan still gets the whole box.
                Outline outline = new Outline(
                    revitData.Transform.OfPoint(boundingBox.Min),
                    revitData.Transform.OfPoint(boundingBox.Min));
                outline.AddPoint(revitData.Transform.OfPoint(boundingBox.Max));
                outline.AddPoint(revitData.Transform.OfPoint(new XYZ(boundingBox.Min.X, boundingBox.Max.Y, boundingBox.Min.Z)));
                outline.AddPoint(revitData.Transform.OfPoint(new XYZ(boundingBox.Max.X, boundingBox.Min.Y, boundingBox.Min.Z)));

                foreach (var itemA in listData)
                {
                    Outline subOutline =
                        new Outline(
                            itemA.Transform.Inverse.OfPoint(outline.MinimumPoint),
                            itemA.Transform.Inverse.OfPoint(outline.MinimumPoint));
                    subOutline.AddPoint(itemA.Transform.Inverse.OfPoint(outline.MaximumPoint));
                    subOutline.AddPoint(itemA.Transform.Inverse.OfPoint(new XYZ(outline.MinimumPoint.X, outline.MaximumPoint.Y, outline.MinimumPoint.Z)));
                    subOutline.AddPoint(itemA.Transform.Inverse.OfPoint(new XYZ(outline.MaximumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z)));

                    // A model is only searched when its mapped outline is not empty. Models
                    // without a filter contribute no results in the loop below.
                    if (!subOutline.IsEmpty)
                    {
                        // Two tests per model: boxes lying inside the outline, with tolerance
                        // 0.05, and boxes crossing it, with tolerance 0.10, both in Revit's
                        // internal length units. The same element can pass both and is removed as
                        // a duplicate later.
                        insideFilters[itemA] = new BoundingBoxIsInsideFilter(subOutline, 0.05);
                        intersectFilters[itemA] = new BoundingBoxIntersectsFilter(subOutline, 0.10);
                    }
                }

                List<Element> tempSet = new List<Element>();
                foreach (var item in listData)
                {
                    // Candidate IDs come from this model only and are collected against its own
                    // document.
                    List<ElementId> elemIds = item.FilterElementByGLDType_All(strParent)
                        .Select(element => element.Id).ToList();

                    foreach (BoundingBoxIsInsideFilter filter in insideFilters.Where(f => f.Key == item).Select(f => f.Value))
                    {
                        // A FilteredElementCollector built from an empty id list would throw, so
                        // models without candidates are skipped.
                        if ((elemIds.Any()))
                        {
                            FilteredElementCollector results =
                                new FilteredElementCollector(item.Document, elemIds)
                                .WherePasses(filter);
                            if (results.Any())
                            {
                                tempSet.AddRange(results.ToElements());
                            }
                        }
                    }

                    foreach (BoundingBoxIntersectsFilter filter in intersectFilters.Where(f => f.Key == item).Select(f => f.Value))
                    {
                        if ((elemIds.Any()))
                        {
                            FilteredElementCollector results =
                                new FilteredElementCollector(item.Document, elemIds)
                                .WherePasses(filter);
                            if (results.Any())
                            {
                                tempSet.AddRange(results.ToElements());
                            }
                        }
                    }
                }

                // Duplicates are removed by UniqueId, keeping the first occurrence. Elements found
                // by the inside test therefore keep their place ahead of those found only by
                // intersection.
                foreach (Element parentElem in tempSet)
                {
                    if (parentElems.All(e => e.UniqueId != parentElem.UniqueId))
                    {
                        parentElems.Add(parentElem);
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return parentElems;
        }

        /// <summary>
        /// 获取模型名称
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetDocName(Document doc)
        {
            // Falls back to the stored project name when the document has no title. The project
            // settings are loaded from storage on first use.
            string strDocName = doc.Title;
            if (string.IsNullOrEmpty(strDocName))
            {
                if (RevitModel.Current().ProjectInfoSettingTable == null 
                    || RevitModel.Current().ProjectInfoSettingTable.Count==0)
                {
                    IDictionary<string, string> projectInfoDic = RevitModel.Current().DocStorager.GetProjectSetInfo();
                    if (projectInfoDic != null)
                    {
                        RevitModel.Current().ProjectInfoSettingTable = projectInfoDic;
                    }
                }
                IDictionary<string, string> dic = RevitModel.Current().ProjectInfoSettingTable;
                strDocName = dic["ProjectName"];
            }
            // Example: "Tower.rvt" becomes "Tower". The last four characters are removed whenever
            // ".rvt" appears in the name.
            if (strDocName.Contains(".rvt"))
            {
                strDocName = strDocName.Substring(0, strDocName.Length - ".rvt".Length);
            }
            return strDocName;

        }

        /// <summary>
        /// Reads the "LinkIds" setting as comma-separated integers. Example: "12,345" gives [12,
        /// 345]. No settings, or an empty value, gives an empty list.
        /// </summary>
        public static List<int> GetDocLinkIds()
        {
            List<int> retIds = new List<int>();
            try
            {
                if (RevitModel.Current().ProjectInfoSettingTable == null
                    || RevitModel.Current().ProjectInfoSettingTable.Count == 0)
                {
                    IDictionary<string, string> projectInfoDic = RevitModel.Current().DocStorager.GetProjectSetInfo();
                    if (projectInfoDic != null)
                    {
                        RevitModel.Current().ProjectInfoSettingTable = projectInfoDic;
                    }
                }
                IDictionary<string, string> dic = RevitModel.Current().ProjectInfoSettingTable;

                if (dic == null || dic.Count == 0)
                {
                    return retIds;
                }

                // A missing key throws, which the catch turns into an empty list.
                string sIds = RevitModel.Current().ProjectInfoSettingTable["LinkIds"];
                if (!string.IsNullOrEmpty(sIds))
                {
                    foreach (var m in sIds.Split(','))
                    {
                        // A part that is not an integer throws. The catch then returns the ids
                        // parsed before it, so "12,x,7" yields [12].
                        retIds.Add(int.Parse(m));
                    }
                }
                return retIds;
            }
            catch (Exception)
            {
                return retIds;
            }
        }
    }
}
