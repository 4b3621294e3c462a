using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelCheck;
using Revit2GFCControls;
using Revit2GFCControls.Public;
using Revit2GFCControls.Test;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.DataStorager;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitAnalyzer;
using RevitExport.FENSALIX;
using RevitExport.FENSALIX.ExportFoundation;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The export as ExportCommand runs it after sign-in (ExportVisibleCommand: with ExportAll =
    /// false): the export dialog, built from the stored project setup, fills each RevitData's
    /// SelectElement when its 导出 is pressed; GfcModelExporter.Export writes the project,
    /// building, floors, axis grid and columns, ModelAnalysisEngine.Analysis fills GDatabase,
    /// GfcExporter.Export writes the analysed walls, beams, slab, door and window into the same
    /// .gfc2, and saveData stores the export report. Models/Export.json holds levels 1F (0) and 2F
    /// (10 ft), grids 1, 2 and A, B, a shear wall, a frame column and a beam on each floor, a slab,
    /// a door and a window in the 1F wall, and a washbasin, whose category the configuration does
    /// not collect. The project setup the user does first is made by the wizard's automatic run
    /// (AutoExport.Auto_Export): project details, floors from the levels, each type's conversion,
    /// each element's floor, stored in the document (the wizard's conversion page holds WPF).
    /// </summary>
    public class ExportTests : IClassFixture<ExportTests.ExportedFile>
    {
        /// <summary>One line of the file: #Id=Type(Name=value,...); values as written.</summary>
        public class GfcEntity
        {
            public int Id;
            public string Type;
            public Dictionary<string, string> Attrs = new Dictionary<string, string>();
        }

        /// <summary>The model set up, then exported whole.</summary>
        public class ExportedFile
        {
            public readonly Document Doc = SetUpProject();
            public readonly Dictionary<int, GfcEntity> Entities;

            public ExportedFile()
            {
                // The add-in started: its ribbon holds the report menu the export enables.
                Assert.Equal(Result.Succeeded, AddIn.Started);
                Entities = Export(Doc, true);
            }
        }

        private static Document SetUpProject(string model = "Export.json")
        {
            Document doc = TestModels.OpenCopy(model);
            TestModels.InitWorkPath();
            RevitController.Start(doc, true);
            new AutoExport().Auto_Export();
            return doc;
        }

        /// <summary>ExportCommand.saveData, after the stages: the export report and the analysis results stored.</summary>
        private static void SaveData(Document doc)
        {
            typeof(global::Revit2GFCUI.ExportCommand).GetMethod("saveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new global::Revit2GFCUI.ExportCommand(), new object[] { doc });
        }

        /// <summary>ExportCommand after sign-in, its dialog's 导出 pressed and a file chosen: the entities written.</summary>
        private static Dictionary<int, GfcEntity> Export(Document doc, bool exportAll)
        {
            TestModels.InitWorkPath();
            RevitController.Start(doc, true);
            ExportFrm form = new ExportFrm(exportAll);
            Assert.True(form.HasData());
            form.Show();
            ((Button)form.Controls.Find("m_exportBtn", true).Single()).PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gfc2");
            string productType = RevitModel.Current().ProductType;
            GfcModelExporter modelExporter = new GfcModelExporter(path, productType, false);
            modelExporter.startTime = DateTime.Now;
            modelExporter.Export();
            TempPassValueClass tempData = modelExporter.PassValueClass;
            ExportProgressBar progressBar = ExportProgressBar.instanceSingle();
            progressBar.SetMin(0);
            new ModelAnalysisEngine(new ProgessBarDelegate(progressBar.SetMax, p => progressBar.UpdateProgressBar(p, ""), () => { })).Analysis();
            GfcExporter exporter = new GfcExporter(path, productType, false);
            exporter.PassValueClass = tempData;
            exporter.Export(GDatabase.Instance());
            SaveData(doc);

            var entities = new Dictionary<int, GfcEntity>();
            string[] lines = File.ReadAllLines(path);
            Assert.Equal("FILE_SCHEMA('GFC2X0');", lines[0]);
            foreach (string line in lines.Skip(2))
            {
                Match m = Regex.Match(line, @"^#(\d+)=(\w+)\((.*)\);$");
                GfcEntity entity = new GfcEntity { Id = int.Parse(m.Groups[1].Value), Type = m.Groups[2].Value };
                foreach (Match a in Regex.Matches(m.Groups[3].Value, @"(\w+)=('[^']*'|\([^)]*\)|[^,]*)"))
                {
                    entity.Attrs[a.Groups[1].Value] = a.Groups[2].Value;
                }
                entities[entity.Id] = entity;
            }
            File.Delete(path);
            return entities;
        }

        private readonly ExportedFile _file;
        private Dictionary<int, GfcEntity> _entities;

        public ExportTests(ExportedFile file)
        {
            _file = file;
            _entities = file.Entities;
        }

        private string Text(string attr)
        {
            return _entities[int.Parse(attr)].Attrs["Value"].Trim('\'');
        }

        private IEnumerable<GfcEntity> OfType(string type)
        {
            return _entities.Values.Where(e => e.Type == type);
        }

        /// <summary>The object an aggregation relation puts this entity under.</summary>
        private GfcEntity Owner(GfcEntity entity)
        {
            GfcEntity relation = OfType("NGfc2RelAggregates").Single(r => r.Attrs["RelatedObjects"].Trim('(', ')').Split(',').Contains(entity.Id.ToString()));
            return _entities[int.Parse(relation.Attrs["RelatingObject"])];
        }

        private string[] LineOf(GfcEntity shape)
        {
            GfcEntity line = _entities[int.Parse(shape.Attrs["Line"])];
            return new[] { "StartPt", "EndPt" }.Select(p => _entities[int.Parse(line.Attrs[p])]).Select(v => v.Attrs["X"] + "," + v.Attrs["Y"]).ToArray();
        }

        /// <summary>The entities placed by a shape, but the axis grid.</summary>
        private List<GfcEntity> Placed()
        {
            return _entities.Values.Where(e => e.Type != "NGfc2CartesianAxisGrid" && e.Attrs.ContainsKey("Shape")).ToList();
        }

        private string Describe(GfcEntity placed)
        {
            return placed.Type + " " + Text(placed.Attrs["Name"]) + " " + Text(Owner(placed).Attrs["Name"]);
        }

        [Fact]
        public void Export_WritesProjectBuildingFloorsGridAndEachElementOnItsFloorWithItsShape()
        {
            GfcEntity project = Assert.Single(OfType("NGfc2Project"));
            GfcEntity building = Assert.Single(OfType("NGfc2Building"));
            Assert.Same(project, Owner(building));
            Dictionary<string, GfcEntity> floors = OfType("NGfc2Floor").ToDictionary(f => Text(f.Attrs["Name"]));
            Assert.Same(building, Owner(floors["1F"]));
            Assert.Same(building, Owner(floors["2F"]));
            Assert.Equal(".T.", floors["1F"].Attrs["FirstFloorFlag"]);

            GfcEntity grid = Assert.Single(OfType("NGfc2CartesianAxisGrid"), g => g.Attrs.ContainsKey("Shape"));
            Assert.Same(floors["1F"], Owner(grid));
            Func<string, string[]> axisNames = list => grid.Attrs[list].Trim('(', ')').Split(',').Select(i => Text(_entities[int.Parse(i)].Attrs["AxisNo"])).ToArray();
            Assert.Equal(new[] { "1", "2" }, axisNames("XKJ"));
            Assert.Equal(new[] { "A", "B" }, axisNames("ZJS"));

            // Each element once: the entity placed by its shape, on its floor.
            var expected = new[]
            {
                new { Type = "NGfc2ForceNormalWall", Name = "剪力墙 150", Floor = "1F", Shape = "NGfc2LineShape" },
                new { Type = "NGfc2ForceNormalWall", Name = "剪力墙 150", Floor = "2F", Shape = "NGfc2LineShape" },
                new { Type = "NGfc2PointColumn", Name = "框架柱 450x450", Floor = "1F", Shape = "NGfc2PointShape" },
                new { Type = "NGfc2PointColumn", Name = "框架柱 450x450", Floor = "2F", Shape = "NGfc2PointShape" },
                new { Type = "NGfc2LineBeam", Name = "框架梁 300x600", Floor = "1F", Shape = "NGfc2SectionLineShape" },
                new { Type = "NGfc2LineBeam", Name = "框架梁 300x600", Floor = "2F", Shape = "NGfc2SectionLineShape" },
                new { Type = "NGfc2FaceSlab", Name = "平板 150", Floor = "1F", Shape = "NGfc2FaceShape" },
                new { Type = "NGfc2Door", Name = "门 M0921", Floor = "1F", Shape = "NGfc2SolidShape" },
                new { Type = "NGfc2Window", Name = "窗 C1515", Floor = "1F", Shape = "NGfc2SolidShape" },
            };
            List<GfcEntity> placed = Placed();
            Assert.Equal(expected.Select(e => e.Type + " " + e.Name + " " + e.Floor).OrderBy(s => s), placed.Select(Describe).OrderBy(s => s));
            foreach (var e in expected)
            {
                GfcEntity entity = placed.Single(p => Describe(p) == e.Type + " " + e.Name + " " + e.Floor);
                Assert.Equal(e.Shape, _entities[int.Parse(entity.Attrs["Shape"])].Type);
            }

            // Lines in millimetres: the walls along y = 0, the beams along y = 10 ft, 20 ft long.
            foreach (string type in new[] { "NGfc2ForceNormalWall", "NGfc2LineBeam" })
            {
                string y = type == "NGfc2LineBeam" ? "3048" : "0";
                foreach (GfcEntity entity in placed.Where(p => p.Type == type))
                {
                    Assert.Equal(new[] { "0," + y, "6096," + y }, LineOf(_entities[int.Parse(entity.Attrs["Shape"])]));
                }
            }

            // The door and the window sit in the 1F wall.
            GfcEntity wall = placed.Single(p => p.Type == "NGfc2ForceNormalWall" && Owner(p) == floors["1F"]);
            foreach (GfcEntity opening in placed.Where(p => p.Type == "NGfc2Door" || p.Type == "NGfc2Window"))
            {
                Assert.Contains(OfType("NGfc2RelNests"), r => r.Attrs["RelatingObject"] == wall.Id.ToString() && r.Attrs["RelatedObjects"] == "(" + opening.Id + ")");
            }
        }

        /// <summary>
        /// Models/SlantedWalls.json holds two slanted brick walls, of interior (0) and exterior (1)
        /// function. A slanted wall has no side faces along its orientation, so the analysis
        /// keeps it whole and NGfcBrickWallExporter writes it as a solid, with its inner/outer flag.
        /// </summary>
        [Fact]
        public void Export_WritesASolidBrickWallsInnerOuterFlagFromItsFunction()
        {
            _entities = Export(SetUpProject("SlantedWalls.json"), true);
            var flags = Placed().Where(p => p.Type == "NGfc2BrickWall").ToDictionary(w => Text(w.Attrs["Name"]), w => w.Attrs.TryGetValue("InnerOuterFlag", out string f) ? f : null);
            Assert.Equal(new Dictionary<string, string> { { "砌体内墙 200", ".NGfc2InnerOuterFlag_Inner." }, { "砌体外墙 200", ".NGfc2InnerOuterFlag_Outter." } }, flags);
        }

        /// <summary>
        /// Models/CurtainWalls.json holds two straight curtain walls, of interior (0) and exterior
        /// (1) function; each is written as a line curtain wall with its inner/outer flag.
        /// </summary>
        [Fact]
        public void Export_WritesALineCurtainWallsInnerOuterFlagFromItsFunction()
        {
            _entities = Export(SetUpProject("CurtainWalls.json"), true);
            var flags = Placed().Where(p => p.Type == "NGfc2LineCurtainWall").ToDictionary(w => Text(w.Attrs["Name"]), w => w.Attrs.TryGetValue("InnerOuterFlag", out string f) ? f : null);
            Assert.Equal(new Dictionary<string, string> { { "幕墙内墙 150", ".NGfc2InnerOuterFlag_Inner." }, { "幕墙外墙 150", ".NGfc2InnerOuterFlag_Outter." } }, flags);
        }

        /// <summary>
        /// Models/ShearWalls.json holds two straight shear walls, of interior (0) and exterior (1)
        /// function; each is written as a line shear wall with its inner/outer flag.
        /// </summary>
        [Fact]
        public void Export_WritesALineShearWallsInnerOuterFlagFromItsFunction()
        {
            _entities = Export(SetUpProject("ShearWalls.json"), true);
            var flags = Placed().Where(p => p.Type == "NGfc2ForceNormalWall").ToDictionary(w => Text(w.Attrs["Name"]), w => w.Attrs.TryGetValue("InnerOuterFlag", out string f) ? f : null);
            Assert.Equal(new Dictionary<string, string> { { "剪力墙内墙 150", ".NGfc2InnerOuterFlag_Inner." }, { "剪力墙外墙 150", ".NGfc2InnerOuterFlag_Outter." } }, flags);
        }

        /// <summary>An integer parameter, such as the exterior wall type's function (1), is written as it is.</summary>
        [Fact]
        public void OutputPara_WritesAnIntegerParameterUnscaled()
        {
            Element wallType = TestModels.OpenCopy("SlantedWalls.json").GetElement(new ElementId(11));
            Assert.Equal("1", ExportUtils.OutputPara(wallType, BuiltInParameter.FUNCTION_PARAM));
        }

        [Fact]
        public void Export_LeavesOutElementsOfACategoryTheConfigurationDoesNotCollect()
        {
            Assert.Contains(OfType("NGfc2String"), s => s.Attrs["Value"] == "'门 M0921'");
            Assert.DoesNotContain(OfType("NGfc2String"), s => s.Attrs["Value"] == "'洗脸盆 600'");
        }

        /// <summary>
        /// With no project setup stored the dialog has no data, and the command asks for the setup
        /// instead of exporting.
        /// </summary>
        [Fact]
        public void ExportDialogHasNoDataBeforeProjectSetup()
        {
            TestModels.InitWorkPath();
            RevitController.Start(TestModels.OpenCopy("Export.json"), true);
            Assert.False(new ExportFrm(true).HasData());
        }

        /// <summary>
        /// Export visible elements: the window and the 2F beam, hidden in the active view, are
        /// left out, the window's type is not offered in the dialog, and the choice the export of
        /// all elements remembers is not overwritten.
        /// </summary>
        [Fact]
        public void ExportVisible_LeavesOutTheElementsHiddenInTheActiveView()
        {
            List<string> all = Placed().Select(Describe).ToList();
            Document doc = SetUpProject();
            Transaction t = new Transaction(doc, "hide");
            t.Start();
            doc.ActiveView.HideElements(new[] { new ElementId(105), new ElementId(112) });
            t.Commit();

            _entities = Export(doc, false);

            Assert.Equal(all.Where(p => p != "NGfc2Window 窗 C1515 1F" && p != "NGfc2LineBeam 框架梁 300x600 2F").OrderBy(p => p), Placed().Select(Describe).OrderBy(p => p));
            Assert.Null(RevitModel.Current().DocStorager.GetExportElementData());
            Func<TreeNodeCollection, IEnumerable<string>> texts = null;
            texts = nodes => nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(texts(n.Nodes)));
            List<string> offered = texts(((TreeView)new ExportFrm(false).Controls.Find("m_elementTree", true).Single()).Nodes).ToList();
            Assert.Contains("门 M0921", offered);
            Assert.DoesNotContain("窗 C1515", offered);
        }

        /// <summary>
        /// Export reports: the export stores its report (the counts of each kind exported and the
        /// failures), which the report commands read back by number and the report menu offers;
        /// the document keeps the last three, so a fourth replaces the oldest.
        /// </summary>
        [Fact]
        public void Export_StoresItsReport_TheMenuOffersTheLastThree()
        {
            RevitController.Start(_file.Doc, false);
            DocumentStoragerMananger storage = RevitModel.Current().DocStorager;
            JavaScriptSerializer json = new JavaScriptSerializer();
            var counts = json.Deserialize<SortedDictionary<string, Dictionary<string, int>>>(storage.GetExportReportNum());
            var results = json.Deserialize<List<List<CheckResult>>>(storage.GetExportReportData());
            var exported = new Dictionary<string, int> { { "直线轴网", 1 }, { "柱(点式)", 2 }, { "剪力墙", 2 }, { "楼层框架梁", 2 }, { "平板", 1 }, { "门", 1 }, { "窗", 1 } };
            Assert.Equal(exported, counts.Values.Single());
            Assert.Empty(results.Single());
            ExportReportUtil.ReportRibbonChange(_file.Doc);
            Assert.True(MenuData.ExportReport.Item.Enabled);
            Assert.Equal(new[] { true, false, false }, new[] { MenuData.ExportReport1, MenuData.ExportReport2, MenuData.ExportReport3 }.Select(d => d.Item.Visible));
            Assert.Equal(counts.Keys.Single(), MenuData.ExportReport1.Item.ToolTip);

            string[] older = { "2020-01-01 08:00:00", "2020-01-02 08:00:00", "2020-01-03 08:00:00" };
            storage.SetExportReportNum(json.Serialize(older.ToDictionary(d => d, d => exported)));
            storage.SetExportReportData(json.Serialize(older.Select(d => new List<CheckResult>())));
            SaveData(_file.Doc);
            ExportReportUtil.ReportRibbonChange(_file.Doc);

            counts = json.Deserialize<SortedDictionary<string, Dictionary<string, int>>>(storage.GetExportReportNum());
            Assert.Equal(older.Skip(1), counts.Keys.Take(2));
            Assert.Equal(3, json.Deserialize<List<List<CheckResult>>>(storage.GetExportReportData()).Count);
            Assert.Equal(counts.Keys, new[] { MenuData.ExportReport1, MenuData.ExportReport2, MenuData.ExportReport3 }.Where(d => d.Item.Visible).Select(d => d.Item.ToolTip));
        }
    }
}
