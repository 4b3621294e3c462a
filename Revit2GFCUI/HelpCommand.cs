/*
 * After a login check and a tracking event, opens the operation manual PDF from the work folder.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCControls;
using System;
using System.Diagnostics;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class HelpCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      try
      {
        UserTrackingAction.GetInstance().SendTrackingInfo(commandData.Application.ActiveUIDocument.Document, "10202", "", "");
        // The manual is expected directly in Global's WorkPath under a fixed file name.
        string manualPath = Global.Current().WorkPath + "\\Revit 导入广联达 GTJ操作手册.pdf";
        Process process = new Process();
        process.StartInfo.FileName = manualPath;
        // Any exception, whether from tracking or from starting the process (for example a missing
        // file), returns Failed with no message.
        process.Start();
      }
      catch (Exception)
      {
        return Result.Failed;
      }
      return Result.Succeeded;
    }
  }
}
