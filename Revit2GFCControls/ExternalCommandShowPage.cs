/*
 * Revit command behind the ribbon button added at startup; Execute reports success without reading
 * or changing the document or the UI.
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
    public class ExternalCommandShowPage : IExternalCommand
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
