/*
 * Revit command that shows the About window. After the login gate it sends a tracking event and
 * initialises the core globals and configuration. When the product has changed, it hides the
 * current product's dockable pane before showing the AboutRevit2GFC instance.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls;
using System.IO;
using System.Reflection;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  internal class AboutCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      // When the login check fails, the command still ends as Succeeded, so Revit raises no error.
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      Document m_doc = commandData.Application.ActiveUIDocument.Document;
      UserTrackingAction.GetInstance().SendTrackingInfo(commandData.Application.ActiveUIDocument.Document, "10203", "", "");
      // Location is the assembly file itself, so Parent.Parent is the folder above the one holding
      // the DLL; for root\bin\x.dll that is root.
      DirectoryInfo directoryInfo = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
      Revit2GFCCore.Global.Current().Init(directoryInfo.Parent.Parent.FullName);
      Revit2GFCCore.ConfigUtil.ReadConfig("");
      if (Revit2GFCModel.RevitModel.Current().ChangeProduct)
      {
        DockablePaneId currentPaneId = Revit2GFCControls.ModelCheckReport.Utility.Globals.GetCurrentPaneId(Revit2GFCModel.RevitModel.Current().ProductType);
        DockablePane pane = commandData.Application.GetDockablePane(currentPaneId);
        if (pane != null)
        {
          pane.Hide();
        }
      }
      AboutRevit2GFC instance = AboutRevit2GFC.GetInstance();
      instance.Show();
      return Result.Succeeded;
    }
  }
}
