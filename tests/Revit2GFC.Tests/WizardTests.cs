using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCControls.NavigationPage;
using Revit2GFCControls.Public;
using Revit2GFCCore;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The project-setup wizard's pages and what its Finish stores (WizardFrom.exportBtn_Click:
    /// the pages' settings, then DocStorager.WriteUniversalExtendData). Each test opens a copy of
    /// Models/AnalyzerModel.json (levels 1F and 2F, a wall, a slab, a beam, a column and a door),
    /// starts the controller as WizardUICmd does, saves, and reads the document back.
    /// </summary>
    public class WizardTests
    {
        internal static Document OpenCopy(out string path)
        {
            path = TestModels.OpenCopy("AnalyzerModel.json").PathName;
            return Open(path);
        }

        internal static Document Open(string path)
        {
            Document doc = TestModels.Open(path);
            TestModels.InitWorkPath();
            // Init joins the image folder with a backslash, which Mono's native image loader
            // does not map as its file API does.
            Global.Current().ImgPath = Path.Combine(TestModels.WorkPath, "Image") + "/";
            RevitController.Start(doc, true);
            return doc;
        }

        /// <summary>The storage write of the wizard's Finish, then the document saved and opened again.</summary>
        internal static void FinishAndReopen(Document doc, string path)
        {
            RevitModel.Current().IsFirstSetProject = false;
            RevitModel.Current().DocumentChanged = false;
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
            doc.Save();
            Open(path);
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ProjectDetailsPageStoresTheProjectDetails()
        {
            Document doc = OpenCopy(out string path);
            Step0 page = new Step0();
            page.Step0_Load(page, EventArgs.Empty);
            Find<TextBox>(page, "txtProjectName").Text = "教学楼";
            Find<TextBox>(page, "txtEavesHeight").Text = "23.5";
            Assert.True(page.InfoValidation());
            page.ProjectInfoSetting();
            FinishAndReopen(doc, path);

            var stored = RevitModel.Current().DocStorager.GetProjectSetInfo();
            Assert.Equal("教学楼", stored["ProjectName"]);
            Assert.Equal("23.5", stored["EavesHeight"]);
            Assert.False(RevitModel.Current().DocStorager.GetIsFirstOpen());
        }

        /// <summary>
        /// A project saved by an earlier version, open in the same session, has loaded the store's
        /// schema with other fields under the GUID the store uses.
        /// </summary>
        [Fact]
        public void FinishStoresTheProjectDetailsWhileTheStoreSchemaIsLoadedWithOtherFields()
        {
            Guid storeGuid = new Guid("BA4B0B0C-3FDB-49D7-A08D-4793E1CC344D");
            if (Schema.Lookup(storeGuid) != null) Schema.EraseSchemaAndAllEntities(Schema.Lookup(storeGuid), false);
            SchemaBuilder older = new SchemaBuilder(storeGuid).SetSchemaName("文档数据库");
            older.AddSimpleField("工程设置", typeof(string));
            older.Finish();
            try
            {
                Document doc = OpenCopy(out string path);
                Step0 page = new Step0();
                page.Step0_Load(page, EventArgs.Empty);
                Find<TextBox>(page, "txtProjectName").Text = "教学楼";
                page.ProjectInfoSetting();
                FinishAndReopen(doc, path);

                Assert.Equal("教学楼", RevitModel.Current().DocStorager.GetProjectSetInfo()?["ProjectName"]);
            }
            finally
            {
                Schema.EraseSchemaAndAllEntities(Schema.Lookup(storeGuid), false);
            }
        }

        [Fact]
        public void FloorPageStoresTheLevelTypeAndTheChosenLevels()
        {
            Document doc = OpenCopy(out string path);
            Step1 page = new Step1();
            page.Step1_Load(page, EventArgs.Empty);
            ComboBox levelType = Find<ComboBox>(page, "cboElevType");
            levelType.SelectedIndex = levelType.Items.IndexOf("建筑标高");
            Assert.True(page.FirstFloorValidation());
            FinishAndReopen(doc, path);

            Assert.Equal("建筑标高", RevitModel.Current().DocStorager.GetFloorType());
            var chosen = RevitModel.Current().DocStorager.GetChooseRFloor();
            Assert.Equal(2, chosen.Count(x => x.Value));
        }

        /// <summary>Models/Levels.json: one building-only and one structural-only level.</summary>
        [Fact]
        public void FloorPageStillOffersEveryLevelTypeWhenReloadedAfterOneIsChosen()
        {
            Open(TestModels.OpenCopy("Levels.json").PathName);
            Step1 page = new Step1();
            page.Step1_Load(page, EventArgs.Empty);
            ComboBox levelType = Find<ComboBox>(page, "cboElevType");
            levelType.SelectedIndex = levelType.Items.IndexOf("结构标高");

            // What DoShow does when the project settings changed while the page was hidden.
            page.Step1_Load(page, EventArgs.Empty);

            Assert.Equal(new object[] { "结构标高", "建筑标高", "全部标高" }, levelType.Items.Cast<object>());
        }

        [Fact]
        public void FloorOwnershipPageStoresEachElementOnItsFloor()
        {
            Document doc = OpenCopy(out string path);
            Step1 floors = new Step1();
            floors.Step1_Load(floors, EventArgs.Empty);
            Step3 page = new Step3();
            page.ConfirmOperation();
            FinishAndReopen(doc, path);

            var belong = RevitModel.Current().DocStorager.GetFloorBelongData()[-1];
            var wallFloors = belong.Where(x => x.Value.Contains(100)).Select(x => x.Key.Elevation).ToList();
            Assert.Equal(new[] { 0.0 }, wallFloors);
            Assert.Contains(belong, x => x.Value.Contains(104));
        }
    }
}
