/*
 * External command that reads the Revit application and the active document from the command data,
 * then reports success without further work.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Revit2GFCCore;
namespace Revit2GFCControls
{
    /// <summary>
    /// In manual transaction mode Revit opens no transaction for this command, so any model change
    /// added here must open and commit its own.
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class ShowReport : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
        Autodesk.Revit.UI.ExternalCommandData commandData,
        ref string message,
        Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application applicationForAll = uiapp.Application;
            Document revitDoc = uiapp.ActiveUIDocument.Document;

            
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
