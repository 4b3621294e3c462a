/*
 * Runs the GFC export for the active Revit document. Execute switches the shared
 * ApplicationEventResponse off around subExecute. subExecute checks login and sets the project
 * name. If the document changed, it sends the user to the project wizard. Otherwise it
 * re-initialises the core, shows ExportFrm, asks for a target file and runs three stages in order:
 * GfcModelExporter, ModelAnalysisEngine with progress callbacks, then GfcExporter fed the first
 * stage's PassValueClass. On success it saves report data in one transaction group, shows the
 * elapsed time and refreshes the report ribbon.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using RevitExport.FENSALIX;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer;
using Revit2GFCModel;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCControls.Public;
using System.IO;
using System.Diagnostics;
using RevitAnalyzer.DataStorage;
using Autodesk.Revit.Attributes;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.ModelCheckReport.Utility;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class ExportCommand : IExternalCommand
  {
    /// <summary>
    /// Taken from the ExportProgressBar singleton just before analysis; progress and setMaxCount
    /// dereference it, so they only work after that point.
    /// </summary>
    private ExportProgressBar _progressBar;
    public bool ExportAll
    {
      get
      {
        return _exportAll;
      }
      set
      {
        _exportAll = value;
      }
    }
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // Event responses stay off for the whole export and are switched back on when subExecute
      // returns.
      ApplicationEventResponse.GetInstance().Enable = false;
      Result result = this.subExecute(commandData, ref messages, elements);
      ApplicationEventResponse.GetInstance().Enable = true;
      return result;
    }
    private Result subExecute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      Process currentProcess = Process.GetCurrentProcess();
      long workingSet = currentProcess.WorkingSet64;
      try
      {
        Document doc = commandData.Application.ActiveUIDocument.Document;
        string assemblyPath = Assembly.GetExecutingAssembly().Location;

        // 获取并更新
        ProjectInfo projInfo = doc.ProjectInformation;
        // Falls back to the document title when the document has no ProjectInformation.
        if (projInfo == null)
        {
          Global.Current().ProjectName = doc.Title;
        }
        else
        {
          Global.Current().ProjectName = projInfo.Name;
        }
        DirectoryInfo directoryInfo = new DirectoryInfo(assemblyPath);

        // 开始导出的时候检测工程数据是否修改，如果修改了则确认，放弃本次导出并打开工程设置器
        if (RevitModel.Current().DocumentChanged)
        {
          if (MessageBox.Show("工程文件已更改，继续导出会导致修改的构件丢失。选择【是】返回到工程设置界面，选择【否】将停止导出", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
          {

            // 工程设置界面中的数据依赖导出功能初始化数据，所以需要执行导出的初始化方法，保证导出之前数据完整性
            Global.Current().Init(directoryInfo.Parent.Parent.FullName);
            RevitController.Start(commandData.Application.ActiveUIDocument.Document, true);

            // 修改了工程文件，进入工程设置器
            WizardFrom wizard = new WizardFrom();
            wizard.ShowDialog();
            return Result.Succeeded;
          }
          return Result.Succeeded;
        }

        // 未修改工程文件，继续导出
        

        Global.Current().Init(directoryInfo.Parent.Parent.FullName);
        RevitController.Start(commandData.Application.ActiveUIDocument.Document, true);
        ExportReportUtil.CloseReport();


        ExportFrm exportForm = new ExportFrm(_exportAll);


        if (exportForm.HasData())
        {
          exportForm.ShowDialog();

          if (exportForm.DialogResult == DialogResult.OK)
          {
            SaveFileDialog _saveFileDialog = new SaveFileDialog();

            string _initFileName = RevitController.GetDocName(doc);
            // A ProjectName stored in the project settings overrides the document name; a stored
            // name Tower gives the suggested file Tower.rvt(GTJ).gfc2.
            if (RevitModel.Current().DocStorager.GetProjectSetInfo().ContainsKey("ProjectName"))
            {
              _initFileName = RevitModel.Current().DocStorager.GetProjectSetInfo()["ProjectName"];
            }
            _saveFileDialog.FileName = _initFileName + ".rvt(GTJ).gfc2";
            _saveFileDialog.Filter = "gfc2 files(*.gfc2)|*.gfc2|All files(*.*)|*.*";

            if (_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
              if (_saveFileDialog.FileName.Length == 0)
                MessageBox.Show("指定的文件名中存在特殊字符，请重新输入！");
              string strLocation = _saveFileDialog.FileName;
              DateTime bTime = System.DateTime.Now;
              try
              {
                string productType = RevitModel.Current().ProductType;

                // Stage one: the model exporter runs first, and its PassValueClass is kept for the
                // entity export after analysis.
                GfcModelExporter gfcModelExporter = new GfcModelExporter(strLocation, productType, false);
                gfcModelExporter.startTime = DateTime.Now;
                gfcModelExporter.Export();

                TempPassValueClass tempData = gfcModelExporter.PassValueClass;

                //进度条设置
                GDatabase db = GDatabase.Instance();

                // The progress bar is a shared singleton; the engine sets its maximum through
                // setMaxCount and its position through progress, with the minimum fixed at 0.
                _progressBar = ExportProgressBar.instanceSingle();
                _progressBar.SetMin(0);

                ProceedDelegate progressCallback = new ProceedDelegate(this.progress);
                CancelDelegate cancelCallback = new CancelDelegate(this.cancel);

                SetMaxCountDelegate maxCountCallback = new SetMaxCountDelegate(this.setMaxCount);

                ProgessBarDelegate proBarDelegate = new ProgessBarDelegate(maxCountCallback, progressCallback, cancelCallback);

                ModelAnalysisEngine engine = new ModelAnalysisEngine(proBarDelegate);

                engine.Analysis();

                //调用实体导出
                GfcExporter gfcExporter = new GfcExporter(strLocation, productType, false);
                gfcExporter.PassValueClass = tempData;
                gfcExporter.Export(db);
              }
              catch (Exception e)
              {
                // If any stage throws, the shared progress bar is released and the command
                // reports failure without saving data.
                if (ExportProgressBar.instanceSingle() != null)
                {
                  ExportProgressBar.releaseSingle();
                }
                messages = e.Message;
                return Result.Failed;
              }
              // Only reached when all three stages succeed.
              saveData(doc);
              // TimeSpan text starts hh:mm:ss, so 83.4 s gives 00:01:23.4000000, which is cut to
              // 00:01:23; a run under one second would read 00:00:00 and is shown as 00:00:01.
              String timestr = (DateTime.Now - bTime).ToString().Substring(0, 8);
              if (timestr.CompareTo("00:00:00") == 0)
              {
                timestr = "00:00:01";
              }
              ExportReportUtil.m_UseTime = timestr;
              string resultInfo = "\n                           导出成功\n                           " + timestr;
              TaskDialogResult result = TaskDialog.Show("提示", resultInfo, TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);
              // OK opens report 0; whether OK or Cancel is chosen, the report ribbon is refreshed
              // afterwards.
              if (result == TaskDialogResult.Ok)
              {
                ExportReportUtil.ShowReport(0, true);
              }
              ExportReportUtil.ReportRibbonChange(doc);
            }
          }
        }
        else
        {
          TaskDialog.Show("提示", "无有效数据，请重新进行工程设置!", TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);
        }
        return Result.Succeeded;
      }
      catch (Exception e)
      {
        return Result.Failed;
      }
    }
    private void cancel()
    {

    }

    /// <summary>
    /// Callback for ModelAnalysisEngine; updates the shared bar with a fixed status text.
    /// </summary>
    void progress(int position)
    {
      _progressBar.UpdateProgressBar(position, "正在进行模型分析");
    }

    /// <summary>
    /// Callback that lets the engine set the bar's maximum.
    /// </summary>
    void setMaxCount(int count)
    {
      _progressBar.SetMax(count);
    }

    /// <summary>
    /// True by default; ExportVisibleCommand sets it to false before calling Execute, and the value
    /// is only passed on to ExportFrm.
    /// </summary>
    private bool _exportAll=true;

    /// <summary>
    /// Writes the export report and the extensive data inside one transaction group named 导出GFC. On
    /// any exception the group is rolled back if still open and the exception is swallowed, so the
    /// command still reports success.
    /// </summary>
    private void saveData(Document doc)
    {
      TransactionGroup saveDataGroup = new TransactionGroup(doc);
      try
      {
        saveDataGroup.Start("导出GFC");
        ExportReportUtil.WriteExportReport();
        GDatabaseStorage.UnifyWriteExtensiveData();
        saveDataGroup.Commit();
      }
      catch (Exception)
      {
        if (saveDataGroup.GetStatus() == TransactionStatus.Started)
        {
          saveDataGroup.RollBack();
        }
      }
    }
  }
}
