/*
 * Revit external command whose Execute returns success at once, without touching the document.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Threading;
using Revit2GFCModel;
using Revit2GFCCore;
using Revit2GFCControls.NavigationPage;

namespace Revit2GFCControls
{
    /// <summary>
    /// In manual transaction mode, any edit added to Execute must run inside a Transaction that the
    /// command opens itself.
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class TestDock : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}
