using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class LoginCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // Shows the login form unless a login is saved; the ribbon then shows the user's nickname.
      LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp);
      return Result.Succeeded;
    }
  }
}
