/*
 * Opens the transform rule form for the active document. RevitController.Start runs on that
 * document first. The form is then given the first entry of RevitModel's RevitData collection and
 * shown modally.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Revit2GFCCore;
using Revit2GFCModel;
namespace Revit2GFCControls
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class TestKeywordForm : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
        Autodesk.Revit.UI.ExternalCommandData commandData,
        ref string message,
        Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application applicationForAll = uiapp.Application;
            Document revitDoc = uiapp.ActiveUIDocument.Document;
            RevitController.Start(revitDoc, true);
            // Index 0 needs at least one entry in RevitDataCollection after Start; an empty
            // collection throws here.
            TransformRuleForm form = new TransformRuleForm(RevitModel.Current().RevitDataCollection[0]);
            // ShowDialog blocks until the form closes, and the command reports success whatever
            // the dialog result.
            form.ShowDialog();
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
