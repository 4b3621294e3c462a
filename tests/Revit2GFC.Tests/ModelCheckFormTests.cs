using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// ModelCheckForm, the dialog the model-check button opens before the check of ModelCheckTests
    /// runs: its 检查 button narrows each model's selection to the floors chosen on the left.
    /// Models/ModelCheckModel.json has all of its elements on level 1F; here a plan view of 2F
    /// (level 2) is made its active view.
    /// </summary>
    public class ModelCheckFormTests
    {
        [Fact]
        public void InAPlanView_TheDefaultCurrentLevelChecksOnlyThatLevelsFloor()
        {
            string path = TestModels.OpenCopy("ModelCheckModel.json").PathName;
            File.WriteAllText(path, File.ReadAllText(path).Replace("\"elements\": [", "\"activeView\": 200, \"elements\": [ { \"id\": 200, \"class\": \"ViewPlan\", \"name\": \"2F\", \"level\": 2 },"));
            WizardTests.Open(path);
            // The project setup: the floor pages, and what the conversion page stores for each type.
            Step1 floors = new Step1();
            floors.Step1_Load(floors, EventArgs.Empty);
            new Step3().ConfirmOperation();
            RevitData data = RevitModel.Current().CurRevitData;
            foreach (var type in data.NORMERIXTypeTable)
            {
                data.ElementTransData[type.Key] = new ElementTransInfo { NormerixCategory = type.Value, NormerixType = type.Value };
            }

            ModelCheckForm form = new ModelCheckForm();
            form.Show();
            form.Controls.Find("btnCheck", true).OfType<Button>().Single().PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Empty(data.SelectElement);
        }
    }
}
