/*
 * Revit command that loads the shared global state, starts the controller on the active document
 * and shows the wizard window modally.
 */
using Microsoft.CSharp;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows;
using Revit2GFCCore;
using Autodesk.Revit.Attributes;

namespace Revit2GFCControls
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so any model
    /// edits made from the wizard need transactions of their own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Journaling(Autodesk.Revit.Attributes.JournalingMode.UsingCommandData)]
    public class WizardUICmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            Document curDoc = commandData.Application.ActiveUIDocument.Document;
            //加载全局变量
            
            Global.Current().Init(string.Empty);

            // Called with the same arguments as in ModifyFamilyTypeNameCmd, before the wizard is
            // shown.
            Revit2GFCCore.RevitController.Start(curDoc, true);

            // ShowDialog blocks until the wizard closes; its result is discarded and Succeeded is
            // returned either way.
            new NavigationPage.WizardFrom().ShowDialog();
            return Result.Succeeded;
        }
    }

}
