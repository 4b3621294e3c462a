/*
 * Revit external command that calls LoginUtil.LoginUserCenter and reports Succeeded to Revit once
 * that call returns; it reads no command data or elements.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class UserCenterCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      LoginUtil.LoginUserCenter();
      return Result.Succeeded;
    }
  }
}
