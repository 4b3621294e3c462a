/*
 * Host command that opens the standards PDF in the work folder once the sign-in check passes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCControls;
using Revit2GFCUI.Properties;
using System;
using System.Diagnostics;
namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class SpecificationCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // When the user does not sign in, the command still ends as succeeded, so the host reports
      // no failure.
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      try
      {
        // Any error from here on returns Failed, whether in the tracking call or the opening, for
        // example no active document or no program set for the file.
        UserTrackingAction.GetInstance().SendTrackingInfo(commandData.Application.ActiveUIDocument.Document, "10201", "", "");
        // Opened through the shell file association, as HelpCommand opens the manual.
        string pdfPath = Global.Current().WorkPath + "\\" + Resources.RS_StandardPDFFileName;
        Process process = new Process();
        process.StartInfo.FileName = pdfPath;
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
