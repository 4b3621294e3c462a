/*
 * Opens model checking. It initialises the controls layer with the add-in root folder and the
 * active document. When the product has changed, it hides the current product's dockable pane,
 * then hands the UIApplication to the ModelCheckExecutor singleton.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls;
using Revit2GFCControls.ModelCheck;
using Revit2GFCControls.ModelCheckReport.Utility;
using Revit2GFCModel;
using System;
using System.IO;
using System.Reflection;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class MCDockablePane : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      try
      {
        DirectoryInfo directoryInfo = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
        // Parent.Parent of the assembly file path is the folder above the DLL's own folder; no
        // login check runs in this command.
        Revit2GFCControls.Revit2GFCControlsAPI.CommandInit(directoryInfo.Parent.Parent.FullName, commandData.Application.ActiveUIDocument.Document);
        if (RevitModel.Current().ChangeProduct)
        {
          DockablePaneId currentPaneId = Revit2GFCControls.ModelCheckReport.Utility.Globals.GetCurrentPaneId(RevitModel.Current().ProductType);
          DockablePane pane = commandData.Application.GetDockablePane(currentPaneId);
          if (pane != null)
          {
            pane.Hide();
          }
        }
        UIApplication application = commandData.Application;
        ModelCheckExecutor.GetInstance().Execute(application);
      }
      catch (Exception e)
      {
        // Any failure in these steps is shown in an error dialog with the exception text and
        // returns Failed.
        TaskDialog.Show("错误", "获取可停靠对话框失败!" + e.Message);
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }
}
