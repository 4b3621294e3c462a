/*
 * Writes the analysis results held in GDatabase back into Revit, in one transaction on the current
 * document. It is called back from the main thread. Results are grouped by document first. Entries
 * whose key has a negative DocId belong to the current document and are written pair by pair. Each
 * linked document's draw and monitor objects are merged into one write through SharedDataOperator.
 * Any exception rolls the transaction back and is swallowed; otherwise the transaction is
 * committed.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitMonitor.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.DataStorage
{
    /// <summary>
    /// 该类提供GDatabase数据扩展存储方法
    /// </summary>
    public class GDatabaseStorage
    {

        /// <summary>
        /// 存储数据方法（供主线程回调，统一存储数据）
        /// </summary>
        public static void UnifyWriteExtensiveData()
        {
            GDatabase database = GDatabase.Instance();
            Document curDoc = RevitModel.Current().CurDocument;
            /// 将GDatabase转换为按文档拆解的字典
            Dictionary<int, IList<IList<GDrawObject>>> drawObjByDocDic = new Dictionary<int, IList<IList<GDrawObject>>>(); ///字典Key为文档Id，value为这个文档所有模型收集的DrawObject。每个IList<GDrawObject>表示收集模型的DrawObject集合
            Dictionary<int, List<GMonitorObject>> monitorByDocDic = new Dictionary<int, List<GMonitorObject>>(); ///字典Key为文档Id，value为这个文档所有模型的监测数据
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                // Negative ids mark the current document, so only linked models get a group of
                // their own here.
                if (data.UniqueID >= 0)
                {
                    drawObjByDocDic[data.UniqueID] = database.DrawObjectTable.Where(pair => pair.Key.DocId == data.UniqueID).ToList().Select(pair => pair.Value).ToList();
                    monitorByDocDic[data.UniqueID] = database.MonitorObjectTable.Where(pair => pair.Key.DocId == data.UniqueID).ToList().Select(pair => pair.Value).ToList();
                }
            }

            /// 开启事务存储数据
            Transaction saveTran = new Transaction(curDoc, "UnifyWriteExtensiveData");
            try
            {
                saveTran.Start();
                /// 对于当前文档的单位数据，判断是不是需要存储，以及在哪里存储
                foreach (KeyValuePair<UniqueIdentifier, IList<GDrawObject>> pair in database.DrawObjectTable)
                {
                    // A current-document draw entry is written only when a monitor object exists
                    // under the same key; entries without one are skipped.
                    if (pair.Key.DocId < 0 && database.MonitorObjectTable.ContainsKey(pair.Key))
                    {
                        GMonitorObject monitorObj = database.MonitorObjectTable[pair.Key];
                        SharedDataOperator operatorHelper = new SharedDataOperator(monitorObj, pair.Value); ///将收集数据转换为要存储的数据
                        operatorHelper.WriteData(false); ///存储数据
                    }
                }
                /// 对于链接模型的数据，将链接模型的DrawObject和MonitorObject分别合并成一个集合，存储在相应的链接模型中
                foreach (KeyValuePair<int, IList<IList<GDrawObject>>> kvPair in drawObjByDocDic)
                {
                    // Both dictionaries get the same keys in the loop above, so every linked
                    // document with collected data is written.
                    if (monitorByDocDic.ContainsKey(kvPair.Key))
                    {
                        SharedDataOperator operatorHuper = new SharedDataOperator(monitorByDocDic[kvPair.Key], kvPair.Value);
                        operatorHuper.WriteLinkData(false);
                    }
                }
            }
            catch (Exception)
            {
                if(saveTran.HasStarted())
                    saveTran.RollBack();
            }
            finally
            {
                // After a rollback the status is no longer Started, so this commits only when no
                // exception occurred.
                if (saveTran.GetStatus() == TransactionStatus.Started)
                    saveTran.Commit();
            }
        }
    }
}
