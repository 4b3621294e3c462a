using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// Command entry point that performs no work and always reports success.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class ExportTest : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
           ref string message, ElementSet elements)
        {
           return Result.Succeeded;
        }
    }
}
