/*
 * Opens the project setting wizard inside a Revit transaction group. Execute switches
 * ApplicationEventResponse off around subExecute. subExecute checks login, initialises the core
 * from the add-in root and starts RevitController. It then sets the project name and closes any
 * open export report before showing WizardFrom modally.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCControls.DocumentChanged;
using System.IO;
using System.Reflection;

namespace Revit2GFCUI
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.NoCommandData)]
  public class ProjectSetCommand : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      ApplicationEventResponse.GetInstance().Enable = false;
      Result result = this.subExecute(commandData, ref messages, elements);
      ApplicationEventResponse.GetInstance().Enable = true;
      return result;
    }
    public Result subExecute(ExternalCommandData commandData, ref string messages, ElementSet elements)
    {
      // A failed login returns Succeeded, so Revit shows no error.
      if (!Revit2GFCLogin.LoginUtil.IsLoginForCommand(Revit2GFCUI.uiApp))
      {
        return Result.Succeeded;
      }
      Document document = commandData.Application.ActiveUIDocument.Document;
      DirectoryInfo directoryInfo = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
      string fullName = directoryInfo.Parent.Parent.FullName;
      Revit2GFCCore.Global.Current().Init(directoryInfo.Parent.Parent.FullName);
      Revit2GFCCore.RevitController.Start(commandData.Application.ActiveUIDocument.Document, true);
      // The project name falls back to the document title when ProjectInformation is null.
      ProjectInfo projectInformation = document.ProjectInformation;
      if (projectInformation == null)
      {
        Revit2GFCCore.Global.Current().ProjectName = document.Title;
      }
      else
      {
        Revit2GFCCore.Global.Current().ProjectName = projectInformation.Name;
      }
      ExportReportUtil.CloseReport();
      // The group spans the whole modal wizard session, so transactions made while the wizard is
      // open fall under the group named GTJ工程设置.
      TransactionGroup transactionGroup = new TransactionGroup(document);
      transactionGroup.SetName("GTJ工程设置");
      try
      {
        transactionGroup.Start();
        WizardFrom wizardFrom = new WizardFrom();
        wizardFrom.ShowDialog();
        return Result.Succeeded;
      }
      catch (System.Exception ex)
      {
        if (transactionGroup.GetStatus() == TransactionStatus.Started)
        {
          // An exception rolls the group back here, which leaves it no longer Started, so the
          // finally block does not commit it.
          transactionGroup.RollBack();
        }
        messages = ex.Message;
        return Result.Failed;
      }
      finally
      {
        // After a normal return the group is still Started and is committed here, once the wizard
        // has closed.
        if (transactionGroup.GetStatus() == TransactionStatus.Started)
        {
          transactionGroup.Commit();
        }
      }
      return Result.Succeeded;
    }
  }
}
