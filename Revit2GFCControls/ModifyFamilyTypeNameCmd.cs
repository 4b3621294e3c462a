/*
 * Revit command that loads the shared global state, starts the controller on the active document,
 * and opens a modal ModifyFamilyNameForm built on the first RevitData of the current model.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCModel;
using Autodesk.Revit.DB;

namespace Revit2GFCControls
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class ModifyFamilyTypeNameCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document curDoc = commandData.Application.ActiveUIDocument.Document;
            //加载全局变量
            Global.Current().Init(string.Empty);

            // Start is called before the form is built, and the form indexes entry 0 of the
            // model's data collection, so that collection must hold an entry by then.
            RevitController.Start(curDoc, true);

            ModifyFamilyNameForm mForm = new ModifyFamilyNameForm(RevitModel.Current().RevitDataCollection[0]);
            // ShowDialog blocks, so Succeeded is returned only after the form closes, whatever was
            // done in it.
            mForm.ShowDialog();

            return Result.Succeeded;
        }
    }
}
