/*
 * Runs model checks in Revit through one shared executor. Execute and ReExecute hide the dockable
 * report pane and take check options from ModelCheckForm. They pass these options as a
 * GCheckSetting to execute, refresh the report view model, and show the pane again when the shared
 * result model holds entries. Execute first reuses results from the open report view or from
 * ModelCheckDataManager, and opens the form only when neither has any. DocumentChangeRespone asks
 * the user how to go on when the Revit model has changed.
 */
using ModelCheck.GChecker;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.ModelCheckReport.Helper;
using Revit2GFCControls.NavigationPage;
using Revit2GFCControls.ModelCheckReport.Views;
using Revit2GFCControls.ModelCheckReport.Utility;
using System.Windows.Forms;

namespace Revit2GFCControls.ModelCheck
{
	public class ModelCheckExecutor
	{
		/// <summary>
		/// Holds the instance that GetInstance creates on first use; it is public, so other code
		/// can also replace it.
		/// </summary>
		public static ModelCheckExecutor g_Executor;

		private ModelCheckExecutor()
		{
		}

		public static ModelCheckExecutor GetInstance()
		{
			if (g_Executor == null)
			{
				g_Executor = new ModelCheckExecutor();
			}
			return g_Executor;
		}

        public void ReExecute(Autodesk.Revit.UI.UIApplication uiApp) {
            string assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            System.IO.DirectoryInfo fileinfo = new System.IO.DirectoryInfo(assemblyPath);
            
            // The assembly path is read as a directory, so Parent is the folder holding the DLL
            // and Parent.Parent is the folder above it, used as the root for Global and
            // CommandInit.
            string root = fileinfo.Parent.Parent.FullName;
            Revit2GFCCore.Global.Current().Init(root);
            Revit2GFCControlsAPI.CommandInit(root, uiApp.ActiveUIDocument.Document);

            // The pane to hide and later show depends on the product type of the current Revit
            // model.
            var paneId = Globals.GetCurrentPaneId(Revit2GFCModel.RevitModel.Current().ProductType);
            var pane = uiApp.GetDockablePane(paneId);
            if (pane != null) {
                pane.Hide();
            }

            ModelCheckForm form = new ModelCheckForm();
            // Only OK runs a check; on cancel, the pane can still reappear below if earlier
            // results exist.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                GCheckSetting setting = new GCheckSetting();
                setting.IgnorePrevious = form.IgnorePrevious;
                setting.Contents.AddRange(form.SelectContents);
                setting.ResultModel = global::ModelCheck.ResourceManager.MCModel();
               setting.ResultModel.CurRevitData = form.CurData;

               // The "model is fine" dialog appears only when the check dialog ended with OK and
               // left no entries.
               if (execute(uiApp, setting) && global::ModelCheck.ResourceManager.MCModel().Total.Count < 1) {
                    Autodesk.Revit.UI.TaskDialog.Show("GFC提示", "模型完好!");
                }

                if (ModelCheckReportView.MCReportMainViewModel != null) {
                    ModelCheckReportView.MCReportMainViewModel.RefreshData(global::ModelCheck.ResourceManager.MCModel());
                }
            }
            if (global::ModelCheck.ResourceManager.MCModel().Total.Count > 0) {
                pane.Show();
            }
        }


        public void Execute(Autodesk.Revit.UI.UIApplication uiApp) {
            var paneId = Globals.GetCurrentPaneId(Revit2GFCModel.RevitModel.Current().ProductType);
            var pane = uiApp.GetDockablePane(paneId);
            if (pane == null) {
                return;
            }
            pane.Hide();

            // Results already listed in the report view are shown again without re-reading or
            // re-checking.
            if (ModelCheckReportView.MCReportMainViewModel != null && ModelCheckReportView.MCReportMainViewModel.ErrorInfos.Count > 0) {
                pane.Show();
                return;
            }

            ModelCheckDataManager.ReadData();


            // If ReadData left entries in the shared result model, these are shown and no new
            // check starts.
            if (global::ModelCheck.ResourceManager.MCModel().Total.Count > 0) {

                if (ModelCheckReportView.MCReportMainViewModel != null) {
                    ModelCheckReportView.MCReportMainViewModel.RefreshData(global::ModelCheck.ResourceManager.MCModel());
                    pane.Show();

                }
                // Returns even when no view model exists, so the pane then stays hidden.
                return;
            }
               

            
            ModelCheckForm form = new ModelCheckForm();
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                GCheckSetting setting = new GCheckSetting();
                setting.IgnorePrevious = form.IgnorePrevious;
                setting.Contents.AddRange(form.SelectContents);
                setting.ResultModel = global::ModelCheck.ResourceManager.MCModel();
                setting.ResultModel.CurRevitData = form.CurData;
                if (execute(uiApp, setting) && global::ModelCheck.ResourceManager.MCModel().Total.Count < 1) {
                    Autodesk.Revit.UI.TaskDialog.Show("GFC提示", "模型完好!");
                }

                if (ModelCheckReportView.MCReportMainViewModel != null) {
                    ModelCheckReportView.MCReportMainViewModel.RefreshData(global::ModelCheck.ResourceManager.MCModel());
                }
                if (global::ModelCheck.ResourceManager.MCModel().Total.Count > 0) {
                    pane.Show();
                }
            }
        }

		/// <summary>
		/// ApplicationEventResponse is turned off while checking. Graphics from the previous result
		/// are reset in their own transaction, then the check runs in a modal ModelCheckExecutorUI
		/// owned by the Revit main window. The return value is only whether that dialog ended with
		/// OK.
		/// </summary>
		public bool execute(Autodesk.Revit.UI.UIApplication uiApp, GCheckSetting setting, string strChildFolder = null)
		{
			ApplicationEventResponse.GetInstance().Enable = false;
			{
				Autodesk.Revit.DB.Transaction tr = new Autodesk.Revit.DB.Transaction(uiApp.ActiveUIDocument.Document, "ResumeGraphic");
				try
				{
					tr.Start();
					global::ModelCheck.ResourceManager.MCModel().ResumeGraphic();
					tr.Commit();
				}
				catch
				{
					// A failed graphics reset is rolled back and ignored, so the check still runs.
					tr.RollBack();
				}
			}
			ModelCheckExecutorUI executor = new ModelCheckExecutorUI(setting);
			bool result = executor.ShowDialog(new RevitWindow(Autodesk.Windows.ComponentManager.ApplicationWindow)) == System.Windows.Forms.DialogResult.OK;
			// Runs whatever the dialog returned, so a cancelled run still rebuilds the model and
			// writes the data.
			setting.ResultModel.BuildModel();
            RevitAnalyzer.DataStorage.GDatabaseStorage.UnifyWriteExtensiveData();
			ApplicationEventResponse.GetInstance().Enable = true;
			return result;
		}

        /// <summary>
        /// Returns true when the model is unchanged. Otherwise it reinitialises and restarts the
        /// core on the active document, then asks whether to return to project setup. True then
        /// means the wizard ended with OK; false means the user declined or cancelled it.
        /// </summary>
        public bool DocumentChangeRespone(Autodesk.Revit.UI.UIApplication uiApp) {
            bool result = true;
            if (Revit2GFCModel.RevitModel.Current().DocumentChanged) {

                string assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                System.IO.DirectoryInfo fileinfo = new System.IO.DirectoryInfo(assemblyPath);
                string root = fileinfo.Parent.Parent.FullName;
                Revit2GFCCore.Global.Current().Init(root);

                Revit2GFCCore.RevitController.Start(uiApp.ActiveUIDocument.Document, true);

                if (System.Windows.Forms.MessageBox.Show("工程文件已更改，继续导出会导致修改的构件丢失。选择【是】返回到工程设置界面，选择【否】将停止导出", "提示", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                    WizardFrom wizard = new WizardFrom();
                    if (wizard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        result = true;
                    else
                        result = false;
                } else {
                    result = false;
                }
            }
            return result;
        }
	}
}
