/*
 * Test command that initialises the Global settings from a fixed build directory, then runs
 * RevitController.Start on the active document and reports success.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Revit2GFCCore;
namespace Revit2GFCControls
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class TestModelCheckForm : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
        Autodesk.Revit.UI.ExternalCommandData commandData,
        ref string message,
        Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application applicationForAll = uiapp.Application;
            Document revitDoc = uiapp.ActiveUIDocument.Document;

            // Global is initialised before RevitController.Start runs, and this absolute directory
            // resolves only on a machine that has that folder.
            Global.Current().Init("E:\\Work\\Branch\\4.2.1_GMP\\Revit_AddIn_For_GMP_4.0.0\\Revit2GFC\\build\\disk");
            RevitController.Start(revitDoc, true);
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
