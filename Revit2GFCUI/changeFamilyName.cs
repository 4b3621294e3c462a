/*
 * Opens the family name form for the active document after initialising the core from the add-in
 * root, starting RevitController and setting the project name. Unlike most commands here, it has
 * no login check and no exception handling.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class changeFamilyName : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      Document document = commandData.Application.ActiveUIDocument.Document;
      DirectoryInfo directoryInfo = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
      Global.Current().Init(directoryInfo.Parent.Parent.FullName);
      RevitController.Start(commandData.Application.ActiveUIDocument.Document, true);
      // The project name falls back to the document title when ProjectInformation is null.
      ProjectInfo projectInformation = document.ProjectInformation;
      if (projectInformation == null)
      {
        Global.Current().ProjectName = document.Title;
      }
      else
      {
        Global.Current().ProjectName = projectInformation.Name;
      }
      // The form is given only the first entry of RevitDataCollection, so that collection must not
      // be empty when this runs.
      ModifyFamilyNameForm modifyFamilyNameForm = new ModifyFamilyNameForm(RevitModel.Current().RevitDataCollection[0]);
      modifyFamilyNameForm.ShowDialog();
      return Result.Succeeded;
    }
  }
}
