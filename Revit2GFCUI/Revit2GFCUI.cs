using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCLogin;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.ElementVisibility;
using Revit2GFCControls.ModelCheckReport.Utility;
using Revit2GFCControls.ModelCheckReport.Views;
using Revit2GFCUI.Properties;
namespace Revit2GFCUI
{
  /// <summary>
  /// The add-in the host starts: it builds the tab with the login, main and help panels, registers
  /// the dockable panes and follows the host's document events.
  /// </summary>
  public class Revit2GFCUI : IExternalApplication
  {
    /// <summary>
    /// The commands hand it to the sign-in check, which changes the login panel.
    /// </summary>
    public static UIControlledApplication uiApp;
    public Result OnStartup(UIControlledApplication application)
    {
      uiApp = application;
      string dllPath = Assembly.GetExecutingAssembly().Location;
      DirectoryInfo directoryInfo = new DirectoryInfo(dllPath);
      Global.Current().Init(directoryInfo.Parent.Parent.FullName);
      ConfigUtil.ReadConfig();
      // HelpRibbon finds each installed product's dll under its product key.
      LoginUtil.UpdateXmlElement(RevitModel.Current().ProductType, dllPath);
      // Another product of the suite may have created the tab already; its panels then share it.
      try
      {
        application.CreateRibbonTab(LoginUtil.tabName);
      }
      catch (Exception)
      {
      }
      // The login and help panels, the panes and the events are steps of their own: a step that
      // fails is shown, and the start goes on.
      try
      {
        LoginUtil.LoginRibbon(application, dllPath, LoginUtil.panelGTJLogin);
      }
      catch (Exception e)
      {
        TaskDialog.Show("错误", e.Message);
      }
      CreateMainPanel(application, dllPath);
      try
      {
        LoginUtil.HelpRibbon(application, dllPath, LoginUtil.panelGTJHelp);
      }
      catch (Exception e)
      {
        TaskDialog.Show("错误", e.Message);
      }
      LoginUtil.MergeRibbon(application);
      try
      {
        RegisterDockablePanes(application);
      }
      catch (Exception e)
      {
        TaskDialog.Show("错误", e.Message);
      }
      ApplicationEventResponse.GetInstance().Subscribe(application);
      return Result.Succeeded;
    }
    public Result OnShutdown(UIControlledApplication application)
    {
      ApplicationEventResponse.GetInstance().UnSubscribe(application);
      return Result.Succeeded;
    }
    /// <summary>
    /// Export all and export visible share one pulldown, the export reports another, so that
    /// MenuData enables each group as a whole.
    /// </summary>
    private void CreateMainPanel(UIControlledApplication application, string dllPath)
    {
      RibbonPanel panel = application.CreateRibbonPanel(LoginUtil.tabName, LoginUtil.panelGTJ);
      MenuData.ProjectSetBtn = new ControlData();
      MenuData.ProjectSetBtn.Item = panel.AddItem(new PushButtonData("ProjectSet", Resources.RS_ProjectSet, dllPath, "Revit2GFCUI.ProjectSetCommand"));
      MenuData.ExportBtn = new ControlData();
      MenuData.ExportBtn.Item = panel.AddItem(new PulldownButtonData("Export", Resources.RS_Export));
      PulldownButton exportBtn = MenuData.ExportBtn.Item as PulldownButton;
      exportBtn.AddPushButton(new PushButtonData("ExportAll", Resources.RS_ExportAll, dllPath, "Revit2GFCUI.ExportCommand"));
      exportBtn.AddPushButton(new PushButtonData("ExportVisible", Resources.RS_ExportVisible, dllPath, "Revit2GFCUI.ExportVisibleCommand"));
      MenuData.ModelCheckBtn = new ControlData();
      MenuData.ModelCheckBtn.Item = panel.AddItem(new PushButtonData("ModelCheck", Resources.RS_ModelCheck, dllPath, "Revit2GFCUI.MCDockablePane"));
      MenuData.ElementVisibilityBtn = new ControlData();
      MenuData.ElementVisibilityBtn.Item = panel.AddItem(new PushButtonData("ElementVisibility", Resources.RS_ElementVisibility, dllPath, "Revit2GFCControls.ExternalCommandShowPage"));
      MenuData.ExportReport = new ControlData();
      MenuData.ExportReport.Item = panel.AddItem(new PulldownButtonData("ExportReport", Resources.RS_ExportReport));
      PulldownButton reportBtn = MenuData.ExportReport.Item as PulldownButton;
      MenuData.ExportReport1 = new ControlData();
      MenuData.ExportReport1.Item = reportBtn.AddPushButton(new PushButtonData("ExportReport1", Resources.RS_ExportReport + "-1", dllPath, "Revit2GFCUI.ExportReportCommand1"));
      MenuData.ExportReport2 = new ControlData();
      MenuData.ExportReport2.Item = reportBtn.AddPushButton(new PushButtonData("ExportReport2", Resources.RS_ExportReport + "-2", dllPath, "Revit2GFCUI.ExportReportCommand2"));
      MenuData.ExportReport3 = new ControlData();
      MenuData.ExportReport3.Item = reportBtn.AddPushButton(new PushButtonData("ExportReport3", Resources.RS_ExportReport + "-3", dllPath, "Revit2GFCUI.ExportReportCommand3"));
    }
    /// <summary>
    /// The element-visibility pane, and the model-check report pane under the id of this product,
    /// which the commands show and hide.
    /// </summary>
    private void RegisterDockablePanes(UIControlledApplication application)
    {
      application.RegisterDockablePane(ElementVisibilityPage.VISIBILITYPANEID, "构件显隐", ElementVisibilityPage.Current());
      application.RegisterDockablePane(Globals.GetCurrentPaneId(RevitModel.Current().ProductType), Resources.RS_CheckingResult, new ModelCheckReportView());
    }
  }
}
