/*
 * Runs a full model analysis. Every selected Revit element is wrapped as a cache object, stored
 * results are read back, and whatever is still missing is converted into draw objects in the
 * GDatabase singleton. Analysis drives the order: PreHandle, registration in the monitor database,
 * read, then convert, with a failure handler attached to the application for the whole run. For
 * the current document, preprocessing edits elements inside a transaction, captures the changed
 * geometry and then rolls the edits back, so the model stays unchanged while the cache keeps the
 * preprocessed shapes. Linked models skip preprocessing, and their stored results are read from
 * the link instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Revit2GFCModel;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.PreProcess;
using RevitAnalyzer.RevitConverter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitMonitor;
using RevitAnalyzer.RevitMonitor.Entity;
using RevitAnalyzer.RevitMonitor.Monitor;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RevitAnalyzer
{
    public class ModelAnalysisEngine
    {
        /// <summary>
        /// Optional; when it is null, convert reports no progress and never checks for
        /// cancellation.
        /// </summary>
        private ProgessBarDelegate _progressBarDelegate;

        public ModelAnalysisEngine()
        {

        }
        /// <summary>
        /// create a analysis engine
        /// </summary>
        /// <param name="progressBarDelegate">the delegates used to report progress and cancel</param>
        public ModelAnalysisEngine(ProgessBarDelegate progressBarDelegate)
        {
            _progressBarDelegate = progressBarDelegate;
        }


        /// <summary>
        /// prehandle elements before converting geometry
        /// </summary>
        private IList<GCacheObject> PreHandle()
        {
            List<GCacheObject> cacheObjCollector = new List<GCacheObject>();
            // An exception from any element ends collection, and the objects gathered up to that
            // point are returned.
            try
            {    
                foreach (RevitData data in RevitModel.Current().RevitDataCollection)
                {
                    if (data.UniqueID < 0) ///当前文档是在GCacheObject中统一收集的
                    {
                        cacheObjCollector.AddRange(PreHandleByRevitData(data));
                    }
                    else ///链接模型的数据，这里单独分开处理
                    {
                        // Linked-model elements are wrapped directly, without the monitor database
                        // lookup or the preprocessing used for the current document.
                        GElementTypeConvertor typeConvertor = GElementTypeConvertor.Current();
                        foreach (Element e in data.SelectElement)
                        {
                            if (e is WallSweep) /// 如果是固定的饰条，则不参与分析
                            {
                                WallSweep ws = e as WallSweep;
                                WallSweepInfo wsInfo = ws.GetWallSweepInfo();
                                // Fixed wall sweeps are skipped; other wall sweeps go on like any
                                // other element.
                                if (wsInfo.IsFixed)
                                {
                                    continue;
                                }
                            }
                            // GetGLDType classifies the element and ToElementType turns that into
                            // a list; only the first entry is used.
                            GElementType eType = typeConvertor.ToElementType(data.GetGLDType(e)).First();
                            // Elements whose first mapped type is None are not analysed.
                            if (eType != GElementType.None)
                            {
                                GCacheObject tmp = new GCacheObject(typeConvertor.ToElementType(data.GetGLDType(e)).First());
                                tmp.RvtEle = e;
                                tmp.Transform = data.Transform;
                                /// 链接模型的Id映射到链接模型所在的Id
                                tmp.DocId = data.UniqueID;
                                cacheObjCollector.Add(tmp);
                            }
                        }
                    }
                }
            }
            catch 
            {
            } 
            /// 收集的数据返回值
            return cacheObjCollector;

        }

        /// 该方法尝试查找与筛选出元素存在嵌入关系的元素
        /// Revit的墙嵌入族和为OST_WallSweep类型，可以通过Wall.FindInserts方法和WallSweep.GetHostedIds方法找到和墙有嵌入关系的族
        private IList<Element> queryRelations(IList<Element> elements)
        {
            // Equality goes through ElementComparer, the same comparer used for the host checks
            // below.
            HashSet<Element> eleSet = new HashSet<Element>(Revit2GFCModel.ElementComparer.Comparer);
            // An empty input returns an empty list, since there is no element to take the document
            // from.
            if (elements.Count < 1)
            {
                return eleSet.ToList();
            }
            // All elements are expected to share this document; inserts and hosts are looked up
            // only in it.
            Document doc = elements.FirstOrDefault().Document;
            /// 这里查找HostObject关联的嵌入族，如果嵌入族是通过Sketch绘制的，那么嵌入族的
            /// snoop属性中没有host信息。
            foreach (Element ele in elements)
            {
                if (ele is Autodesk.Revit.DB.HostObject)
                {
                    var hostObj = ele as HostObject;
                    // The four flags ask for rectangular openings, shadows, embedded walls and
                    // shared embedded inserts.
                    var insertIds = hostObj.FindInserts(true, true, true, true);
                    foreach (var id in insertIds)  
                    {
                        eleSet.Add(doc.GetElement(id));
                    }
                }
            }
            /// collect WallSweep and host link
            using (FilteredElementCollector allEles = new FilteredElementCollector(doc))
            {
                /// Filter
                IList<ElementFilter> filters = new List<ElementFilter>();
                filters.Add(new ElementClassFilter(typeof(FamilyInstance)));   //视为族或者族类型，从技术意义来说，族是图元实体类的一个派生类，族类型也是
                filters.Add(new ElementClassFilter(typeof(Opening))); //用此类来区分筛选墙洞
                filters.Add(new ElementClassFilter(typeof(WallSweep)));
                LogicalOrFilter orFilter = new LogicalOrFilter(filters); //或过滤器
                // Scans every non-type family instance, opening and wall sweep in the document and
                // keeps those hosted by one of the input elements.
                var tmp = allEles
                    .WherePasses(orFilter)
                    .WhereElementIsNotElementType()
                    .ToElements();
                /// Query the outside doc and merge to database
                foreach (var ele in tmp)     //对比两个匹配墙嵌入的元素并加入集合
                {
                    bool isContained = false;
                    if (ele is WallSweep)
                    {
                        WallSweep ws = ele as WallSweep;
                        // A wall sweep can have several hosts; it is kept if any one of them is in
                        // the input.
                        var ids = ws.GetHostIds();
                        foreach (var id in ids)
                        {
                            Element e = doc.GetElement(id);
                            // Contains uses ElementComparer, so wrappers fetched again by id still match.
                            if (elements.Contains(e, Revit2GFCModel.ElementComparer.Comparer))
                            {
                                isContained = true;
                                break;
                            }
                        }
                    }
                    else if (ele is Opening)
                    {
                        Opening opening = ele as Opening;
                        if (opening.Host != null && elements.Contains(opening.Host, Revit2GFCModel.ElementComparer.Comparer))
                        {
                            isContained = true;
                        }

                    }
                    else if (ele is FamilyInstance)
                    {
                        FamilyInstance instance = ele as FamilyInstance;
                        if (instance.Host != null && elements.Contains(instance.Host, Revit2GFCModel.ElementComparer.Comparer))
                        {
                            isContained = true;
                        }
                    }
                    if (isContained)
                    {
                        eleSet.Add(ele);
                    }
                }
                return eleSet.ToList();
            }
        }


        /// <summary>
        /// 收集数据
        /// </summary>
        private IList<GCacheObject> PreHandleByRevitData(RevitData data)
        {
            IList<GCacheObject> resultCollection = new List<GCacheObject>();
            // An empty selection returns an empty list without opening a transaction.
            if (data.SelectElement.Count < 1)
            {
                return resultCollection;
            }
            HashSet<Element> eleCollector = new HashSet<Element>(Revit2GFCModel.ElementComparer.Comparer);
            GMonitorDatabase monitorDB = GMonitorDatabase.Instance();
            GElementTypeConvertor typeConvertor = GElementTypeConvertor.Current();
            /// 先在数据库中查询
            foreach (Element e in data.SelectElement)
            {
                // Reuses a cache object already registered for this element id under document -1,
                // but only when its element type still matches; otherwise the element is prepared
                // anew.
                GCacheObject tmp = monitorDB.Query(e.Id.IntegerValue, -1);
                GElementType eType = typeConvertor.ToElementType(data.GetGLDType(e)).First();
                if (tmp != null && eType == tmp.ElementType)
                {
                    resultCollection.Add(tmp);
                }
                else
                {
                    eleCollector.Add(e);
                }
            }
            /// 对当前模型的元素预处理
            /// 收集前处理数据
            Dictionary<int, GCacheObject> resultCache = new Dictionary<int, GCacheObject>();
            foreach (Element e in eleCollector)
            {
                GElementType eType = typeConvertor.ToElementType(data.GetGLDType(e)).First();
                if (eType != GElementType.None)
                {
                    GCacheObject tmp = new GCacheObject(eType);
                    tmp.RvtEle = e;
                    tmp.Transform = data.Transform;
                    /// 当前模型为-1
                    tmp.DocId = data.UniqueID;
                    resultCollection.Add(tmp);
                    // resultCache holds only the newly created objects, keyed by element id, so
                    // their geometry and element can be refreshed after preprocessing.
                    resultCache[e.Id.IntegerValue] = tmp;
                }
            }
            /// 前处理操作
            if (eleCollector.Count != data.SelectElement.Count)
            {
                eleCollector.UnionWith(queryRelations(eleCollector.ToList()));
            }

            using (Transaction tran = new Transaction(data.Document))
            {
                /// 当PreHandle过程失败时，会弹出警告窗口，这时终止窗口弹出
                FailureHandlingOptions failOp = tran.GetFailureHandlingOptions();
                // Failures raised by the temporary edits are discarded once the transaction is
                // rolled back.
                failOp.SetClearAfterRollback(true);
                failOp.SetDelayedMiniWarnings(true);
                tran.SetFailureHandlingOptions(failOp);
                try
                {
                    tran.Start("前处理");
                    /// -------------------收集前处理数据-------------------
                    List<Element> eleNeedUpdateCollector = new List<Element>();
                    
                    /// ---------------------前处理开始---------------------
                    GPreProcessExecutor _preprocessExecutor = new GPreProcessExecutor();
                    // The executor edits the document and returns the elements whose cached
                    // geometry has to be refreshed.
                    eleNeedUpdateCollector.AddRange(_preprocessExecutor.Execute(data, eleCollector));
                    /// Regenerate the document to update the geometry modified by preProcess
                    data.Document.Regenerate();
                    /// ------------------更新缓存中的几何信息-------------------
                    foreach (Element ele in eleNeedUpdateCollector)
                    {
                        int uniqueID = ele.Id.IntegerValue;
                        // The element is fetched again by id from the regenerated document, and
                        // its geometry is taken with the model transform.
                        Element updateEle = data.Document.GetElement(new ElementId(uniqueID));
                        GeometryElement updateGeoEle = GeometryUtil.GetGeometryElement(updateEle, data.Transform);
                        /// 更新缓存
                        if (null != updateGeoEle && resultCache.ContainsKey(updateEle.Id.IntegerValue))
                        {
                            resultCache[uniqueID].Geometry = updateGeoEle;
                        }

                    }
                    // Rolling back undoes the preprocessing edits in the model, while the geometry
                    // captured above stays in the cache objects.
                    tran.RollBack();
                }
                catch
                {
                    // On an exception the edits are rolled back if the transaction is still open,
                    // and the error is swallowed; elements not yet updated keep their original
                    // geometry.
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
                }
                /// 更新可能失效的Element
                foreach (KeyValuePair<int, GCacheObject> kvPair in resultCache)
                {
                    // After the rollback an element wrapper may no longer be valid, so it is
                    // fetched again by id.
                    if (!kvPair.Value.RvtEle.IsValidObject)
                    {
                        kvPair.Value.RvtEle = data.Document.GetElement(new ElementId(kvPair.Key));
                    }
                }

                // Objects whose element still can't be resolved are dropped, including ones reused
                // from the monitor database.
                return resultCollection.Where(e => e.RvtEle.IsValidObject).ToList();
            }


        }
        /// <summary>
        /// Analysis attaches this handler for the whole run. It deletes warnings, tries to resolve
        /// each error and lets the transaction proceed with commit; with no failure messages it
        /// simply continues.
        /// </summary>
        public void Application_FailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor fa = e.GetFailuresAccessor();
            IList<FailureMessageAccessor> failures = fa.GetFailureMessages();
            if (failures.Count < 1)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }
            foreach (FailureMessageAccessor failure in failures)
            {
                switch (failure.GetSeverity())
                {
                    /// 如果找到警告级别的异常，删除警告
                    case FailureSeverity.Warning:
                        // DeleteAllWarnings clears every warning in one call, not only the current
                        // one.
                        fa.DeleteAllWarnings();
                        break;
                    /// 尝试解决错误
                    case FailureSeverity.Error:
                        fa.ResolveFailure(failure);
                        break;
                    default:
                        break;
                }
            }
            e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
        }
        /// <summary>
        /// read data of _originalCollection into GDatabase
        /// </summary>
        private void read()
        {
            // 储存链接文档的专用字典
            Document doc = RevitModel.Current().CurDocument;
            GDatabase database = GDatabase.Instance();
            // Each linked document's stored data is read only once, the first time one of its
            // objects is met.
            HashSet<int> haveReadDocIds = new HashSet<int>();
            // These hold everything read from the linked documents, keyed with
            // UniqueIdentifierComparer so that later objects can find their entries.
            Dictionary<UniqueIdentifier, IList<GDrawObject>> linkedDrawObjects = new Dictionary<UniqueIdentifier, IList<GDrawObject>>(UniqueIdentifierComparer.Comparer);
            Dictionary<UniqueIdentifier, GMonitorObject> linkedMonitorObjects = new Dictionary<UniqueIdentifier, GMonitorObject>(UniqueIdentifierComparer.Comparer);

            foreach (GCacheObject cacheObj in database.OriginObjects)
            {
                GCacheObject curObj = cacheObj; /// 为了适应online的开发，通过获得引用的方式遍历，虽然online源码中不建议直接通过引用参数遍历
                UniqueIdentifier identify = curObj.GetIdentify();
                if (curObj.DocId < 0) /// 在本文档的缓存对象直接读取存储的几何和设备信息，因为几何信息在转换后可能发生更改，所以这时再存一次更新后的几何
                {
                    /// read draw data
                    IList<GDrawObject> readObjects = SharedDataOperator.ReadConverterObject(curObj);
                    GMonitorObject monitorObject = SharedDataOperator.ReadMonitorObject(curObj);
                    // Nothing from the element is added unless a stored monitor object exists.
                    if (monitorObject != null)
                    {
                        if (readObjects != null && readObjects.Count > 0 && curObj.Tag == null)   ///避免WallSweep和FastList中“地板构件”的重复导入
                        {
                            database.AddDrawObject(readObjects);
                        }
                        database.AddMonitorObject(monitorObject);
                    }
                }
                else////// 不是在本文档，将链接文档的cacheObj先存到字典
                {
                    if (!haveReadDocIds.Contains(curObj.DocId))
                    {
                        haveReadDocIds.Add(curObj.DocId);
                        // For linked objects DocId is the element id of the RevitLinkInstance in
                        // the current document; if that element isn't a link instance, nothing is
                        // read for the document.
                        RevitLinkInstance AimLinkInstance = doc.GetElement(new ElementId(curObj.DocId)) as RevitLinkInstance;
                        if (AimLinkInstance != null)
                        {
                            foreach (var drawPair in SharedDataOperator.ReadLinkDrawObjects(AimLinkInstance))
                                linkedDrawObjects[drawPair.Key] = drawPair.Value;
                            foreach (var monitorPair in SharedDataOperator.ReadLinkMonitorObjects(AimLinkInstance))
                                linkedMonitorObjects[monitorPair.Key] = monitorPair.Value;
                        }
                    }
                    /// 将链接文档中读取的数据加入数据库
                    if (linkedDrawObjects.ContainsKey(identify))
                    {
                        database.AddDrawObject(linkedDrawObjects[identify]);
                    }
                    if (linkedMonitorObjects.ContainsKey(identify))
                    {
                        database.AddMonitorObject(linkedMonitorObjects[identify]);
                    }
                }
            }
        }
        private void convert()
        {
            GDatabase database = GDatabase.Instance();

            /// 重置监测信息
            GMonitorExecutor monitor = new GMonitorExecutor();
            monitor.Process(database);

            if (_progressBarDelegate != null)
            {
                _progressBarDelegate.SetMaxDelegate(database.OriginObjects.Count);
            }
            // Sorting comes after the maximum is set; the count is unchanged, so progress still
            // ends at OriginObjects.Count.
            database.SortCacheObjByElementType();
            for (int i = 0; i < database.OriginObjects.Count; i++)
            {
                // When cancellation is requested the cancel callback is called; the loop does not
                // break on its own, so stopping depends on that callback.
                if (_progressBarDelegate != null&&_progressBarDelegate.IsNeedCancel)
                {
                    _progressBarDelegate.NeedCancelDelegate();
                }
                GCacheObject obj = database.OriginObjects[i];
                UniqueIdentifier key = new UniqueIdentifier(obj);
                ///添加前判断DrawObjectTable是否已有缓存，因为反应器对图形是有句柄的，不能在对图形缓存重新赋值
                if (!database.DrawObjectTable.ContainsKey(key))
                {
                    // Only objects that got no draw data from read are converted, so stored
                    // results are kept as they are.
                    database.AddDrawObject(GConvertExecutor.Instance().Execute(obj));
                }
                if (_progressBarDelegate != null)
                {
                    // Reports the number of objects processed so far, from 1 up to the total.
                    _progressBarDelegate.NeedProgressDelegate(i + 1);
                }
            }
        }

        /// <summary>
        /// Order matters: cache objects must exist before they are registered in the monitor
        /// database, read fills draw data from storage, and convert only fills what read left out.
        /// </summary>
        public void Analysis()
        {
            // Added for the whole run and removed at the end, even if an exception is thrown.
            RevitModel.Current().CurDocument.Application.FailuresProcessing += Application_FailuresProcessing;
            try
            {
            /// clear database to refresh database
            /// !一般来说，分析一定会重新读取模型并转换，为了避免重复转换，这时把数据库清空
            GDatabase database = GDatabase.Instance();
            database.Clear();
            /// add PreHandle
            database.OriginObjects.AddRange(PreHandle());
            ///将缓存对象存储到监测数据库
            GMonitorDatabase.Instance().Add(database.OriginObjects);
            /// read
            read();
            /// convert
            convert();
            }
            finally
            {
            RevitModel.Current().CurDocument.Application.FailuresProcessing -= Application_FailuresProcessing;
            }
        }
    }
}
