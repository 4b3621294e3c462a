using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The family-rename command (changeFamilyName): after Global.Init and RevitController.Start it
    /// opens ModifyFamilyNameForm on the model's data. The rows ticked take the replacement and the
    /// suffix, and 完成 renames their types in the document. Models/AnalyzerModel.json holds the
    /// types 10 "剪力墙 150", 11 "平板 150" and 25 "门 M0921", among others.
    /// </summary>
    public class ModifyFamilyNameFormTests
    {
        [Fact]
        public void TickedTypesTakeTheReplacementAndTheSuffix_AndFinishRenamesThemInTheDocument()
        {
            TestModels.InitWorkPath();
            Document doc = TestModels.OpenCopy("AnalyzerModel.json");
            RevitController.Start(doc, true);
            ModifyFamilyNameForm form = new ModifyFamilyNameForm(RevitModel.Current().RevitDataCollection[0]);
            form.Show();
            foreach (ListViewItem item in form.Controls.OfType<ListView>().Single().Items)
            {
                item.Checked = item.Text == "门 M0921" || item.Text == "平板 150";
            }
            // The boxes in their order on the form: find, replace with, prefix, suffix.
            TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
            boxes[0].Text = "M0921";
            boxes[1].Text = "M1021";
            boxes[3].Text = "-B";
            foreach (string button in new[] { "替换", "加后缀", "完成" })
            {
                form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            }

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(new[] { "剪力墙 150", "平板 150-B", "门 M1021-B" }, new[] { 10, 11, 25 }.Select(id => doc.GetElement(new ElementId(id)).Name));
        }
    }
}
