/*
 * After its own login check, runs ExportCommand with ExportAll set to false.
 */
using System.Windows.Forms;
using RevitExport.FENSALIX;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class ExportVisibleCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      ExportCommand export = new ExportCommand();
      export.ExportAll = false;
      // The inner Result and any message are ignored, so this command always ends as Succeeded;
      // ExportCommand repeats the login check itself.
      export.Execute(commandData, ref messages, elements);
      return Result.Succeeded;
    }
  }
}
