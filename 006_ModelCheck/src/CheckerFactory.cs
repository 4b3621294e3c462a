/*
 * Runs the selected model checks over the chosen Revit elements and writes timing and error
 * reports to Excel. CreateChecker maps each CheckKind to a checker instance, and the constructor
 * builds one checker per requested CheckContent. Check clears or keeps the ignore list and resets
 * the CheckResultModel. It then runs PreProcessOperation.PreHandle inside a TransactionGroup that
 * the finally block rolls back. Every selected element is passed to every checker, new results are
 * added, and the model is built and stored in the document. The static Excel writers and WMI
 * helpers build .xls files from RevitModel.Current() and the ResourceManager models.
 */
using Autodesk.Revit.DB;
using ModelCheck.Checker;
using Revit2GFCModel;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using libxl;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Microsoft.Win32;
using ModelCheck;
using System.Management;

namespace ModelCheck
{
    /// <summary>
    /// Holds the checker list and run state for one check pass. checkNumber and maxNumber are
    /// public progress counters that Check resets. The libxl name and key constants are passed to
    /// setKey before each workbook is written.
    /// </summary>
    public class CheckerFactory
    {
        /// <summary>
        /// libxl密钥名称
        /// </summary>
        public const string strExcelKeyName = "YOUR_LIBXL_NAME";
        /// <summary>
        /// libxl密钥code
        /// </summary>
        public const string strExcelKeyValue = "YOUR_LIBXL_KEY";
        /// <summary>
        /// 检查进度数
        /// </summary>
        public int checkNumber = 0;
        /// <summary>
        /// 检查进度最大数
        /// </summary>
        public int maxNumber = 0;
        /// <summary>
        /// 当前数据
        /// </summary>
        private RevitData curdata = null;
        /// <summary>
        /// 当前数据
        /// </summary>
        private CheckResultModel curResultModel = null;

        /// <summary>
        /// 是否忽略已有内容重新检查
        /// </summary>
        private bool ignorePrevious = false;

        /// <summary>
        /// 从检查类型生成检查器
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ElementChecker CreateChecker(CheckKind kind, RevitData data)
        {
            // Returns null for any kind without a case here, such as CheckKind.Others. Kinds such
            // as SameKindIntersects, BoundaryRange, OpenningAndHost and the connector and pipe
            // kinds receive the RevitData. The checkers shown here that are built without it keep
            // curData and curDoc null.
            ElementChecker checker = null;
            switch (kind)
            {
                case CheckKind.SameKindInside:
                    checker = new SameKindInsideChecker(data);
                    break;
                case CheckKind.SameKindIntersects:
                    checker = new SameKindIntersectsChecker(data);
                    break;
                case CheckKind.BoundaryRange:
                    checker = new BoundaryRangeChecker(data);
                    break;
                case CheckKind.CenterLineNotCross:
                    checker = new CenterLineNotCrossChecker();
                    break;
                case CheckKind.NotSplitAsFloor:
                    checker = new NotSplitAsFloorChecker();
                    break;
                case CheckKind.OpenningAndHost:
                    checker = new OpenningAndHostChecker(data);
                    break;
                case CheckKind.SurfaceAndStructureLayer:
                    checker = new SurfaceAndStructureLayerChecker(data);
                    break;
                case CheckKind.SumpAndFoundation:
                    checker = new SumpAndFoundationChecker();
                    break;
                case CheckKind.SectionDisplace:
                    checker = new SectionDisplaceChecker();
                    break;
                case CheckKind.SizeCheck:
                    checker = new SizeCheckChecker();
                    break;
                case CheckKind.SolidException:
                    checker = new SolidExceptionChecker();
                    break;
                case CheckKind.ContinuousBeamException:
                    checker = new ContinuousBeamExceptionChecker();
                    break;
                case CheckKind.BeamAndOpenningOverlay:
                    checker = new BeamAndOpenningOverlayChecker();
                    break;
                case CheckKind.WallMaterialIsNull:
                    checker = new WallMaterialIsNullChecker(data);
                    break;
                case CheckKind.ConnectorLost:
                    checker = new ConnectorLostChecker(data);
                    break;
                case CheckKind.PipeOverlay:
                    checker = new PipeOverlayChecker(data);
                    break;
                case CheckKind.ConnectorNotLink:
                    checker = new ConnectorNotLinkChecker(data);
                    break;
                case CheckKind.ConnectorAndHost:
                    checker = new ConnectorAndHostChecker(data);
                    break;
                case CheckKind.ConnectorInfoLost:
                    checker = new ConnectorInfoLostChecker(data);
                    break;
            }
            return checker;
        }

        /// <summary>
        /// 用于检查的检查器
        /// </summary>
        private IList<ElementChecker> checkers = new List<ElementChecker>();
        /// <summary>
        /// 构造含有列表内容的检查器工厂
        /// </summary>
        /// <param name="data"></param>
        /// <param name="contents"></param>
        public CheckerFactory(RevitData data,CheckResultModel model, IEnumerable<CheckContent> contents,bool ignore=false)
        {
            // The data and result model are kept for Check. The ignore flag decides whether
            // earlier ignored results survive a new run and filter its results.
            curdata = data;
            ignorePrevious = ignore;
            curResultModel = model;

            // Creates one checker per content, in the given order. That order is the order in
            // which checkers run on each element, and a repeated kind gets its own checker.
            foreach (CheckContent content in contents)
            {
                checkers.Add(CreateChecker(content.CheckKind, data));
            }
        }
        /// <summary>
        /// 检查过程
        /// </summary>
        public void Check(bool bAuto = false)
        {
            DateTime dtStartTime = DateTime.Now;
            //检查开始之前先计算内存峰值
            PreProcessOperation.CalMemory();
            // Without ignorePrevious the ignore list is emptied, so results ignored in an earlier
            // run can be reported again.
            if (!ignorePrevious)
            {
                curResultModel.IgnoreResults.Clear();
            }
            checkNumber = 0;
            curResultModel.Resert(false);
            maxNumber = curdata.SelectElement.Count;
            ProgressBarForm prog = new ProgressBarForm();
            // The bar gets one step after the group starts, one after pre-processing and one per
            // element. So 10 selected elements give Max 12, and the bar is full after the last
            // element.
            prog.Max = curdata.SelectElement.Count + 2;
            prog.Min = 0;
            prog.StartPosition = FormStartPosition.CenterScreen;
            prog.Show();

            //处理中使用事务组防止修改Revit中内容
            TransactionGroup tg = new TransactionGroup(curdata.Document);
            // Set only in the catch, so the finally block can skip writing results after an error.
            bool bFailed = false;
            try
            {
                //第一步,模型清理
                tg.Start();
                prog.Step(1);
                // Any document changes PreHandle makes fall inside the transaction group and are
                // undone by the rollback in finally.
                PreProcessOperation.PreHandle(curdata);
                prog.Step(1);
                // Each selected element is checked by every checker in turn, so the results for
                // one element are added in checker order.
                foreach (Element item in curdata.SelectElement)
                {
                    prog.Step(1);
                    foreach (ElementChecker checker in checkers)
                    {
                        try
                        {
                            // Cancel is polled before every single check. Returning here skips
                            // BuildModel and the CurRevitData assignment, while finally still
                            // runs.
                            if (prog.DialogResult == DialogResult.Cancel)
                            {
                                return;
                            }
                            // An exception from one checker on one element is swallowed by the
                            // inner catch, so the remaining checkers and elements still run.
                            CheckResult result = checker.Check(item);
                            if (result != null)
                            {
                                // A result that curResultModel.Exsit reports as already present is
                                // skipped, so it is not added twice.
                                if (curResultModel.Exsit(result))
                                {
                                    continue;
                                }
                                //如果是忽略之前的结果,那么要判断当前结果是否在结果已经被忽略

                                if (ignorePrevious)
                                {
                                    // With ignorePrevious, results equal under CheckResultComparer
                                    // to one in the kept ignore list are dropped, so ignored
                                    // issues stay hidden across runs.
                                    if (curResultModel.IgnoreResults.Contains(result, CheckResultComparer.Comparer))
                                    {
                                        continue;
                                    }
                                }
                                curResultModel.AddResult(result);
                            }
                        }
                        catch(Exception ex)
                        {

                        }
                    }
                }
                prog.Close();
                // BuildModel runs only after every element has been checked without a cancel, and
                // CurRevitData is set only on this path.
                curResultModel.BuildModel();
                curResultModel.CurRevitData = curdata;
            }
            catch (Exception ex)
            {
                // Marked before the rollback and rethrow so that finally writes nothing. The
                // caller receives the original exception.
                bFailed = true;
                if (tg.GetStatus() == TransactionStatus.Started)
                {
                    tg.RollBack();
                }
                throw;
            }
            finally
            {
                // Covers success and cancel. The group is still started on both paths, so every
                // pre-processing change is discarded even when checking succeeded.
                if (tg.GetStatus() == TransactionStatus.Started)
                {
                    tg.RollBack();
                }
                // Results are written to the document on every exit path except error, including
                // cancel, after the rollback.
                if (!bFailed)
                {
                    CheckResultController.WriteData2Document(curResultModel);
                }
            }

        }

        /// <summary>
        /// 写模型检查一条时间统计信息到Excel中
        /// </summary>
        /// <param name="nTime"></param>
        private void ModelCheckTimeExcel(bool bAuto, int nTime, string strMemory, string strMaxMemory)
        {
            // Writes a one-sheet timing report for a check run. The folder under the ExportInfo
            // root on drive D is chosen by Revit version and by bAuto (batch versus manual), and
            // it is created if missing. Errors from creating the folder are not caught, while any
            // error while building or saving the workbook is swallowed.
            string extractname = bAuto ? "批量模型检查" : "手动模型检查";
            extractname += "\\时间统计";
            string fileName = @"D:\ExportInfo\" + RevitModel.Current().Version + "\\" + extractname;
            if (!Directory.Exists(fileName))
            {
                Directory.CreateDirectory(fileName);
            }
            // The file is named after the document of curdata, whereas the project-name cell below
            // uses RevitModel.Current().CurDocument.
            fileName += "\\" + RevitController.GetDocName(curdata.Document) + "时间统计.xls";
            try
            {
                BinBook book = new BinBook();
                book.setKey(strExcelKeyName, strExcelKeyValue);
                Sheet sheet = book.addSheet("模型检查时间统计");
                // Despite its name, nRowStartIdx is the column index. writeStr takes the row first
                // and then the column, so labels fill row 1 and values fill row 2, one pair per
                // column from 1 to 7.
                int nRowStartIdx = 1;
                sheet.writeStr(1, nRowStartIdx, "版本号");
                sheet.writeStr(2, nRowStartIdx, RevitModel.Current().Version);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "工程名称");
                sheet.writeStr(2, nRowStartIdx, RevitController.GetDocName(RevitModel.Current().CurDocument));
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "模型检查时间(ms)");
                sheet.writeStr(2, nRowStartIdx, nTime.ToString());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "内存");
                sheet.writeStr(2, nRowStartIdx, strMemory);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "峰值内存");
                sheet.writeStr(2, nRowStartIdx, strMaxMemory);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "电脑配置");
                sheet.writeStr(2, nRowStartIdx, GetCPUName() + ";" + GetPhysicalMemory());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "日期");
                sheet.writeStr(2, nRowStartIdx, DateTime.Today.ToString("yyyy-MM-dd"));
                // The autofit area spans rows 1 to 3 and columns 1 to nRowStartIdx + 1, here 8,
                // which is one past the last filled column.
                sheet.setAutoFitArea(1, 1, 3, nRowStartIdx + 1);
                book.save(fileName);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 写模型检查错误日志
        /// </summary>
        public static void ModelCheckLogExcel(bool bAuto = false)
        {
            // Writes the model-check error log from ResourceManager.MCModel().Total rather than
            // from a factory instance, so it needs no instance. Folder handling matches the timing
            // report.
            string extractname = bAuto ? "批量模型检查" : "手动模型检查";
            extractname += "\\错误日志";
            string fileName = @"D:\ExportInfo\" + RevitModel.Current().Version + "\\" + extractname;
            if (!Directory.Exists(fileName))
            {
                Directory.CreateDirectory(fileName);
            }
            fileName += "\\" + RevitController.GetDocName(RevitModel.Current().CurDocument) + "错误日志.xls";
            try
            {
                Book book = new BinBook();
                book.setKey(strExcelKeyName, strExcelKeyValue);
                Sheet sheet = book.addSheet("模型检查错误日志");
                // Headers go across row 1: version, project name, component (column 3), reason (4)
                // and description (5). The version and name values sit in row 2, columns 1 and 2.
                int nRowStartIdx = 1;
                sheet.writeStr(1, nRowStartIdx, "版本号");
                sheet.writeStr(2, nRowStartIdx, RevitModel.Current().Version);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "工程名称");
                sheet.writeStr(2, nRowStartIdx, RevitController.GetDocName(RevitModel.Current().CurDocument));
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "构件");
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "原因");
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "错误描述");
                List<CheckResult> totals = ModelCheck.ResourceManager.MCModel().Total;
                for(int i = 0; i < totals.Count; i++)
                {
                    // Result i goes to row 2 + i, so the first result shares row 2 with the
                    // version and project values. Two results fill rows 2 and 3.
                    sheet.writeStr(2 + i, 3, totals[i].GLDType);
                    sheet.writeStr(2 + i, 4, totals[i].Content);
                    sheet.writeStr(2 + i, 5, totals[i].Descript);
                }
                // With two results, the autofit area is rows 1 to 5 and columns 1 to 6, which
                // covers the last result row.
                sheet.setAutoFitArea(1, 1, totals.Count + 3, 6);
                book.save(fileName);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 写导出时间统计
        /// </summary>
        public static void ExportTimeExcel(bool bAuto, int nTime, int nAllNum, int nErrorNum)
        {
            // Uses the same horizontal layout as the model-check timing report. Export time,
            // element total and failure count go in columns 3 to 5, and machine details and date
            // go in columns 6 and 7.
            string extractname = bAuto ? "批量导出" : "手动导出";
            extractname += "\\时间统计";
            string fileName = @"D:\ExportInfo\" + RevitModel.Current().Version + "\\" + extractname;
            if (!Directory.Exists(fileName))
            {
                Directory.CreateDirectory(fileName);
            }
            fileName += "\\" + RevitController.GetDocName(RevitModel.Current().CurDocument) + "时间统计.xls";
            try
            {
                BinBook book = new BinBook();
                book.setKey(strExcelKeyName, strExcelKeyValue);
                Sheet sheet = book.addSheet("导出时间统计");
                int nRowStartIdx = 1;
                sheet.writeStr(1, nRowStartIdx, "版本号");
                sheet.writeStr(2, nRowStartIdx, RevitModel.Current().Version);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "工程名称");
                sheet.writeStr(2, nRowStartIdx, RevitController.GetDocName(RevitModel.Current().CurDocument));
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "导出时间(ms)");
                sheet.writeStr(2, nRowStartIdx, nTime.ToString());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "图元总个数");
                sheet.writeStr(2, nRowStartIdx, nAllNum.ToString());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "导出失败总个数");
                sheet.writeStr(2, nRowStartIdx, nErrorNum.ToString());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "电脑配置");
                sheet.writeStr(2, nRowStartIdx, GetCPUName() + ";" + GetPhysicalMemory());
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "日期");
                sheet.writeStr(2, nRowStartIdx, DateTime.Today.ToString("yyyy-MM-dd"));
                sheet.setAutoFitArea(1, 1, 3, nRowStartIdx + 1);
                book.save(fileName);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 写导出错误日志
        /// </summary>
        public static void ExportLogExcel(bool bAuto = false)
        {
            string extractname = bAuto ? "批量导出" : "手动导出";
            extractname += "\\错误日志";
            string fileName = @"D:\ExportInfo\" + RevitModel.Current().Version + "\\" + extractname;
            if (!Directory.Exists(fileName))
            {
                Directory.CreateDirectory(fileName);
            }
            fileName += "\\" + RevitController.GetDocName(RevitModel.Current().CurDocument) + "错误日志.xls";
            try
            {
                Book book = new BinBook();
                book.setKey(strExcelKeyName, strExcelKeyValue);
                Sheet sheet = book.addSheet("导出错误日志");
                int nRowStartIdx = 1;
                sheet.writeStr(1, nRowStartIdx, "版本号");
                sheet.writeStr(2, nRowStartIdx, RevitModel.Current().Version);
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "工程名称");
                sheet.writeStr(2, nRowStartIdx, RevitController.GetDocName(RevitModel.Current().CurDocument));
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "构件");
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "原因");
                ++nRowStartIdx;
                sheet.writeStr(1, nRowStartIdx, "错误描述");
                // Identical to ModelCheckLogExcel except that rows come from
                // ResourceManager.ExportModel().Total and the folder and sheet are named for
                // export.
                List<CheckResult> totals = ModelCheck.ResourceManager.ExportModel().Total;
                for (int i = 0; i < totals.Count; i++)
                {
                    sheet.writeStr(2 + i, 3, totals[i].GLDType);
                    sheet.writeStr(2 + i, 4, totals[i].Content);
                    sheet.writeStr(2 + i, 5, totals[i].Descript);
                }
                sheet.setAutoFitArea(1, 1, totals.Count + 3, 6);
                book.save(fileName);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 获取cpu名称
        /// </summary>
        /// <returns></returns>
        public static string GetCPUName()
        {
            string strCpuName = "";
            // Runs a WMI query over Win32_Processor. With several processor instances the loop
            // keeps the last name, and with none the result is the empty string.
            ManagementObjectSearcher mosCpuInfo = new ManagementObjectSearcher("Select * from Win32_Processor");
            ManagementObjectCollection mocs = mosCpuInfo.Get();
            foreach (ManagementBaseObject objMgt in mocs)
            {
                strCpuName = objMgt["Name"].ToString();
            }
            return strCpuName;
        }

        /// <summary>
        /// 获取内存信息
        /// </summary>
        /// <returns></returns>
        public static string GetPhysicalMemory()
        {
            //实例化一个ManagementClass类，WIN32_ComputerSystem类中存在对象总物理内存
            ManagementClass cimobject = new ManagementClass("Win32_ComputerSystem");
            //GetInstances方法返回基于ManagementObjectCollection类对象的集合
            ManagementObjectCollection moc = cimobject.GetInstances();
            string memory = "";
            //ManagementObjectCollection.ManagementObjectEnumerator类执行ManagementObjectCollection类的枚举
            foreach (ManagementObject mo in moc)
            {
                // With several Win32_ComputerSystem instances the last value wins. At least one
                // instance is needed, since an empty string would make double.Parse throw below.
                memory = mo["TotalPhysicalMemory"].ToString(); //TotalPhysicalMemory属性返回计算机中总物理内存的字节信息
            }
            //1g内存=1024M=1024*1024K=1024*1024*1024byte
            memory = "内存:" + (double.Parse(memory) / 1024 / 1024 / 1024).ToString("0.0") + "GB";
            // For 17179869184 bytes, dividing by 1024 three times gives 16, so the text is
            // 内存:16.0GB.
            return memory;
        }

    }
}
