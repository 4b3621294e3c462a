/*
 * Opens export report 0 for the active document through ExportReportUtil.ExportReportCommond and
 * returns its Result unchanged; the sibling commands pass 1 and 2.
 */
using Autodesk.Revit.UI;
using RevitAnalyzer;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using RevitAnalyzer.DataStorage;
using Revit2GFCControls;
using Autodesk.Revit.Attributes;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class ExportReportCommand1 : IExternalCommand
  {
    /// <summary>
    /// No login check runs here, unlike the export command.
    /// </summary>
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      Document document = commandData.Application.ActiveUIDocument.Document;
      return ExportReportUtil.ExportReportCommond(document, Revit2GFCUI.uiApp, 0);
    }
  }
}
