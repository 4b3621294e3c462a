/*
 * Revit external command that loads the shared global state and the configuration, then opens the
 * about window and reports success.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Revit2GFCCore;

namespace Revit2GFCControls
{
    /// <summary>
    /// With manual transaction mode Revit opens no transaction for this command, so nothing here
    /// may change the model without starting one.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class AboutCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document curDoc = commandData.Application.ActiveUIDocument.Document;
            //加载全局变量
            Global.Current().Init(string.Empty);

            ConfigUtil.ReadConfig("");


            // The form is obtained through GetInstance instead of a constructor, and Show is
            // modeless, so Execute returns Succeeded while the window can stay open.
            AboutRevit2GFC aboutForm = AboutRevit2GFC.GetInstance();      
            aboutForm.Show();

            return Result.Succeeded;
        }
    }
}
