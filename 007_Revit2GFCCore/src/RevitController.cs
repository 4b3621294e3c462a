/*
 * Builds the in-memory model that maps Revit elements to GLD type strings. Start resets the shared
 * RevitModel and FloorModel singletons and reloads configuration. It then builds one RevitData for
 * the active document and, for GQI or GMP, one more for each loaded link. Each RevitData gets its
 * levels and element tables, and saved tables are restored from StoragerManager on top. The other
 * public methods read what Start built: lookups from elements to GLD types, finding which
 * RevitData owns an element, and finding parent elements by host or bounding box. Start must run
 * before them, since they read RevitDataCollection and the tables filled there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCCore.ElementTransformation;

namespace Revit2GFCCore
{
    /// <summary>
    /// Every member is static; all state lives in RevitModel.Current() and FloorModel.Current(), so
    /// calls from anywhere see and change the same model.
    /// </summary>
    public class RevitController
    {
        public static void Restart()
        {
            // Restart can only rebuild a document that an earlier Start has set; without one there
            // is nothing to reload.
            if (RevitModel.Current().CurDocument == null)
                throw new Exception("RevitController重启失败");

            var document = RevitModel.Current().CurDocument;
            // Passing save as true makes Start write the current GLD type table back to the
            // document before clearing it, but only when the collection already holds data.
            Start(document, true);
        }

        private static void ReadCurDataGldType(Autodesk.Revit.DB.Document doc, RevitData curData)
        {
            try
            {
                // The saved table is keyed by RevitData UniqueID (-1 for the host document, the
                // link instance id for links), so one storage in the host holds the tables of
                // every document.
                var tableByDoc = StoragerManager.GetInstance(doc).GetGLDTypeTable();
                if (tableByDoc != null)
                {
                    foreach (var keyValue in tableByDoc)
                    {
                        // Entries that belong to other RevitData are skipped; only the first entry
                        // whose key matches is copied, then the loop stops.
                        if (keyValue.Key != curData.UniqueID)
                        {
                            continue;
                        }
                        //将数据情况，重新将数据写入
                        curData.GLDTypeTableStorage.Clear();
                        foreach (var subItem in keyValue.Value)
                        {
                            // The indexer is used instead of Add, so a repeated key in the saved
                            // data overwrites rather than throws.
                            curData.GLDTypeTableStorage[subItem.Key] = subItem.Value;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public static void Start(Autodesk.Revit.DB.Document doc, bool save = true)
        {
            //清除上次的存储
            if (RevitModel.Current().RevitDataCollection.Count > 0 && save)
            {
                // The save is skipped when the previous document has been closed or is no longer
                // valid, because its storage can no longer be written.
                if (RevitModel.Current().CurDocument != null && RevitModel.Current().CurDocument.IsValidObject)
                {
                    StoragerManager.GetInstance(RevitModel.Current().CurDocument).SetGLDTypeTable();
                }
            }
            // Clearing must follow the save above; after Clear the old tables are gone.
            RevitModel.Current().Clear();
            Revit2GFCModel.Floor.FloorModel.Current().Resert();
            //从xml中读入ConfigUtil和keyword的配置信息
            ConfigUtil.ReadConfig();
            ConfigUtil.ReadKeywords();
            // The category list decides which Revit categories CollectElements gathers. GQI has
            // its own list; every other product name, including unknown ones, falls through to the
            // GMP list.
            switch (RevitModel.Current().ProductName)
            {
                case "GQI":
                    //Revit提取的元素类别，应该同ConfigUtil的一致
                    ConfigUtil.ReadGQIElementCategory();
                    break;
                case "DORLETOR":
                case "GGJ":
                case "GMP":
                default:
                    ConfigUtil.ReadGMPElementCategory();
                    break;
            }
            // CurDocument is set before the storage reads below, and before GetDocLinkIds and
            // GetDocName, which read storage through it.
            RevitModel.Current().CurDocument = doc;
            //收集每个document中的revit元素
            var elements = CollectElements(RevitModel.Current().Categories, doc);
            //构建RevitData
            RevitData curData = new RevitData(-1);
            // The host always gets UniqueID -1; links get their instance id, and FindRevtiDataById
            // matches saved tables against these ids.
            curData.UniqueID = -1;
            // This must come before BuildRevitData, which consults GLDTypeTableStorage when
            // choosing each symbol's GLD type.
            ReadCurDataGldType(doc, curData);
            curData.Document = doc;
            curData.Elements.AddRange(elements);
            // The host uses the identity transform; links use their instance transform, so level
            // elevations and bounding boxes can be brought into host coordinates.
            curData.Transform = new Transform(Transform.Identity);
            curData.VData.FilterData(doc);

            var wallRef = StoragerManager.GetInstance(doc).GetWallFaceSetVal();
            // Only positive stored values replace the reference values already held by RevitModel;
            // zero or negative means nothing was saved.
            if(wallRef > 0)
            {
                RevitModel.Current().WallRefValue = wallRef;
            }
            var floorRef = StoragerManager.GetInstance(doc).GetFloorFaceSetVal();
            if(floorRef > 0)
            {
                RevitModel.Current().GroundRefValue = floorRef;
            }
            BuildRevitData(elements, ref curData);
            RevitModel.Current().RevitDataCollection.Add(curData);

            // Linked documents are only read for GQI and GMP, compared without regard to case.
            if (String.Compare(RevitModel.Current().ProductName, "GQI", true) == 0
                || String.Compare(RevitModel.Current().ProductName, "GMP", true) == 0)
            {
                var linkInstance = new List<RevitLinkInstance>();
                var elementCollector = new FilteredElementCollector(doc);
                elementCollector.OfClass(typeof(RevitLinkInstance)).OfType<RevitLinkInstance>();
                linkInstance.AddRange(elementCollector.OfClass(typeof(RevitLinkInstance)).OfType<RevitLinkInstance>());
                foreach (var instance in linkInstance)
                {
                    // A link whose document is not loaded returns null here and gets no RevitData.
                    if (instance.GetLinkDocument() != null)
                    {
                        elements = CollectElements(RevitModel.Current().Categories, instance.GetLinkDocument());
                        //构建RevitData
                        curData = new RevitData(-1);
                        curData.UniqueID = instance.Id.IntegerValue;
                        curData.Document = instance.GetLinkDocument();
                        // The host document is passed on purpose: link tables are saved in the
                        // host storage under the link instance id set just above.
                        ReadCurDataGldType(doc, curData);
                        if (elements != null)
                        {
                            curData.Elements.AddRange(elements);
                        }
                        curData.Transform = instance.GetTransform();
                        // BuildRevitData adds the link levels even when elements is null, and only
                        // then returns false.
                        BuildRevitData(elements, ref curData);
                        RevitModel.Current().RevitDataCollection.Add(curData);
                    }
                }
            }
            //设置当前显示的对象
            RevitModel.Current().CurRevitData = RevitModel.Current().RevitDataCollection[0];

            // Floors are built only after every RevitData exists, since BuildRevitData is where
            // each document's levels are gathered.
            Revit2GFCModel.Floor.FloorModel.Current().BuildRFloor(RevitController.GetDocLinkIds());
            Revit2GFCModel.Floor.FloorModel.Current().BuildGFloor();
            RevitExport.FENSALIX.GFloorManager.Instance().init(Revit2GFCModel.Floor.FloorModel.Current().GFloors);

            // Saved visibility tables are keyed by RevitData UniqueID; an entry whose id matches
            // no current RevitData, such as one for a link no longer loaded, is ignored.
            var symbolVisibleTables = StoragerManager.GetInstance(doc).GetSymbolVisibleTable();
            if (symbolVisibleTables != null)
            {
                foreach (var keyValue in symbolVisibleTables)
                {
                    var curRData = RevitModel.FindRevtiDataById(keyValue.Key);
                    if (curRData != null)
                    {
                        curRData.VData.SymbolVisibleTable = keyValue.Value;
                    }
                }
            }
            var floorVisibleTables = StoragerManager.GetInstance(doc).GetFloorVisibleTable();
            if (floorVisibleTables != null)
            {
                foreach (var keyValue in floorVisibleTables)
                {
                    var curRData = RevitModel.FindRevtiDataById(keyValue.Key);
                    if (curRData != null)
                    {
                        curRData.VData.FloorVisibleTable = keyValue.Value;
                    }
                }
            }

            // CurDocument is the same doc set earlier, so this reads the same storage as the two
            // tables above.
            var floorBelongTable = StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetFloorBelongData();
            if (floorBelongTable != null)
            {
                foreach (var keyValue in floorBelongTable)
                {
                    var curRData = RevitModel.FindRevtiDataById(keyValue.Key);
                    if (curRData != null)
                    {
                        curRData.FloorBelongTable = keyValue.Value;
                    }
                }
            }

            Revit2GFCModel.Floor.FloorModel.Current().RFloors.Sort(RFloor.OrderByBigger);

            try
            {
                // For GQI, BuildRevitData already filled ElementTransData from
                // ElementTransformator, so only the other products load it from storage. Any
                // failure while reading is caught and ignored, leaving ElementTransData as built.
                switch (RevitModel.Current().ProductName)
                {
                    case "GQI":
                        break;
                    default:
                        //读取设计注入的ElementTransData数据
                        var tablesByDoc = StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetElementTransData();
                        if (tablesByDoc != null)
                        {
                            foreach (var keyValue in tablesByDoc)
                            {
                                var curRData = RevitModel.FindRevtiDataById(keyValue.Key);
                                if (curRData != null)
                                {
                                    curRData.ElementTransData = keyValue.Value;
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
            }
            // This must run last because it reads ElementTransData and GLDTypeTable, which are
            // complete only after the steps above.
            BuildGQIRelationShip();
        }

        /// <summary>
        /// 修改GQI挂接的类型
        /// </summary>
        public static void BuildGQIRelationShip()
        {
            // For GQI only, this regroups elements whose GLD type is listed in
            // NoProfessionElements. Each such element is paired with a connected MEPCurve, then
            // filed under a new FamilyTag that keeps the element's own symbol name and ID but
            // takes its category from the curve's trans info. The result is passed to data.Update.
            if (RevitModel.Current().ProductName != "GQI")
                return;
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                // Pairs are collected per RevitData, so elements are only matched to curves in the
                // same document.
                Dictionary<Element, Element> connectedEdoPair = new Dictionary<Element, Element>(ElementComparer.Comparer);
                foreach (KeyValuePair<FamilyTag, HashSet<Element>> pair in data.SymbolTable)
                {
                    FamilyTag curSymbol = pair.Key;
                    HashSet<Element> curCollect = pair.Value;

                    if (data.ElementTransData.ContainsKey(curSymbol))
                    {
                        foreach (Element element in curCollect)
                        {
                            // The simple type comes from the symbol's trans info, so every element
                            // in one symbol set gets the same answer.
                            string simpleType = ElementTransformator.GetSimpleGldTypeName(data.ElementTransData[curSymbol].GldType);
                            // Elements whose simple type is not in NoProfessionElements are left
                            // out of the pairing.
                            if (!ElementTransformator.NoProfessionElements.Contains(simpleType))
                            {
                                continue;
                            }
                            HashSet<MEPCurve> connectedEdos = new HashSet<MEPCurve>(ElementComparer.Comparer);
                            HashSet<FamilyInstance> connectedTees = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                            HashSet<FamilyInstance> connectedNoTees = new HashSet<FamilyInstance>(ElementComparer.Comparer);
                            EdoCommonOperation.GetConnectedEdoByConnector(data, element, ref connectedEdos, ref connectedTees, ref connectedNoTees);
                            if (connectedEdos.Count == 0)
                            {
                                // Body intersection is only tried when the connector search found
                                // no curve at all.
                                EdoCommonOperation.GetConnectedEdoByBodyIntersect(data, element, ref connectedEdos, ref connectedNoTees);
                            }
                            if (connectedEdos.Count > 0)
                            {
                                // When several curves are found, HashSet order decides which one
                                // is kept, and that order is not specified.
                                connectedEdoPair[element] = connectedEdos.First();
                            }
                        }
                    }
                }
                Dictionary<FamilyTag, HashSet<Element>> combinedTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
                foreach (var keyValue in connectedEdoPair)
                {
                    Element element = keyValue.Value;
                    FamilyTag curSymbol = RevitModel.ElementType(keyValue.Key);
                    FamilyTag targetSymbol = RevitModel.ElementType(element);
                    var originalValue = String.Empty;
                    if (data.GLDTypeTable.ContainsKey(curSymbol))
                    {
                        originalValue = data.GLDTypeTable[curSymbol];
                    }
                    if (element != null && data.ElementTransData.ContainsKey(targetSymbol))
                    {
                        var transInfo = data.ElementTransData[targetSymbol];
                        // Example: a fitting symbol whose connected pipe has trans info category P
                        // becomes the tag (fitting name, fitting ID, P). Fittings of one symbol
                        // attached to pipes of different categories end up in separate groups.
                        var realtime = new FamilyTag(curSymbol.Name, curSymbol.ID, transInfo.GldCategory);
                        // Equality of these tags is decided by FamilyTagComparer, so elements with
                        // a matching tag are gathered into one set.
                        if (combinedTable.ContainsKey(realtime))
                        {
                            combinedTable[realtime].Add(keyValue.Key);
                        }
                        else
                        {
                            var curCollect = new HashSet<Element>(ElementComparer.Comparer);
                            curCollect.Add(keyValue.Key);
                            combinedTable.Add(realtime, curCollect);
                        }
                    }
                }
                data.Update(combinedTable);
            }
        }

        /// <summary>
        /// 根据楼层信息从Element集合中过滤部分Element
        /// </summary>
        /// <param name="data"></param>
        public static IList<Element> FilterElementsByFloor(RevitData data)
        {
            // Only elements whose bounding box passes CanExportByBoundingBox against this
            // document's levels are kept. data.SelectElement is changed in place, and the same
            // list object is returned.
            FloorManger manager = new FloorManger(data.Levels);
            //只导出，楼层划分区域内的元素
            IList<Element> selectElements = new List<Element>();
            foreach (var element in data.SelectElement)
            {
                if (manager.CanExportByBoundingBox(element))
                {
                    selectElements.Add(element);
                }
            }
            data.SelectElement.Clear();
            data.SelectElement.AddRange(selectElements);
            return data.SelectElement;
        }

        /// <summary>
        /// 获取构件可以设置的GLD类型
        /// </summary>
        /// <param name="category"></param>
        /// <param name="symbol"></param>
        /// <param name="curData"></param>
        /// <returns></returns>
        public static HashSet<string> GetCanBeGLDType(string category, FamilyTag symbol, RevitData curData)
        {
            // The additional keys filled by BuildRevitData (the family name for elements that are
            // not FamilyInstance) narrow the result; a symbol with no entry passes a null filter.
            string[] filter = null;
            if (curData.AdditionalTable.ContainsKey(symbol))
            {
                filter = curData.AdditionalTable[symbol].ToArray<string>();
            }
            return KeywordUtil.GetGLDTypeByCategory(category, filter);
        }

        /// <summary>
        /// 根据指定的类型收集revit元素
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public static IList<Element> CollectElements(IList<BuiltInCategory> categories, Autodesk.Revit.DB.Document doc)
        {
            // A null document gives null, not an empty list; Start checks for this before AddRange
            // on links.
            if (doc == null)
                return null;
            //收集元素
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            //过滤元素
            IList<ElementFilter> ruleList = new List<ElementFilter>();
            //遍历所有指定的Category
            foreach (var category in categories)
            {
                // One category filter is made per category; the OR filter below accepts an element
                // that matches any of them.
                ruleList.Add(new ElementCategoryFilter(category));
            }
            //设置逻辑条件
            LogicalOrFilter CategoryFilter = new LogicalOrFilter(ruleList);
            //获取符合条件的图元
            var resElements = new List<Element>();
            // Only instances are kept; element types of the same categories are excluded.
            resElements.AddRange(collector.WherePasses(CategoryFilter).WhereElementIsNotElementType().ToElements());
            var collector2 = new FilteredElementCollector(doc);
            // Import instances are collected apart from the category list. Those with no category,
            // or whose category name contains ".dwg", are dropped.
            resElements.AddRange(collector2.OfClass(typeof(ImportInstance)).ToElements().Where(elem => { return elem.Category != null && !elem.Category.Name.Contains(".dwg"); }));
            return resElements;
        }

        /// <summary>
        /// 根据GLD类型过滤Element
        /// </summary>
        /// <param name="gldType"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<Element> FilterElementByGLDType(string gldType, RevitData data)
        {
            List<Element> elements = new List<Element>();

            IList<FamilyTag> searchSymbols = new List<FamilyTag>();
            foreach (var pair in data.GLDTypeTable)
            {
                // The match ignores case, so "Wall" and "wall" select the same symbols.
                if (String.Compare(gldType, pair.Value, true) == 0)
                {
                    searchSymbols.Add(pair.Key);
                }
            }
            foreach (var searchSymbol in searchSymbols)
            {
                // A symbol mapped to the type but with no elements in SymbolTable adds nothing.
                if (data.SymbolTable.ContainsKey(searchSymbol))
                {
                    elements.AddRange(data.SymbolTable[searchSymbol]);
                }
            }
            return elements;
        }

        /// <summary>
        /// 根据元素获取GLD类型
        /// </summary>
        /// <param name="element"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetGLDType(Element element, RevitData data)
        {
            // An element whose symbol has no entry in GLDTypeTable gives an empty string, not
            // null.
            FamilyTag elementType = ElementType(element);
            if (data.GLDTypeTable.ContainsKey(elementType))
            {
                return data.GLDTypeTable[elementType];
            }
            return "";
        }


        /// <summary>
        /// 根据家族类别ID和家族实例ID搜寻族实例
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="familyTypeID"></param>
        /// <returns></returns>
        public static Element GetFamilyTypeElement(int categoryId, int familyTypeID, RevitData revitData)
        {
            // The scan is not limited to instances, and it returns the first element in the
            // category whose type ID matches. It returns null when none matches.
            Element curElement = null;
            var collector1 = new FilteredElementCollector(revitData.Document);
            collector1.WherePasses(new ElementCategoryFilter((BuiltInCategory)categoryId));
            foreach (var elem in collector1.ToElements())
            {
                if (RevitController.ElementType(elem).ID == familyTypeID)
                {
                    curElement = elem;
                    break;
                }
            }
            return curElement;
        }

        /// <summary>
        /// 根据ElementId获取GLD类型
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetGLDType(ElementId elementId, RevitData data)
        {
            // An id that is not in this RevitData's document gives an empty string, the same as an
            // element with no mapped type.
            var elem = data.Document.GetElement(elementId);
            if (elem == null)
                return "";
            return GetGLDType(elem, data);
        }

        /// <summary>
        /// 更新元素的GLD对应类型
        /// </summary>
        public static void UpdateGLDType()
        {
            // Keywords are re-read first so edited keyword configuration takes effect. Unlike
            // BuildRevitData, this overwrites every symbol's type, including ones restored from
            // storage.
            ConfigUtil.ReadKeywords();
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                foreach (var keyAndvalue in data.SymbolTable)
                {
                    // Every set in SymbolTable was created holding one element, so index 0 exists.
                    // The first element decides the type for its whole symbol.
                    var element = keyAndvalue.Value.ElementAt(0);
                    if (element is ImportInstance)
                    {
                        //钢排数据直接赋值
                        data.GLDTypeTable[keyAndvalue.Key] = "自定义点";
                    }
                    else
                    {
                        // These variables hold the results of Family and Category crosswise. As a
                        // result, the arguments reach GetGLDType and ReAssignGldType in the same
                        // order as in BuildRevitData.
                        var category = Family(element);
                        var family = Category(element);
                        HashSet<string> addditionalKeys = new HashSet<string>();
                        if (data.AdditionalTable.ContainsKey(keyAndvalue.Key))
                        {
                            addditionalKeys = data.AdditionalTable[keyAndvalue.Key];
                        }
                        var realGldType = KeywordUtil.GetGLDType(family.Name, category.Name, keyAndvalue.Key.Name, addditionalKeys.ToArray());
                        // ReAssignGldType may change realGldType through the ref argument, and the
                        // table stores the value after that call.
                        ElementTransUtility.ReAssignGldType(element, keyAndvalue.Key.Name, category.Name, ref realGldType);
                        data.GLDTypeTable[keyAndvalue.Key] = realGldType;
                    }
                }
            }
        }

        /// <summary>
        /// 提取Element的相关属性信息
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="revitData"></param>
        public static bool BuildRevitData(IList<Element> elements, ref RevitData revitData)
        {
            // A null RevitData is replaced, but the caller's variable is only updated because the
            // parameter is passed by ref.
            if (revitData == null)
            {
                revitData = new RevitData(-1);
            }
            //先响应相应的数据
            var levelCollector = new FilteredElementCollector(revitData.Document);
            var revitLevels = levelCollector.OfClass(typeof(Level)).OfType<Level>();
            foreach(var level in revitLevels)
            {
                RFloor floorModel = new RFloor();
                floorModel.Id = level.Id.IntegerValue;
                floorModel.Name = level.Name;
                // Two level parameters are read by numeric BuiltInParameter id, and their display
                // strings set the two flags below.
                var para1 = level.get_Parameter((BuiltInParameter)(-1007111));
                var para2 = level.get_Parameter((BuiltInParameter)(-1007112));
                var strValue1 = para1.AsValueString();
                var strValue2 = para2.AsValueString();
                // Both the English and the Chinese "yes" display text are accepted, so the flags
                // work whatever language the interface shows.
                floorModel.IsBuildLevel = (strValue1 == "Yes" || strValue1 == "是");
                floorModel.IsStructureLevel = (strValue2 == "Yes" || strValue2 == "是");
                if (revitData.Document.IsLinked)
                {
                    // Linked levels get the document name appended so names stay apart across
                    // documents; for example, "Level 1" in the link "Tower.rvt" becomes "Level
                    // 1-Tower".
                    floorModel.Name = level.Name + "-" + GetDocName(revitData.Document);
                }
                // Elevation is moved into host coordinates by the transform's Z offset; a level at
                // 3.0 in a link placed at Z 10.0 is stored as 13.0.
                floorModel.Elevation = level.Elevation + revitData.Transform.Origin.Z;
                floorModel.Selected = false;
                revitData.Levels.Add(floorModel);
            }
            // Sorting here means every RevitData's Levels list keeps the order RFloorComparer
            // gives, which FloorManger and the floor build rely on.
            revitData.Levels.Sort(RFloorComparer.SortComparer);

            if (elements == null)
                return false;

            foreach (var element in elements)
            {
               
                var category = RevitController.Category(element);
                var familyType = RevitController.Family(element);
                var symbol = RevitController.ElementType(element);

                // Elements missing any of the three tags are skipped entirely and appear in no
                // table.
                if (category == null || familyType == null || symbol == null)
                    continue;

                //category的分类
                if (revitData.CategoryTable.ContainsKey(category))
                {
                    revitData.CategoryTable[category].Add(familyType);
                }
                else
                {
                    var collect = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                    collect.Add(familyType);
                    revitData.CategoryTable.Add(category, collect);
                }

                // This is computed before the tables are filled, so the element's own keys can be
                // merged into the symbol's set below.
                var additionalKeys = FilterAdditional(element);
                //familytype的分类
                if (revitData.FamilyTable.ContainsKey(familyType))
                {
                    revitData.FamilyTable[familyType].Add(symbol);
                }
                else
                {
                    var collect = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                    collect.Add(symbol);
                    revitData.FamilyTable.Add(familyType, collect);
                }

                //symboltype的分类
                if (revitData.SymbolTable.ContainsKey(symbol))
                {
                    revitData.SymbolTable[symbol].Add(element);
                }
                else
                {
                    var collect = new HashSet<Element>(ElementComparer.Comparer);
                    collect.Add(element);
                    revitData.SymbolTable.Add(symbol, collect);
                }
                if (additionalKeys.Count > 0)
                {
                    //symbol的附加属性
                    if (revitData.AdditionalTable.ContainsKey(symbol))
                    {
                        revitData.AdditionalTable[symbol].UnionWith(additionalKeys);
                        // After merging, additionalKeys refers to the symbol's full set, so the
                        // GLD lookup sees every key gathered for this symbol so far, not only this
                        // element's.
                        additionalKeys = revitData.AdditionalTable[symbol];
                    }
                    else
                    {
                        revitData.AdditionalTable.Add(symbol, additionalKeys);
                    }
                }

                switch (RevitModel.Current().ProductName)
                {
                    case "GQI":
                        // Only the first element of each symbol decides its type; continue moves
                        // to the next element, not just out of the switch.
                        if (revitData.GLDTypeTable.ContainsKey(symbol))
                            continue;
                        var realGldType = String.Empty;
                        if (element is ImportInstance)
                        {
                            realGldType = "自定义点";
                        }
                        else
                        {
                            var transformator = new ElementTransformator(revitData, element);
                            var gldCategory = "";
                            var gldType = "";
                            var originalMaterial = "";
                            // The transformator fills all three values through ref arguments, and
                            // they are stored together as the symbol's trans info.
                            transformator.Transformation(ref gldCategory, ref gldType, ref originalMaterial);
                            realGldType = gldType;
                            var transInfo = new ElementTransInfo();
                            transInfo.GldCategory = gldCategory;
                            transInfo.GldType = gldType;
                            transInfo.OriginalMaterial = originalMaterial;
                            if (symbol.ToString().CompareTo(transformator.ElementTypeNameTag.ToString()) != 0)
                            {
                                // When the transformator reports a different type tag, the trans
                                // info and GLD type are stored under that tag instead of the
                                // element's symbol.
                                symbol = transformator.ElementTypeNameTag;
                            }
                            revitData.ElementTransData[symbol] = transInfo;
                        }
                        // A stored empty value wins over the computed type and keeps the symbol
                        // unassigned; stored non-empty values are ignored for GQI.
                        if (revitData.GLDTypeTableStorage.ContainsKey(symbol) && String.IsNullOrEmpty(revitData.GLDTypeTableStorage[symbol]))
                        {
                            revitData.GLDTypeTable[symbol] = "";
                            break;
                        }
                        revitData.GLDTypeTable[symbol] = realGldType;
                        break;
                    default:
                        if (revitData.GLDTypeTable.ContainsKey(symbol))
                            continue;
                        // For other products, any stored value, empty or not, is used as is, and
                        // the keyword lookup is skipped.
                        if (revitData.GLDTypeTableStorage.ContainsKey(symbol))
                        {
                            revitData.GLDTypeTable[symbol] = revitData.GLDTypeTableStorage[symbol];
                            continue;
                        }
                        var realGldTypeEx = String.Empty;
                        if (element is ImportInstance)
                        {
                            // Import instances get a fixed type name without a keyword lookup, the
                            // same value UpdateGLDType assigns them.
                            realGldTypeEx = "自定义点";
                        }
                        else
                        {
                            realGldTypeEx = KeywordUtil.GetGLDType(category.Name, familyType.Name, symbol.Name, additionalKeys.ToArray());
                            //同时对构件的材料进行赋值
                            Revit2GFCCore.ElementTransformation.ElementTransUtility.ReAssignGldType(element, symbol.Name, familyType.Name, ref realGldTypeEx);
                        }
                        // The stored value is the one after ReAssignGldType may have changed it.
                        revitData.GLDTypeTable[symbol] = realGldTypeEx;

                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取Element的附加属性
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static HashSet<string> FilterAdditional(Element element)
        {
            var strValues = new HashSet<string>();
            // Null elements and FamilyInstance elements have no additional keys; any other element
            // gets a single key, its family name.
            if (element == null || element is FamilyInstance)
                return strValues;

            strValues.Add(RevitController.Family(element).Name);
            return strValues;
        }

        /// <summary>
        /// 获取类型的类别信息
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static FamilyTag Category(Element element)
        {
            // These three wrappers pass straight through to RevitModel, so tags made here match
            // the keys RevitModel uses.
            return RevitModel.Category(element);
        }

        /// <summary>
        /// 获取族实例的信息
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static FamilyTag ElementType(Element element)
        {
            return RevitModel.ElementType(element);
        }

        /// <summary>
        /// 获取族类型信息
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static FamilyTag Family(Element element)
        {
            return RevitModel.Family(element);
        }

        public static RevitData GetRevitData(List<RevitData> listData, Element elem)
        {
            // The first RevitData whose document holds the element's UniqueId wins, so with
            // Start's order the host is checked first. Returns null when no document has it.
            RevitData curData = null;
            foreach (var itemData in listData)
            {
                if (itemData.Document.GetElement(elem.UniqueId) != null)
                {
                    curData = itemData;
                    break;
                }
            }
            return curData;
        }

        public static RevitData GetRevitData(List<RevitData> listData, string strUniqueId)
        {
            RevitData curData = null;
            foreach (var itemData in listData)
            {
                // The same search as above, done with the unique id string alone.
                if (itemData.Document.GetElement(strUniqueId) != null)
                {
                    curData = itemData;
                    break;
                }
            }
            return curData;
        }

        public static RevitData GetRevitDataByParent(List<RevitData> listData, Element parentElem, RevitData curData, string strUniqueId)
        {
            RevitData finalData = null;
            // With no parent, this is the same search as GetRevitData by unique id.
            if (parentElem == null)
            {
                foreach (var itemData in listData)
                {
                    if (itemData.Document.GetElement(strUniqueId) != null)
                    {
                        finalData = itemData;
                        break;
                    }
                }
                return finalData;
            }

            // When the same unique id exists in several documents, for example one file linked
            // twice, the copy whose center lies nearest the parent's center in host coordinates is
            // chosen.
            double minDis = double.MaxValue;
            var parentBox = parentElem.get_BoundingBox(null);
            // The parent's box center is mapped through the box transform and then through
            // curData's transform into host coordinates.
            var parentCenter = parentBox.Transform.OfPoint((parentBox.Max + parentBox.Min) / 2);
            parentCenter = curData.Transform.OfPoint(parentCenter);
            foreach (var itemData in listData)
            {
                var currElem = itemData.Document.GetElement(strUniqueId);
                if (currElem != null)
                {
                    var currBox = currElem.get_BoundingBox(null);
                    var currCenter = (currBox.Max + currBox.Min) / 2;
                    // Each candidate center is mapped through its own document's transform so both
                    // points share one frame before measuring.
                    currCenter = itemData.Transform.OfPoint(currCenter);
                    var currDis = currCenter.DistanceTo(parentCenter);
                    // The comparison is strict, so on a tie the earlier RevitData in the list is
                    // kept.
                    if (currDis < minDis)
                    {
                        finalData = itemData;
                        minDis = currDis;
                    }
                }
            }
            return finalData;
        }

        public static List<Element> GetParentRelation(Element elem, List<RevitData> listData, string[] strParent)
        {
            List<Element> listParent = new List<Element>();
            try
            {
                // curData is the RevitData owning elem, and its transform puts the element box
                // into world coordinates below.
                RevitData curData = GetRevitData(listData, elem);
                List<Element> listExist = new List<Element>();
                foreach (var itemData in listData)
                {
                    // Candidate parents are the elements of the given GLD types across every
                    // document.
                    listExist.AddRange(itemData.FilterElementByGLDType_All(strParent));
                }

                List<Element> listRet = new List<Element>();
                if (elem is FamilyInstance)
                {
                    FamilyInstance instance = elem as FamilyInstance;
                    // A hosted instance returns only its host, and only if the host is a
                    // candidate. Otherwise the list is empty, and no geometric search is done for
                    // hosted instances.
                    if (instance.Host != null && !(instance.Host is Level))
                    {
                        if (listExist.Any(e => e.UniqueId == instance.Host.UniqueId))
                        {
                            listRet.Add(instance.Host);
                        }
                        return listRet;
                    }
                }
                var box = elem.get_BoundingBox(null);
                if (box == null)
                {
                    // An element with no bounding box cannot be tested, so an empty list is
                    // returned.
                    return new List<Element>();
                }
                Dictionary<RevitData, BoundingBoxIsInsideFilter> filterIn = new Dictionary<RevitData, BoundingBoxIsInsideFilter>();
                Dictionary<RevitData, BoundingBoxIntersectsFilter> filterIntersect = new Dictionary<RevitData, BoundingBoxIntersectsFilter>();
                // The element box is put into world coordinates using its own document's
                // transform. All four plan corners are moved, so a document turned in plan still
                // gets the whole box.
                var boxInWorld = new Outline(
                    curData.Transform.OfPoint(box.Min),
                    curData.Transform.OfPoint(box.Min));
                boxInWorld.AddPoint(curData.Transform.OfPoint(box.Max));
                boxInWorld.AddPoint(curData.Transform.OfPoint(new XYZ(box.Min.X, box.Max.Y, box.Min.Z)));
                boxInWorld.AddPoint(curData.Transform.OfPoint(new XYZ(box.Max.X, box.Min.Y, box.Min.Z)));

                foreach (var itemData in listData)
                {
                    // The world box is mapped back into each document's own coordinates through
                    // the inverse transform, using four plan corners as above.
                    var BoundingBox = new Outline(itemData.Transform.Inverse.OfPoint(boxInWorld.MinimumPoint), itemData.Transform.Inverse.OfPoint(boxInWorld.MinimumPoint));
                    BoundingBox.AddPoint(itemData.Transform.Inverse.OfPoint(boxInWorld.MaximumPoint));
                    BoundingBox.AddPoint(itemData.Transform.Inverse.OfPoint(new XYZ(boxInWorld.MinimumPoint.X, boxInWorld.MaximumPoint.Y, boxInWorld.MinimumPoint.Z)));
                    BoundingBox.AddPoint(itemData.Transform.Inverse.OfPoint(new XYZ(boxInWorld.MaximumPoint.X, boxInWorld.MinimumPoint.Y, boxInWorld.MinimumPoint.Z)));
                    // Documents whose mapped outline is empty get no filter, and so add no
                    // parents.
                    if (!BoundingBox.IsEmpty)
                    {
                        filterIn[itemData] = new BoundingBoxIsInsideFilter(BoundingBox, 0.05);
                        filterIntersect[itemData] = new BoundingBoxIntersectsFilter(BoundingBox, 0.1);
                    }
                }
                List<Element> insideElements = new List<Element>();
                foreach (var itemData in listData)
                {
                    // The collector is built only from candidate ids in this document, and the Any
                    // guard avoids building a collector from an empty id set.
                    List<ElementId> ids = itemData.FilterElementByGLDType_All(strParent).Select(element => element.Id).ToList();
                    foreach (var FilterIn in filterIn.Where(f => f.Key == itemData).Select(f => f.Value))
                    {
                        if (ids.Any())
                        {
                            var elements = new FilteredElementCollector(itemData.Document, ids).WherePasses(FilterIn);
                            if (elements.Any())
                            {
                                insideElements.AddRange(elements.ToElements());
                            }
                        }
                    }
                    foreach (var BoundingBoxIntersectsFilter in filterIntersect.Where(f => f.Key == itemData).Select(f => f.Value))
                    {
                        if (ids.Any())
                        {
                            var elements = new FilteredElementCollector(itemData.Document, ids).WherePasses(BoundingBoxIntersectsFilter);
                            if (elements.Any())
                            {
                                insideElements.AddRange(elements.ToElements());
                            }
                        }
                    }
                }
                // An element inside the box also intersects it, so the two passes can return the
                // same element; keeping only the first of each UniqueId removes the repeats.
                foreach (var parentElem in insideElements)
                {
                    if (listParent.All(e => e.UniqueId != parentElem.UniqueId))
                    {
                        listParent.Add(parentElem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // If an exception is caught, listParent is returned as it stands; it is only filled in
            // the last loop, so it is usually empty then.
            return listParent;
        }

        /// <summary>
        /// 获取文档名字
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetDocName(Autodesk.Revit.DB.Document doc)
        {
            // When the document has no title, the project name comes from ProjectInfoSettingTable,
            // which is loaded from storage the first time it is needed.
            string projectName = doc.Title;
            if (String.IsNullOrEmpty(projectName))
            {
                if (RevitModel.Current().ProjectInfoSettingTable == null || RevitModel.Current().ProjectInfoSettingTable.Count == 0)
                {
                    var strValue = Revit2GFCModel.StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetProjectSetInfo();
                    if (strValue != null)
                    {
                        RevitModel.Current().ProjectInfoSettingTable = strValue;
                    }
                }
                projectName = RevitModel.Current().ProjectInfoSettingTable["ProjectName"];
            }
            // Example: "Tower.rvt" becomes "Tower" by cutting the last four characters.
            if (projectName.Contains(".rvt"))
            {
                projectName = projectName.Substring(0, projectName.Length - ".rvt".Length);
            }
            return projectName;
        }

        /// <summary>
        /// 获取当前文档关联的所有文档信息
        /// </summary>
        /// <returns></returns>
        public static List<int> GetDocLinkIds()
        {
            List<int> linkIds = new List<int>();
            try
            {
                // The table is loaded once and cached on RevitModel; later calls reuse it without
                // reading storage.
                if (RevitModel.Current().ProjectInfoSettingTable == null || RevitModel.Current().ProjectInfoSettingTable.Count == 0)
                {
                    var strValue = Revit2GFCModel.StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetProjectSetInfo();
                    if (strValue != null)
                    {
                        RevitModel.Current().ProjectInfoSettingTable = strValue;
                    }
                }
                var projectInfo = RevitModel.Current().ProjectInfoSettingTable;
                if (projectInfo == null || projectInfo.Count == 0)
                    return linkIds;

                // LinkIds is a comma-separated list of integers; for example, "101,205" gives
                // [101, 205].
                var strLinkIds = RevitModel.Current().ProjectInfoSettingTable["LinkIds"];
                if (!String.IsNullOrEmpty(strLinkIds))
                {
                    var strIds = strLinkIds.Split(',');
                    foreach (var strId in strIds)
                    {
                        // A bad entry throws here, and the catch below returns the ids already
                        // parsed.
                        linkIds.Add(int.Parse(strId));
                    }
                }
                return linkIds;
            }
            catch (Exception ex)
            {
                return linkIds;
            }
        }
    }
}
