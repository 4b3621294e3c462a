/*
 * Runs as a Revit external command that loads every element of the active document, marks them all
 * as selected and writes them to a GFC2 file the user picks.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Revit2GFCCore;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 导出当前文档的全部图元到用户选择的GFC2文件
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class ExportTest : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
           ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // The settings root is the folder two levels above the assembly file: the first Parent
            // is the folder holding it, the second is that folder's parent.
            Global.Current().Init(new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.Parent.FullName);
            RevitController.Start(doc, true);
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                data.SelectElement.AddRange(data.Elements);
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = RevitController.GetDocName(doc) + ".gfc2";
            saveFileDialog.Filter = "gfc2 files(*.gfc2)|*.gfc2|All files(*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                new GfcExporter().Export(saveFileDialog.FileName, false);
            }
            // Cancelling the dialog exports nothing but still reports success.
            return Result.Succeeded;
        }
    }
}
