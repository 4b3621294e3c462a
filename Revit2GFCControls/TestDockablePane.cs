/*
 * External command that stores the active document in an instance field and reports success.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Threading;

namespace Revit2GFCControls
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class TestDockablePane : IExternalCommand
    {
        /// <summary>
        /// Set on each Execute from the active UI document, replacing the value from any earlier
        /// run of this instance.
        /// </summary>
        private Document m_Doc;
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;

            Autodesk.Revit.ApplicationServices.Application applicationForAll = uiapp.Application;

            m_Doc = uiapp.ActiveUIDocument.Document;

            return Result.Succeeded;
        }
    }
}
