using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class ChangeCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // With the saved login cleared, the sign-in check shows the login form for another account.
      LoginUtil.ClearUserInfo();
      LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp);
      return Result.Succeeded;
    }
  }
}
