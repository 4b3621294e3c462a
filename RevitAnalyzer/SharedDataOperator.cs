/*
 * Stores analysis draw objects and monitor objects on Revit elements through
 * ElementStoragerManager, and rebuilds them from there, using the ModelAnalysisData,
 * MonitorAnalysisData and LinkMonitorData store types. On write, each object is stamped with
 * RevitModel.Current().Version, serialized to a string dictionary, and grouped under string keys
 * into the two-level dictionary the storage accepts. On read, the static methods take each entry's
 * "分析数据结构名" value as a class name, create that class by reflection in the RevitConverter.Entity or
 * RevitMonitor.Entity namespace, and call Deserialize on it. An instance is built either for one
 * element (WriteData) or for a linked document (WriteLinkData), and each write method only uses
 * the fields its constructor set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.Collections.Generic;
using System;
using System.Linq;
using RevitAnalyzer.CommonEntity;
using Revit2GFCModel.DataStorager;
using Revit2GFCModel;
using System.Reflection;
using System.Web.Script.Serialization;
namespace RevitAnalyzer
{
    /// <summary>
    /// Holds either single-element state (first constructor) or linked-document state (second
    /// constructor), never both, so WriteData and WriteLinkData each do nothing useful on an
    /// instance from the other constructor.
    /// </summary>
    public class SharedDataOperator
    {
        /// <summary>
        /// Draw objects of the single element; WriteData writes them under ModelAnalysisData with
        /// index keys.
        /// </summary>
        private IList<RevitConverter.Entity.GDrawObject> _curConverterObjects;
        /// <summary>
        /// Monitor of the single element; its CurObj.RvtEle supplies both _curElement and _curDoc.
        /// </summary>
        private RevitMonitor.Entity.GMonitorObject _curMoniterObject;
        /// <summary>
        /// Element the data is written on: the monitored element, or the link instance in the link
        /// case.
        /// </summary>
        private Element _curElement;
        private Document _curDoc;
        /// <summary>
        /// Monitors of elements inside the linked document, written under MonitorAnalysisData keyed
        /// by each monitor's identifier.
        /// </summary>
        private IList<RevitMonitor.Entity.GMonitorObject> _linkMoniterObject;
        /// <summary>
        /// One inner list per linked element; on write, each list is keyed by its first object's
        /// identifier.
        /// </summary>
        private IList<IList<RevitConverter.Entity.GDrawObject>> _linkConverterObjects;
        /// <summary>
        /// Dereferences moniterObject.CurObj.RvtEle at once, so a null monitor throws here rather
        /// than later.
        /// </summary>
        public SharedDataOperator(RevitMonitor.Entity.GMonitorObject moniterObject,
            IList<RevitConverter.Entity.GDrawObject> drawObjects)
        {
            _curConverterObjects = drawObjects;
            _curMoniterObject = moniterObject;
            _curElement = _curMoniterObject.CurObj.RvtEle;
            _curDoc = _curElement.Document;
        }

        /// <summary>
        /// Treats the first monitor's CurObj.DocId as an element id in the current document, which
        /// WriteLinkData then requires to be a RevitLinkInstance. With an empty list or no such
        /// element, _curElement stays null and _curDoc is never set.
        /// </summary>
        public SharedDataOperator(IList<RevitMonitor.Entity.GMonitorObject> moniterObjects,
            IList<IList<RevitConverter.Entity.GDrawObject>> drawObjects)
        {
            _linkConverterObjects = drawObjects;
            _linkMoniterObject = moniterObjects;
            if (_linkMoniterObject.Count > 0)
            {
                _curElement = RevitModel.Current().CurDocument.GetElement(new ElementId(_linkMoniterObject.First().CurObj.DocId));
                if (_curElement != null)
                {
                    _curDoc = _curElement.Document;
                }
            }
        }
        /// <summary>
        /// Only the short class name is stored, so the namespace is prefixed here; the lookup
        /// ignores case. CreateInstance returns null when no such type exists, which callers drop
        /// through their "as" casts, but it throws when no constructor fits the parameters.
        /// </summary>
        public static object createInstance(System.Reflection.Assembly assembly, string className, params object[] parameters)
        {
            string allClassName = string.Format("RevitAnalyzer.RevitConverter.Entity.{0}", className);
            object ret = assembly.CreateInstance(allClassName, true,
                System.Reflection.BindingFlags.Default,
                null, parameters, null, null);
            return ret;
        }

        //从元素中序列化分析构件对象
        public static IList<RevitConverter.Entity.GDrawObject> ReadConverterObject(
            CommonEntity.GCacheObject cacheObj)
        {
            // Any exception, from reading or from a constructor or Deserialize, is swallowed and
            // reported as null, the same result as having no data.
            try
            {
                Element curElement = cacheObj.RvtEle;
                Document curDoc = curElement.Document;
                ElementStoragerManager storageManager = new ElementStoragerManager(curDoc, curElement, StoreDataType.ModelAnalysisData);

                Dictionary<string, Dictionary<string, string>> dataDict = storageManager.ReadModelAnalysisData();
                if (dataDict == null)
                    return null;
                IList<RevitConverter.Entity.GDrawObject> retLst = new List<RevitConverter.Entity.GDrawObject>();
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // One argument array, holding the cache object and its geometry objects, is reused
                // for every object created from this element.
                object[] pms = new object[] { cacheObj,cacheObj.GetGeometryObjects() };
                foreach (var drawDic in dataDict)
                {
                    // Entries without the type-name key are ignored; the outer key is not used, so
                    // the "0", "1"… keys written by WriteData carry no meaning on read.
                    if (drawDic.Value.ContainsKey("分析数据结构名"))
                    {
                        string typeEntityName = drawDic.Value["分析数据结构名"];
                        object valueObj = createInstance(assembly, typeEntityName,pms);
                        var drawObject = valueObj as RevitConverter.Entity.GDrawObject;
                        if (drawObject != null)
                        {
                            drawObject.Deserialize(drawDic.Value);
                            retLst.Add(drawObject);
                        }
                    }
                }

                // An empty result is returned as null, so callers only need to test for null.
                return retLst.Count == 0 ? null : retLst;
            }
            catch (Exception)
            {
            }
            return null;
        }

        //将监视节点序列化到元素上
        public static void WriteMonitorObject(RevitMonitor.Entity.GMonitorObject moniterObject, bool isStartTrans)
        {
            // Unlike WriteData, there is no try/catch here, so storage failures reach the caller;
            // a null monitor is a no-op.
            if (moniterObject != null)
            {
                    // Stamping the current version is what lets ReadMonitorObject accept this
                    // entry later, because it skips entries whose Version differs.
                    moniterObject.Version = RevitModel.Current().Version;

                    Element curElement = moniterObject.CurObj.RvtEle;
                    Document curDoc = moniterObject.CurObj.RvtEle.Document;
                    Dictionary<string, string> data = moniterObject.Serialize();

                    ElementStoragerManager storageManager = new ElementStoragerManager(curDoc, curElement, 
                        StoreDataType.MonitorAnalysisData);
                    Dictionary<string, Dictionary<string, string>> dataDict = new Dictionary<string,Dictionary<string,string>>();
                    // The monitor is written as a single entry under key "0".
                    dataDict["0" ] = data;

                    storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
         }
        }
        //从元素中序列化出监视节点
        public static RevitMonitor.Entity.GMonitorObject ReadMonitorObject(CommonEntity.GCacheObject cacheObj)
        {
            // An entry is used only if it has a Version equal to RevitModel.Current().Version
            // (compared ignoring case) and a type-name key. Data written under another version
            // therefore reads back as null, as does any exception.
            try
            {
                Element curElement = cacheObj.RvtEle;
                Document curDoc = curElement.Document;
                ElementStoragerManager storageManager = new ElementStoragerManager(curDoc, curElement, StoreDataType.MonitorAnalysisData);

                Dictionary<string, Dictionary<string, string>> dataDict = storageManager.ReadModelAnalysisData();
                if (dataDict == null)
                    return null;

                IList<RevitMonitor.Entity.GMonitorObject> retLst = new List<RevitMonitor.Entity.GMonitorObject>();
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Monitor constructors receive only the cache object, unlike draw objects, which
                // also get geometry.
                object[] pms = new object[]{cacheObj};
                foreach (var drawDic in dataDict)
                {
                    string curVersion = RevitModel.Current().Version;
                    if (drawDic.Value.ContainsKey("Version") &&
                        string.Compare(curVersion, drawDic.Value["Version"], true) == 0 &&
                        drawDic.Value.ContainsKey("分析数据结构名"))
                    {
                        string typeEntityName = drawDic.Value["分析数据结构名"];
                        string fullName = string.Format("RevitAnalyzer.RevitMonitor.Entity.{0}", typeEntityName);
                        object valueObj = assembly.CreateInstance(fullName, true,
                            System.Reflection.BindingFlags.Default, null, pms, null, null);
                        var drawObject = valueObj as RevitMonitor.Entity.GMonitorObject;
                        if (drawObject != null)
                        {
                            drawObject.Deserialize(drawDic.Value);
                            retLst.Add(drawObject);
                        }
                    }
                }

                // Only the first object built is returned; WriteMonitorObject writes a single "0"
                // entry, so normally there is just one.
                return retLst.Count == 0 ? null : retLst.First();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Works only with the first constructor's fields; with the link constructor both are null
        /// and nothing is written. Draw objects go to ModelAnalysisData and the monitor to
        /// MonitorAnalysisData on the same element. One catch covers both writes, so a failure in
        /// the first also skips the second, silently.
        /// </summary>
        public void WriteData(bool isStartTrans)
        {
            try
            {
                if (_curConverterObjects != null && _curConverterObjects.Count > 0)
                {
                    var dataDict = new Dictionary<string, Dictionary<string, string>>();
                    for (int i = 0; i < _curConverterObjects.Count; ++i)
                    {
                        var drawObject = _curConverterObjects[i];
                        drawObject.Version = RevitModel.Current().Version;
                        var dic = drawObject.Serialize();
                        // Keys are list indexes as strings, for example "0", "1", "2" for three
                        // objects, so they never collide.
                        dataDict[i.ToString()] = dic;
                    }
                    if (dataDict.Count > 0)
                    {
                        ElementStoragerManager storageManager = new ElementStoragerManager(_curDoc, _curElement,
                                   StoreDataType.ModelAnalysisData);
                        storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
                    }
                }

                if (_curMoniterObject != null)
                {
                    _curMoniterObject.Version = RevitModel.Current().Version;
                    var data = _curMoniterObject.Serialize();

                    ElementStoragerManager storageManager = new ElementStoragerManager(_curDoc, _curElement, StoreDataType.MonitorAnalysisData);
                    Dictionary<string, Dictionary<string, string>> dataDict = new Dictionary<string, Dictionary<string, string>>();
                    dataDict["0"] = data;
                    storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
                }
            }
            catch (Exception)
            {
            }
        }

        //将变换矩阵保存到链接上
        public void WriteLinkData(bool isStartTrans)
        {
            // The storage holds only two dictionary levels, but link data needs three (linked
            // element, object index, fields), so each draw object's field dictionary is packed
            // into one JSON string.
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            // Without the link instance (an empty monitor list) there is no element to store on.
            if (!(_curElement is RevitLinkInstance))
            {
                return;
            }
            {
                // The link instance's transform is wrapped in a fresh GMonitorObject and written
                // under LinkMonitorData; ReadLinkMonitorObject reads this entry back. All link
                // data is stored on the link instance in the current document, not in the linked
                // document.
                var linkinstance = _curElement as RevitLinkInstance;
                RevitMonitor.Entity.GMonitorObject monitor = new RevitAnalyzer.RevitMonitor.Entity.GMonitorObject();
                monitor.linkMat = linkinstance.GetTransform();

                 Dictionary<string, string> linkDicDat = monitor.Serialize();
                 Dictionary<string, Dictionary<string, string>> dataDict = new Dictionary<string, Dictionary<string, string>>();
                 dataDict["0"] = linkDicDat;
                 ElementStoragerManager storageManager = new ElementStoragerManager(RevitModel.Current().CurDocument, _curElement,
                            StoreDataType.LinkMonitorData);
                 storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
            }

            // Empty inner lists are skipped since they have no first object to give a key. Two
            // lists whose first objects give the same identifier string share a key, and the later
            // one overwrites the earlier.
            if (_linkConverterObjects != null && _linkConverterObjects.Count > 0)
            {
                var dataDict = new Dictionary<string, Dictionary<string, string>>();
                for (int i = 0; i < _linkConverterObjects.Count; ++i)
                {
                    IList<RevitConverter.Entity.GDrawObject> drawObjLst = _linkConverterObjects[i];
                    if (drawObjLst.Count == 0)
                        continue;

                    var dataLst = new Dictionary<string, string>();
                    for (int j = 0; j < drawObjLst.Count; ++j)
                    {
                        var drawObject = drawObjLst[j];
                        // Every draw object is stamped with the current version before
                        // serializing, as in WriteData.
                        drawObject.Version = RevitModel.Current().Version;
                        dataLst[j.ToString()] = jsSerializer.Serialize(drawObject.Serialize());
                    }
                    // ReadLinkDrawObjects parses this key by splitting on '_' and reading the
                    // second part as an element id in the linked document.
                    string identi = drawObjLst.First().GetIdentify().ToString();
                    dataDict[identi] = dataLst;
                }
                if (dataDict.Count > 0)
                {
                    ElementStoragerManager storageManager = new ElementStoragerManager(RevitModel.Current().CurDocument, _curElement,
                               StoreDataType.ModelAnalysisData);
                    storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
                }
            }

            // No Count check is needed: an empty monitor list leaves _curElement null, and the
            // method has already returned.
            if (_linkMoniterObject != null)
            {
                var dataDict = new Dictionary<string, Dictionary<string, string>>();
                for (int i = 0; i < _linkMoniterObject.Count; ++i)
                {
                    var monitorObject = _linkMoniterObject[i];
                    monitorObject.Version = RevitModel.Current().Version;
                    var dic = monitorObject.Serialize();
                    string identi = monitorObject.GetIdentify().ToString();
                    // Keyed like the draw-object lists, so ReadLinkMonitorObjects can parse the
                    // same element id from the key.
                    dataDict[identi] = dic;
                }
                ElementStoragerManager storageManager = new ElementStoragerManager(RevitModel.Current().CurDocument, _curElement, 
                StoreDataType.MonitorAnalysisData);
                storageManager.WriteModelAnalysisData(dataDict, isStartTrans);
            }
        }

        /// <summary>
        /// Rebuilds, per linked element, the draw objects WriteLinkData stored on linkElement,
        /// keyed by UniqueIdentifier with UniqueIdentifierComparer. The result is never null: with
        /// no data it is empty, and on an exception it holds whatever entries were added before the
        /// failure.
        /// </summary>
        public static Dictionary<UniqueIdentifier, IList<RevitConverter.Entity.GDrawObject>> 
            ReadLinkDrawObjects(Element linkElement)
        {
            var jsSerializer = new JavaScriptSerializer();
            var retDict = new Dictionary<UniqueIdentifier, IList<RevitConverter.Entity.GDrawObject>>(
                UniqueIdentifierComparer.Comparer);
            try
            {
                ElementStoragerManager storageManager = new ElementStoragerManager(RevitModel.Current().CurDocument, 
                    linkElement, StoreDataType.ModelAnalysisData);

                Dictionary<string, Dictionary<string, string>> dataDict = storageManager.ReadModelAnalysisData();
                if (dataDict == null)
                    return retDict;
                // The RevitDataCollection entry whose UniqueID equals the link element's integer
                // id supplies the linked document, its transform and DocId. If none matches, the
                // first use of revitData throws and the catch returns the dictionary as filled so
                // far.
                var revitData = RevitModel.Current().RevitDataCollection.FirstOrDefault(x => 
                    x.UniqueID == linkElement.Id.IntegerValue);
                foreach (var analysisData in dataDict)
                {
                    string elementUniqueID = analysisData.Key;
                    string[] elementIDSplitStr = elementUniqueID.Split(new char[] { '_' });
                    int curId = -1;
                    // Keys must split into exactly two parts with an integer second part; for
                    // example "abc_42" gives element id 42 in the linked document, while "abc_x"
                    // is skipped.
                    bool ispare = int.TryParse(elementIDSplitStr[1], out curId);
                    if (elementIDSplitStr.Count() != 2 || !ispare)
                        continue;

                    var curEle = revitData.Document.GetElement(new ElementId(curId));
                    // The cache object gets its element type from revitData.GetGLDType(curEle)
                    // converted by GElementTypeConvertor, taking the first result.
                    GCacheObject cacheObj = new GCacheObject(
                        GElementTypeConvertor.Current().ToElementType(new string[] { revitData.GetGLDType(curEle) }).First());
                    cacheObj.RvtEle = curEle;
                    cacheObj.Transform = revitData.Transform;
                    cacheObj.DocId = revitData.UniqueID;
                    // The identifier is built only after RvtEle, Transform and DocId are set, so
                    // it reflects the linked element and document.
                    UniqueIdentifier uniqueId = new UniqueIdentifier(cacheObj);

                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    object[] pms = new object[] { cacheObj, cacheObj.GetGeometryObjects() };
                    IList<RevitConverter.Entity.GDrawObject> drawObjLst = new List<RevitConverter.Entity.GDrawObject>();
                    foreach (var entityJson in analysisData.Value)
                    {
                        // Each inner value is the JSON string written in WriteLinkData, decoded
                        // back into the field dictionary that Deserialize expects.
                        Dictionary<string, string> lstDrawObjDic =
                            jsSerializer.Deserialize<Dictionary<string, string>>(entityJson.Value);
                        if (lstDrawObjDic.ContainsKey("分析数据结构名"))
                        {
                            string typeEntityName = lstDrawObjDic["分析数据结构名"];
                            object valueObj = createInstance(assembly, typeEntityName, pms);
                            var drawObject = valueObj as RevitConverter.Entity.GDrawObject;
                            if (drawObject != null)
                            {
                                drawObject.Deserialize(lstDrawObjDic);
                                drawObjLst.Add(drawObject);
                            }
                        }
                    }

                    // An element whose entries yield no recognized type still gets an entry,
                    // holding an empty list.
                    retDict[uniqueId] = drawObjLst;
                }
                return retDict;
            }
            catch (Exception)
            {
            }
            return retDict;
        }

        /// <summary>
        /// Same key parsing and cache-object setup as ReadLinkDrawObjects, but each entry is one
        /// monitor's field dictionary with no JSON layer. An entry whose type-name value matches no
        /// class is still stored, with a null value. The result is never null.
        /// </summary>
        public static Dictionary<UniqueIdentifier, RevitMonitor.Entity.GMonitorObject> 
            ReadLinkMonitorObjects(Element linkElement)
        {
            var retDict = new Dictionary<UniqueIdentifier, RevitMonitor.Entity.GMonitorObject>(
                UniqueIdentifierComparer.Comparer);
            try
            {
                ElementStoragerManager storageManager = new ElementStoragerManager(
                    RevitModel.Current().CurDocument, linkElement, StoreDataType.MonitorAnalysisData);
                Dictionary<string, Dictionary<string, string>> dataDict = storageManager.ReadModelAnalysisData();
                if (dataDict == null)
                    return retDict;
                var revitData = RevitModel.Current().RevitDataCollection.FirstOrDefault(x => 
                x.UniqueID == linkElement.Id.IntegerValue);
                foreach (var analysisData in dataDict)
                {
                    string elementUniqueID = analysisData.Key;
                    string[] elementIDSplitStr = elementUniqueID.Split(new char[] { '_' });
                    int curId = -1;
                    bool ispare = int.TryParse(elementIDSplitStr[1], out curId);
                    if (elementIDSplitStr.Count() != 2 || !ispare)
                        continue;

                    var curEle = revitData.Document.GetElement(new ElementId(curId));
                    GCacheObject cacheObj = new GCacheObject(
                        GElementTypeConvertor.Current().ToElementType(new string[] { revitData.GetGLDType(curEle) }).First());
                    cacheObj.RvtEle = curEle;
                    cacheObj.Transform = revitData.Transform;
                    cacheObj.DocId = revitData.UniqueID;
                    UniqueIdentifier uniqueId = new UniqueIdentifier(cacheObj);

                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    object[] pms = new object[]{cacheObj};
                    if (analysisData.Value.ContainsKey("分析数据结构名"))
                    {
                        string typeEntityName = analysisData.Value["分析数据结构名"];
                        object valueObj = assembly.CreateInstance(string.Format("RevitAnalyzer.RevitMonitor.Entity.{0}", typeEntityName), true,
                            System.Reflection.BindingFlags.Default, null, pms, null, null);
                        var drawObject = valueObj as RevitMonitor.Entity.GMonitorObject;
                        if (drawObject != null)
                        {
                            drawObject.Deserialize(analysisData.Value);
                        }
                        // An entry whose class was not found is stored with a null value, so
                        // callers can see a key mapped to null.
                        retDict[uniqueId] = drawObject;                    
                    }
                }
                return retDict;
            }
            catch (Exception)
            {
            }
            return retDict;
        }

        /// <summary>
        /// Reads the transform entry that WriteLinkData stores under LinkMonitorData and returns
        /// the first entry that builds into a monitor. It returns null when there is no data, no
        /// entry builds, or an exception occurs, including a link with no matching
        /// RevitDataCollection entry.
        /// </summary>
        public static RevitMonitor.Entity.GMonitorObject ReadLinkMonitorObject(Element linkElement)
        {
            try
            {
                ElementStoragerManager storageManager = new ElementStoragerManager(
                    RevitModel.Current().CurDocument, linkElement, StoreDataType.LinkMonitorData);
                Dictionary<string, Dictionary<string, string>> dataDict = storageManager.ReadModelAnalysisData();
                if (dataDict == null)
                    return null;
                // The transform and DocId are taken from the entry of RevitDataCollection
                // matching linkElement.
                var revitData = RevitModel.Current().RevitDataCollection.FirstOrDefault(x =>
                    x.UniqueID == linkElement.Id.IntegerValue);
                // The cache object wraps the link instance itself with GElementType.None rather
                // than a converted element type.
                GCacheObject cacheObj = new GCacheObject(GElementType.None);
                cacheObj.RvtEle = linkElement;
                cacheObj.Transform = revitData.Transform;
                cacheObj.DocId = revitData.UniqueID;

                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                object[] pms = new object[] { cacheObj };
                foreach (var analysisData in dataDict)
                {
                    if (analysisData.Value.ContainsKey("分析数据结构名"))
                    {
                        string typeEntityName = analysisData.Value["分析数据结构名"];
                        object valueObj = assembly.CreateInstance(string.Format("RevitAnalyzer.RevitMonitor.Entity.{0}", typeEntityName), true,
                            System.Reflection.BindingFlags.Default, null, pms, null, null);
                        var drawObject = valueObj as RevitMonitor.Entity.GMonitorObject;
                        if (drawObject != null)
                        {
                            drawObject.Deserialize(analysisData.Value);
                            // Returns on the first monitor built; any further entries are not
                            // read.
                            return drawObject;
                        }      
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
