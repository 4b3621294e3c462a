/*
 * Collects the results of an export run and turns them into a report. AddResult and AddGLDType
 * fill two static stores, the shared export model from ResourceManager and the per-type element
 * counts, and Reset empties both together. SetTreeData and Statistics read both stores to build
 * the tree rows and the summary text, and ShowReport hands them to the report window.
 * WriteExportReport saves the current run into document storage beside up to two older ones, and
 * ReportRibbonChange and ExportReportCommond read that storage back to set up the menu and reload
 * a chosen run. On a first showing, tracking events carry the failure and count data.
 */
namespace Revit2GFCControls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using global::ModelCheck;
    using Revit2GFCCore;
    using Revit2GFCLogin;
    using Revit2GFCModel;
    using Revit2GFCOperation;
    using System.Web.Script.Serialization;
    using Revit2GFCControls.ModelCheckReport.Views;
    using Revit2GFCControls.NavigationPage;

   /// <summary>
   /// 导出报告窗体数据类
   /// </summary>
    public class ExportReportUtil
    {
        /// <summary>
        /// Holds the last report window shown so CloseReport can close it; each ShowReport call
        /// replaces it. Typed dynamic so that this class, which also keeps the export statistics,
        /// loads where WPF does not (Mono).
        /// </summary>
        static dynamic exportView = null;
        /// <summary>
        /// Elapsed export time as text, set outside this class; it ends the summary from Statistics
        /// and is sent as the export time by SendExtraInfo.
        /// </summary>
        public static string m_UseTime = "";
        /// <summary>
        /// Element counts keyed by type name, where a name may carry a bracketed suffix such as
        /// "(异形)"; GetAnalysisData sums entries that share a base name, and WriteExportReport
        /// stores this dictionary with each saved run.
        /// </summary>
        public static Dictionary<string, int> GLDElementStatistics = new Dictionary<string, int>();
        /// <summary>
        /// Emptied together with the other stores by Reset.
        /// </summary>
        public static List<GfcExportException> Exceptions = new List<GfcExportException>();

        /// <summary>
        /// 重置结果存储器
        /// </summary>
        public static void Reset()
        {
            // Clears the shared export model as well, so the stores never mix results from two
            // runs; ExportReportCommond relies on this before reloading a saved run.
            ResourceManager.ExportModel().Resert(true);
            GLDElementStatistics.Clear();
            Exceptions.Clear();
        }

        /// <summary>
        /// 结果存储器中是否没有数据
        /// </summary>
        public static bool Empty()
        {
            // Looks only at failed results and ignores the element counts, so a run in which every
            // element exported counts as empty.
            return ResourceManager.ExportModel().Total.Count < 1;
        }

        /// <summary>
        /// 往结果存储器中添加数据
        /// </summary>
        /// <param name="result"></param>
        public static void AddResult(CheckResult result)
        {
            ResourceManager.ExportModel().AddResult(result);
        }

        /// <summary>
        /// 添加Revit各类构件的统计数量
        /// </summary>
        /// <param name="gldType"></param>
        /// <param name="count"></param>
        public static void AddGLDType(string gldType, int count)
        {
            // Null or empty names and counts below one are ignored, so no zero-count row reaches
            // the report.
            if (string.IsNullOrEmpty(gldType))
            {
                return;
            }

            if (count < 1)
            {
                return;
            }
            
            // Assignment, not addition: calling for "墙" with 3 and then with 5 leaves 5.
            GLDElementStatistics[gldType] = count;
        }

        /// <summary>
        /// 根据名字找子元素
        /// </summary>
        /// <param name="exportTree"></param>
        /// <param name="name"></param>
        static TreeListViewItem GetItemByName(TreeListView exportTree, string name)
        {
            // Matches only top-level rows, using a culture-sensitive comparison of their text;
            // null means no match, which tells SetTreeClientData to create the category row.
            TreeListViewItem parent = null;
            foreach (TreeListViewItem item in exportTree.Items)
            {
                if (item.Text.CompareTo(name) == 0)
                {
                    return item;
                }
            }
            return parent;
        }

        /// <summary>
        /// 将导出报告数据绑定到树视图中
        /// </summary>
        /// <param name="exportTree"></param>
        /// <param name="data"></param>
        static void SetTreeClientData(TreeListView exportTree, List<ExportCountInfo> data,
            int elementCount, int failedElementCount)
        {
            // Overall rate, rounded to two places: 3 failed of 8 gives "37.5%", and zero elements
            // gives "0%" instead of dividing by zero.
            string totalFaildRate = "0%";
            if (elementCount != 0)
            {
                totalFaildRate = Math.Round((double)failedElementCount * 100/ elementCount, 2).ToString() + "%";
            }
            // The total row comes first, followed by one row per category; its success cell is
            // elementCount minus failures without clamping, unlike the per-type rows.
            TreeListViewItem itemTotal = new TreeListViewItem();
            itemTotal.Text = "构件总数";
            itemTotal.ImageIndex = 1;
            itemTotal.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            itemTotal.SubItems.Add(elementCount.ToString());
            itemTotal.SubItems.Add((elementCount - failedElementCount).ToString());
            itemTotal.SubItems.Add(failedElementCount.ToString());
            itemTotal.SubItems.Add(totalFaildRate);
            exportTree.Items.Add(itemTotal);

            //绑定Revit单专业图元统计数据
            foreach (var item in data)
            {
                string category = item.Category;
                // A category row is created the first time a type of that category appears, with
                // four blank cells so the columns line up.
                TreeListViewItem parent = GetItemByName(exportTree, category);
                if (parent == null)
                {
                    TreeListViewItem itemCate = new TreeListViewItem();
                    itemCate.Text = category;
                    itemCate.ImageIndex = 0;
                    itemCate.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
                    itemCate.SubItems.Add("");
                    itemCate.SubItems.Add("");
                    itemCate.SubItems.Add("");
                    itemCate.SubItems.Add("");
                    exportTree.Items.Add(itemCate);
                    parent = itemCate;
                }

                string fail = string.Empty;
                // A type with no counted elements shows "100%"; otherwise, for example, 2 failed
                // of 40 gives "5%".
                if (item.Count <= 0)
                {
                    fail = "100%";
                }
                else
                {
                    fail = Math.Round(item.FailedCount * 100.0 / item.Count, 2).ToString() + "%";
                }

                TreeListViewItem treeItem = new TreeListViewItem();
                treeItem.Text = item.Name;
                treeItem.ImageIndex = 1;
                treeItem.SubItems.Add(item.Count.ToString());

                // The success cell is set to "0" when failures reach or exceed the count, so it
                // never goes negative.
                if (item.Count > 0 && item.Count > item.FailedCount)
                {
                    treeItem.SubItems.Add((item.Count - item.FailedCount).ToString());
                }
                else
                {
                    treeItem.SubItems.Add("0");
                }
                treeItem.SubItems.Add(item.FailedCount.ToString());
                treeItem.SubItems.Add(fail);
                parent.Items.Add(treeItem);
            }
        }

        /// <summary>
        /// 将导出报告数据绑定到树视图中
        /// </summary>
        /// <param name="exportTree"></param>
        public static void SetTreeData(TreeListView exportTree)
        {
            // Columns are added only when the tree has none, so repeated calls on the same tree do
            // not duplicate them.
            if (exportTree.Columns.Count == 0)
            {
                //添加系统列（与GLD大项一致）
                exportTree.Columns.Add("构件类别", 145);
                exportTree.Columns.Add("总图元数量", 145);
                exportTree.Columns.Add("导出成功", 145);
                exportTree.Columns.Add("导出失败", 145);
                exportTree.Columns.Add("导出失败率", 145);
            }

            //得到分析数据
            int elementCount = 0;
            int abnormalityCount = 0;
            // Totals come from the type counts, while the failure total is the number of results
            // in the shared model, so the two figures are gathered independently.
            List<ExportCountInfo> data = GetAnalysisData(ref elementCount, ref abnormalityCount);
            int failedElementCount = ResourceManager.ExportModel().Total.Count;

            //获取每个单专业下各种类型构件产生的错误分类
            List<CheckClassify> table1 = ResourceManager.ExportModel().FilterResultByNORMERIXType(ResourceManager.ExportModel().FilterNORMERIXType().ToArray());
            if (table1 != null)
            {
                foreach (CheckClassify item in table1)
                {
                    string gldTypeName = item.Name;
                    string name = item.Name;
                    int index = name.LastIndexOf("(");
                    if (index < 0)
                    {
                        index = name.LastIndexOf("（");
                    }
                    if (index >= 0)
                    {
                        gldTypeName = name.Remove(index);
                    }

                    ExportCountInfo info = data.Find(s => s.Name.CompareTo(gldTypeName) == 0);
                    if (info != null)
                    {
                        info.FailedCount += item.Results.Count;
                    }
                }
            }

            SetTreeClientData(exportTree, data, elementCount, failedElementCount);
        }

        /// <summary>
        /// 统计数量
        /// </summary>
        static string Statistics(bool bGLDType=true)
        {
            string result = string.Empty;

            #region 获取专业
            string professionTypeName = string.Empty;
            // An unrecognised product type yields no summary at all, and so does a run with no
            // counted elements.
            switch (RevitModel.Current().ProductType)
            {
                case "GQI":
                    professionTypeName = "安装";
                    break;
                case "DORLETOR":
                    professionTypeName = "土建";
                    break;
                case "GGJ":
                    professionTypeName = "钢筋";
                    break;
                case "GMP":
                    professionTypeName = "量筋合一";
                    break;
            }
            if (string.IsNullOrEmpty(professionTypeName))
            {
                return string.Empty;
            }
            #endregion

            #region 获取图元数量
            int elementCount = 0;
            foreach (var item in ExportReportUtil.GLDElementStatistics)
            {
                elementCount += item.Value;
            }
            // Returning here keeps the rate calculations below from dividing by zero.
            if (elementCount < 1)
            {
                return string.Empty;
            }
            #endregion

            result += "本工程" + professionTypeName + "专业共计图元为" + elementCount.ToString() + "个,";
            result += "全部导出失败图元" + ResourceManager.ExportModel().Total.Count.ToString() + "个,";
            // For example, 5 failures among 200 counted elements gives "2.5%".
            result += "导出失败比例为"
                + Math.Round(ResourceManager.ExportModel().Total.Count * 100.0 / elementCount, 2).ToString() + "%.\r\n";

            #region 获取每个单专业下按GLD大项和内容 进行归类的错误分类
            List<CheckClassify> table1;
            // bGLDType picks the grouping, true by type and false by content; ShowReport asks for
            // both texts.
            if (bGLDType)
            {
                table1 = ResourceManager.ExportModel().FilterResultByNORMERIXType(ResourceManager.ExportModel().FilterNORMERIXType().ToArray());
            }
            else
            {
                table1 = ResourceManager.ExportModel().FilterResultByContent(ResourceManager.ExportModel().FilterContent().ToArray());
            }

            // With no classification the text ends after the totals, without the per-group lines,
            // the element list or the time.
            if (table1 == null)
            {
                return result;
            }
            #endregion

            result += "其中:\r\n";
            foreach (CheckClassify item in table1)
            {
                result += "\"" + item.Name + "\"导出失败的图元为" + item.Results.Count.ToString() + "个,";
                // Each group's rate is measured against all counted elements, not against the
                // elements of that group alone.
                result += "导出失败率为:" + Math.Round(item.Results.Count * 100.0 / elementCount, 2).ToString() + "%.\r\n";
            }

            result += "\r\n";
            result += "Revit图元数量统计见下：\r\n";
            foreach (var item in ExportReportUtil.GLDElementStatistics)
            {
                result += "\"" + item.Key + "\":   " + item.Value.ToString() + "个,\r\n";
            }
            result += "导出用时: " + m_UseTime;

            return result;
        }

        public static void ShowReport(int n,bool bFirst = false)
        {
            // The model is built before the window takes it, and both summary texts are produced
            // now, so they reflect the stores at this moment.
            ResourceManager.ExportModel().BuildModel();
            // n is passed on to the window; ExportReportCommond gives the one-based number of the
            // saved run.
            exportView = ExportReportView.GetInstance(ResourceManager.ExportModel(),
                Statistics(false), Statistics(true), n);

            // The full failure and count data is tracked only on a first showing after an export;
            // reopening a saved report sends a single event instead.
            if (bFirst)
            {
                SendExportFailureInfo();
                SendDetailInfo();
                SendExtraInfo();
            }
            else
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21006", "", "");
            }
        }

        /// <summary>
        /// 写入自动导出数据
        /// </summary>
        public static void WriteExportReport()
        {
            JavaScriptSerializer jSerializer = new JavaScriptSerializer();

            // Storage holds two parallel JSON texts: a list of result lists and a sorted map from
            // timestamp to type counts, one entry per saved run.
            string reportData = RevitModel.Current().DocStorager.GetExportReportData();
            string reportNum = RevitModel.Current().DocStorager.GetExportReportNum();
            List<List<CheckResult>> listCheckResult = null;
            SortedDictionary<string, Dictionary<string, int>> dicGLDcount = null;
            // Only the counts text is checked; when it is missing or an empty JSON array or
            // object, both histories start fresh.
            if (!string.IsNullOrEmpty(reportNum)
                && (!reportNum.Equals("[]"))
                && (!reportNum.Equals("{}")))
            {
                listCheckResult = jSerializer.Deserialize<List<List<CheckResult>>>(reportData);
                dicGLDcount = jSerializer.Deserialize<SortedDictionary<string, Dictionary<string, int>>>(reportNum);
                // Keeps at most three runs: with three stored, the oldest result list and the
                // first key are dropped; keys are "yyyy-MM-dd HH:mm:ss" strings, whose sorted
                // order is time order, so the first key is the oldest.
                if (listCheckResult.Count == 3)
                {
                    listCheckResult.RemoveAt(0);
                    dicGLDcount.Remove(dicGLDcount.First().Key);
                }
            }
            else
            {
                listCheckResult = new List<List<CheckResult>>();
                dicGLDcount = new SortedDictionary<string, Dictionary<string, int>>();
            }

            
            // If two saves fall in the same second, Add throws because that timestamp key already
            // exists.
            string strDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The live collections are serialized as they stand, so they must be filled before
            // this call and not reset in between.
            listCheckResult.Add(ResourceManager.ExportModel().Total);
            dicGLDcount.Add(strDate, ExportReportUtil.GLDElementStatistics);

            RevitModel.Current().DocStorager.SetExportReportData(jSerializer.Serialize(listCheckResult));
            RevitModel.Current().DocStorager.SetExportReportNum(jSerializer.Serialize(dicGLDcount));

            // Enables the report menu at once, without waiting for ReportRibbonChange.
            MenuData.ExportReport.Item.Enabled = true;
            MenuData.ExportReport.IsSetted = true;
        }

        public static void ReportRibbonChange(Document doc)
        {
            // Runs per document; the menu is enabled and the numbered entries shown only when
            // stored counts exist.
            string reportNum = RevitModel.Current().DocStorager.GetExportReportNum();
            if (!string.IsNullOrEmpty(reportNum)
                && (!reportNum.Equals("[]"))
                && (!reportNum.Equals("{}")))
            {
                MenuData.ExportReport.Item.Enabled = true;

                //显示了几份导出报告(由1份到3份)
                MenuData.ExportReport1.Item.ItemText = RevitController.GetDocName(doc) + "-1";
                MenuData.ExportReport2.Item.ItemText = RevitController.GetDocName(doc) + "-2";
                MenuData.ExportReport3.Item.ItemText = RevitController.GetDocName(doc) + "-3";
                MenuData.ExportReport.IsSetted = true;

                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                // Each visible entry's tooltip is its timestamp key in sorted order, so entry 1 is
                // the oldest stored run; any count other than 1 to 3 hides all three entries.
                var data = jSerializer.Deserialize<SortedDictionary<string, Dictionary<string, int>>>(reportNum);
                switch (data.Count)
                {
                    case 1:
                        MenuData.ExportReport1.Item.Visible = true;
                        MenuData.ExportReport2.Item.Visible = false;
                        MenuData.ExportReport3.Item.Visible = false;
                        MenuData.ExportReport1.Item.ToolTip = data.ToList()[0].Key;
                        break;
                    case 2:
                        MenuData.ExportReport1.Item.Visible = true;
                        MenuData.ExportReport2.Item.Visible = true;
                        MenuData.ExportReport3.Item.Visible = false;
                        MenuData.ExportReport1.Item.ToolTip = data.ToList()[0].Key;
                        MenuData.ExportReport2.Item.ToolTip = data.ToList()[1].Key;
                        break;
                    case 3:
                        MenuData.ExportReport1.Item.Visible = true;
                        MenuData.ExportReport2.Item.Visible = true;
                        MenuData.ExportReport3.Item.Visible = true;
                        MenuData.ExportReport1.Item.ToolTip = data.ToList()[0].Key;
                        MenuData.ExportReport2.Item.ToolTip = data.ToList()[1].Key;
                        MenuData.ExportReport3.Item.ToolTip = data.ToList()[2].Key;
                        break;
                    default:
                        MenuData.ExportReport1.Item.Visible = false;
                        MenuData.ExportReport2.Item.Visible = false;
                        MenuData.ExportReport3.Item.Visible = false;
                        break;
                }
            }
            else
            {
                // Only the parent menu is disabled; the numbered entries keep whatever visibility
                // they had.
                MenuData.ExportReport.Item.Enabled = false;
            }
        }


        /// <summary>
        /// 重新打开之前导出的数据
        /// </summary>
        public static Result ExportReportCommond(Document doc,UIControlledApplication uiApp, int n)
        {
            // 检查登录
            if (!LoginUtil.IsLoginForCommand(uiApp))
            {
                // A missing login ends the command as succeeded, so Revit reports no error.
                return Result.Succeeded;
            }

            try
            {
                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                string reportData = RevitModel.Current().DocStorager.GetExportReportData();
                string reportNum = RevitModel.Current().DocStorager.GetExportReportNum();
                // If either stored text is empty the stores are left untouched and the report
                // shows whatever they already hold.
                if (!string.IsNullOrEmpty(reportData)
                    && !string.IsNullOrEmpty(reportNum))
                {
                    var resultData = jSerializer.Deserialize<List<List<CheckResult>>>(reportData);
                    var reportNumData = jSerializer.Deserialize<SortedDictionary<string, Dictionary<string, int>>>(reportNum);

                    // The stores are emptied before loading so results from the live run do not
                    // mix with the saved one.
                    ExportReportUtil.Reset();
                    // n is zero-based and indexes both histories, which are kept oldest first; an
                    // index out of range throws and the command returns Failed.
                    foreach (CheckResult result in resultData[n])
                    {
                        ExportReportUtil.AddResult(result);
                    }
                    foreach (KeyValuePair<string, int> reportItem in
                        reportNumData.ToList()[n].Value)
                    {
                        ExportReportUtil.AddGLDType(reportItem.Key, reportItem.Value);
                    }
                }

                // The window gets the one-based number, matching the "-1", "-2", "-3" menu labels.
                ExportReportUtil.ShowReport(n+1);
            }
            catch (Exception)
            {
                // Any failure while reading or showing, including malformed stored JSON, ends the
                // command as Failed without a message.
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// 发出导出失败的图元信息
        /// </summary>
        static void SendExportFailureInfo()
        {
            CheckResultModel exportModel = ResourceManager.ExportModel();
            List<CheckClassify> classifyResult = exportModel.FilterResultByNORMERIXType(ResourceManager.ExportModel().FilterNORMERIXType().ToArray());
            if (classifyResult == null)
            {
                return;
            }

            // One guid links the header event to every per-result event that follows; the header's
            // code depends on whether the mode equals ExportModeAll.
            Guid guid = Guid.NewGuid();
            JavaScriptSerializer jSerializer = new JavaScriptSerializer();
            if (UserTrackingAction.GetInstance().ExportMode.CompareTo(UserTrackingAction.ExportModeAll) == 0)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21003", "", guid.ToString());
            }
            else
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21004", "", guid.ToString());
            }
            // Sends one event per failed result, so a run with many failures sends that many
            // events.
            foreach (var item in classifyResult)
            {
                foreach (var item2 in item.Results)
                {
                    string constructionComponent = item2.GLDType;
                    string failureReason = item2.Content;
                    string reasonDescrip = item2.Descript;

                    Dictionary<string, string> json = new Dictionary<string, string>();
                    json["导出楼层"] = UserTrackingAction.GetInstance().FloorSet;
                    json["是否导出全部构件"] = UserTrackingAction.GetInstance().ExportAllElement;
                    json["导出模式"] = UserTrackingAction.GetInstance().ExportMode;
                    json["是否带连接模型"] = UserTrackingAction.GetInstance().HasLinkRevit;
                    json["构件（可以筛选）"] = constructionComponent;
                    json["原因（可以筛选）"] = failureReason;
                    json["原因描述"] = reasonDescrip;
                    string jsonString = jSerializer.Serialize(json);
                    UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21005", jsonString, guid.ToString());
                }
            }
        }

        /// <summary>
        /// 获取分析数据
        /// </summary>
        /// <param name="elementCount"></param>
        /// <param name="abnormalityCount"></param>
        static List<ExportCountInfo> GetAnalysisData(ref int elementCount, ref int abnormalityCount)
        {
            // Splits each key at its last bracket into a base name and a suffix, so "柱(异形)" gives
            // name "柱" and suffix "异形"; entries sharing a base name merge, so "柱(异形)":3 plus "柱":5
            // give Count 8 with AbnormalityCount 3.
            List<ExportCountInfo> data = new List<ExportCountInfo>();
            foreach (var item in ExportReportUtil.GLDElementStatistics)
            {
                // The ref counters are added to, not set, so callers must pass them in as zero.
                elementCount += item.Value;
                string gldName = item.Key;
                string extra = "";
                int index = item.Key.LastIndexOf("(");
                if (index < 0)
                {
                    index = item.Key.LastIndexOf("（");
                }
                if (index >= 0)
                {
                    gldName = item.Key.Remove(index);
                    extra = item.Key.Substring(index + 1);
                    // Both closing bracket forms are trimmed, so either bracket style yields a
                    // clean suffix.
                    extra = extra.TrimEnd(')');
                    extra = extra.TrimEnd('）');
                }

                ExportCountInfo info = data.Find(s => s.Name.CompareTo(gldName) == 0);
                if (info != null)
                {
                    info.Count += item.Value;
                    if (extra.Contains("异形"))
                    {
                        info.AbnormalityCount += item.Value;
                        abnormalityCount += item.Value;
                    }
                }
                else
                {
                    bool bCate = false;
                    // The category is looked up once, when a base name is first seen; later
                    // entries with that name reuse it.
                    string category = Utility.GetNormerixCategory(gldName, ref bCate);
                    ExportCountInfo info2 = new ExportCountInfo();
                    info2.Category = category;
                    info2.Name = gldName;
                    info2.Count = item.Value;
                    if (extra.Contains("异形"))
                    {
                        info2.AbnormalityCount = item.Value;
                        abnormalityCount += item.Value;
                    }
                    data.Add(info2);
                }
            }

            return data;
        }

        /// <summary>
        /// 发出详细数据
        /// </summary>
        static void SendDetailInfo()
        {
            //得到分析数据
            int elementCount = 0;
            int abnormalityCount = 0;
            // Failure counts are gathered as in SetTreeData, on a fresh list, so the two methods
            // do not affect each other.
            List<ExportCountInfo> data = GetAnalysisData(ref elementCount, ref abnormalityCount);
            int failedElementCount = ResourceManager.ExportModel().Total.Count;

            //获取每个单专业下各种类型构件产生的错误分类
            List<CheckClassify> table1 = ResourceManager.ExportModel().FilterResultByNORMERIXType(ResourceManager.ExportModel().FilterNORMERIXType().ToArray());
            if (table1 != null)
            {
                foreach (CheckClassify item in table1)
                {
                    string gldTypeName = item.Name;
                    string name = item.Name;
                    int index = name.LastIndexOf("(");
                    if (index < 0)
                    {
                        index = name.LastIndexOf("（");
                    }
                    if (index >= 0)
                    {
                        gldTypeName = name.Remove(index);
                    }

                    ExportCountInfo info = data.Find(s => s.Name.CompareTo(gldTypeName) == 0);
                    if (info != null)
                    {
                        info.FailedCount += item.Results.Count;
                    }
                }
            }

            JavaScriptSerializer jSerializer = new JavaScriptSerializer();
            // Each of the two payloads below gets its own guid.
            Guid guid = Guid.NewGuid();
            Guid guid1 = Guid.NewGuid();

            Dictionary<string, object> json1 = new Dictionary<string, object>();
            json1["导出楼层"] = UserTrackingAction.GetInstance().FloorSet;
            json1["是否导出全部构件"] = UserTrackingAction.GetInstance().ExportAllElement;
            json1["导出模式"] = UserTrackingAction.GetInstance().ExportMode;
            json1["是否带链接模型"] = UserTrackingAction.GetInstance().HasLinkRevit;
            // Values are "failed/total" text; per-type entries are nested under their category
            // name, such as a nested {"墙":"2/40"}.
            json1["总体丢失率"] = String.Format("{0:d}/{1:d}", failedElementCount, elementCount);
            //绑定Revit单专业图元统计数据
            foreach (var item in data)
            {
                string category = item.Category;
                if (json1.ContainsKey(category))
                {
                    Dictionary<string, object> dic = json1[category] as Dictionary<string, object>;
                    dic[item.Name] = String.Format("{0:d}/{1:d}", item.FailedCount, item.Count);
                }
                else
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic[item.Name] = String.Format("{0:d}/{1:d}", item.FailedCount, item.Count);
                    json1[category] = dic;
                }
            }
            string jsonString1 = jSerializer.Serialize(json1);
            if (UserTrackingAction.GetInstance().ExportMode.CompareTo(UserTrackingAction.ExportModeAll) == 0)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21003", jsonString1, guid.ToString());
            }
            else
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21004", jsonString1, guid.ToString());
            }



            Dictionary<string, object> json2 = new Dictionary<string, object>();
            json2["导出楼层"] = UserTrackingAction.GetInstance().FloorSet;
            json2["是否导出全部构件"] = UserTrackingAction.GetInstance().ExportAllElement;
            json2["导出模式"] = UserTrackingAction.GetInstance().ExportMode;
            json2["是否带链接模型"] = UserTrackingAction.GetInstance().HasLinkRevit;
            // Same layout as the first payload, but each value is the abnormal count over the
            // total.
            json2["异形体数量/图元总数量"] = String.Format("{0:d}/{1:d}", abnormalityCount, elementCount);
            //绑定Revit单专业图元统计数据
            foreach (var item in data)
            {
                string category = item.Category;
                if (json2.ContainsKey(category))
                {
                    Dictionary<string, object> dic = json2[category] as Dictionary<string, object>;
                    dic[item.Name] = String.Format("{0:d}/{1:d}", item.AbnormalityCount, item.Count);
                }
                else
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic[item.Name] = String.Format("{0:d}/{1:d}", item.AbnormalityCount, item.Count);
                    json2[category] = dic;
                }
            }
            string jsonString2 = jSerializer.Serialize(json2);
            if (UserTrackingAction.GetInstance().ExportMode.CompareTo("导出全部图元") == 0)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21003", jsonString2, guid1.ToString());
            }
            else
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21004", jsonString2, guid1.ToString());
            }
        }

        /// <summary>
        /// 发送额外的时间统计信息
        /// </summary>
        static void SendExtraInfo()
        {
            // Sent only when IsExportAll is set.
            if (UserTrackingAction.GetInstance().IsExportAll)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["导出时间（s）"] = ExportReportUtil.m_UseTime;
                FileInfo info = null;
                try
                {
                    // The FileInfo constructor throws on an empty or invalid path, as for an
                    // unsaved document; the size field is then left out.
                    info = new FileInfo(RevitModel.Current().CurDocument.PathName);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                if (info != null && info.Exists)
                {
                    System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(RevitModel.Current().CurDocument.PathName);
                    // Rounded up to whole megabytes, so a 1.2 MB file reports "2".
                    string size = Math.Ceiling(info.Length / 1024.0 / 1024.0).ToString();
                    dic["模型大小（M）"] = size;
                }

                // Counts the elements of the current categories in the whole document, independent
                // of the export results.
                IList<Element> values = RevitController.CollectElements(RevitModel.Current().Categories, RevitModel.Current().CurDocument);
                dic["revit图元数（个）"] = values.Count.ToString();


                JavaScriptSerializer jSerializer = new JavaScriptSerializer();
                string json = jSerializer.Serialize(dic);
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "21003", json, "");
            }
        }

        /// <summary>
        /// 关闭显示导出报告的窗口
        /// </summary>
        public static void CloseReport()
        {
            // The call is bound at run time because the field is dynamic; a window already closed
            // is still held here.
            if (exportView != null)
            {
                exportView.Close();
            }
        }
    }
}
