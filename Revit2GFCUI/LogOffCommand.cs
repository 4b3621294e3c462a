using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class LogOffCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // RibbonChange clears the saved login only when it finds the login panel, so it is cleared
      // here first.
      LoginUtil.ClearUserInfo();
      LoginUtil.RibbonChange(false, Revit2GFCUI.uiApp);
      return Result.Succeeded;
    }
  }
}
