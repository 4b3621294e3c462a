using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitAnalyzer;
using RevitExport.FENSALIX;
using RevitExport.FENSALIX.ExportFoundation;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The export as ExportCommand runs it after sign-in and its dialogs: GfcModelExporter.Export
    /// writes the project, building, floors, axis grid and columns, ModelAnalysisEngine.Analysis
    /// fills GDatabase, and GfcExporter.Export writes the analysed walls, beams, slab, door and
    /// window into the same .gfc2 and closes it. Models/Export.json holds levels 1F (0) and 2F
    /// (10 ft), grids 1, 2 and A, B, a shear wall, a frame column and a beam on each floor, a slab,
    /// a door and a window in the 1F wall, and a washbasin, whose category the configuration does
    /// not collect. The project setup the user does first is made as the wizard's automatic run
    /// does it: floors from the levels, the floor of each element, the parent-child table, stored
    /// in the document.
    /// </summary>
    public class ExportTests : IClassFixture<ExportTests.ExportedFile>
    {
        private static readonly string TestDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));

        /// <summary>One line of the file: #Id=Type(Name=value,...); values as written.</summary>
        public class GfcEntity
        {
            public int Id;
            public string Type;
            public Dictionary<string, string> Attrs = new Dictionary<string, string>();
        }

        public class ExportedFile
        {
            public readonly Dictionary<int, GfcEntity> Entities = new Dictionary<int, GfcEntity>();
            public readonly string[] Lines;

            public ExportedFile()
            {
                Document doc = Autodesk.Revit.ApplicationServices.Application.Current.OpenDocumentFile(Path.Combine(TestDir, "Models", "Export.json"));
                Global.Current().Init(Path.Combine(TestDir, "..", "..", "install"));
                RevitController.Start(doc, true);
                SetUpProject();
                RevitController.Start(doc, true);
                foreach (RevitData data in RevitModel.Current().RevitDataCollection)
                {
                    data.SelectElement.Clear();
                    data.SelectElement.AddRange(data.Elements);
                }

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

                Lines = File.ReadAllLines(path);
                foreach (string line in Lines.Skip(2))
                {
                    Match m = Regex.Match(line, @"^#(\d+)=(\w+)\((.*)\);$");
                    GfcEntity entity = new GfcEntity { Id = int.Parse(m.Groups[1].Value), Type = m.Groups[2].Value };
                    foreach (Match a in Regex.Matches(m.Groups[3].Value, @"(\w+)=('[^']*'|\([^)]*\)|[^,]*)"))
                    {
                        entity.Attrs[a.Groups[1].Value] = a.Groups[2].Value;
                    }
                    Entities[entity.Id] = entity;
                }
                File.Delete(path);
            }

            /// <summary>What the project-setup wizard saves: floors, floor belonging, parent-child table.</summary>
            private static void SetUpProject()
            {
                FloorModel floors = FloorModel.Current();
                floors.BuildRFloor(RevitController.GetDocLinkIds());
                floors.UpdateCurSelectState(floors.RFloors.OrderByDescending(f => f.Elevation).ToList());
                floors.BuildGFloor();
                floors.GFloors.OrderBy(f => Math.Abs(f.Elevation)).First().FirstFloor = true;
                GFloorManager.Instance().Init(floors.GFloors);
                ParentChildShip.Current().BuildParentChildShip(RevitModel.Current().RevitDataCollection);
                foreach (RevitData data in RevitModel.Current().RevitDataCollection)
                {
                    data.FloorBelongTable.Clear();
                    foreach (GFloor floor in floors.GFloors)
                    {
                        data.FloorBelongTable[floor] = new HashSet<int>();
                    }
                    foreach (Element element in data.SymbolTable.Values.SelectMany(s => s))
                    {
                        foreach (GFloor floor in GfcFloorRangeManager.GetRanges(element, data, 0.5))
                        {
                            data.FloorBelongTable[floor].Add(element.Id.IntegerValue);
                        }
                    }
                }
                RevitModel.Current().DocStorager.SetFloorBelongData();
                floors.WriteFloorSetInfoStorage("全部标高");
                RevitModel.Current().DocStorager.WriteUniversalExtendData();
            }
        }

        private readonly ExportedFile _file;

        public ExportTests(ExportedFile file)
        {
            _file = file;
        }

        private string Text(string attr)
        {
            return _file.Entities[int.Parse(attr)].Attrs["Value"].Trim('\'');
        }

        private IEnumerable<GfcEntity> OfType(string type)
        {
            return _file.Entities.Values.Where(e => e.Type == type);
        }

        /// <summary>The object an aggregation relation puts this entity under.</summary>
        private GfcEntity Owner(GfcEntity entity)
        {
            GfcEntity relation = OfType("NGfc2RelAggregates").Single(r => r.Attrs["RelatedObjects"].Trim('(', ')').Split(',').Contains(entity.Id.ToString()));
            return _file.Entities[int.Parse(relation.Attrs["RelatingObject"])];
        }

        private string[] LineOf(GfcEntity shape)
        {
            GfcEntity line = _file.Entities[int.Parse(shape.Attrs["Line"])];
            return new[] { "StartPt", "EndPt" }.Select(p => _file.Entities[int.Parse(line.Attrs[p])]).Select(v => v.Attrs["X"] + "," + v.Attrs["Y"]).ToArray();
        }

        [Fact]
        public void Export_WritesProjectBuildingFloorsGridAndEachElementOnItsFloorWithItsShape()
        {
            Assert.Equal("FILE_SCHEMA('GFC2X0');", _file.Lines[0]);
            GfcEntity project = Assert.Single(OfType("NGfc2Project"));
            GfcEntity building = Assert.Single(OfType("NGfc2Building"));
            Assert.Same(project, Owner(building));
            Dictionary<string, GfcEntity> floors = OfType("NGfc2Floor").ToDictionary(f => Text(f.Attrs["Name"]));
            Assert.Same(building, Owner(floors["1F"]));
            Assert.Same(building, Owner(floors["2F"]));
            Assert.Equal(".T.", floors["1F"].Attrs["FirstFloorFlag"]);

            GfcEntity grid = Assert.Single(OfType("NGfc2CartesianAxisGrid"), g => g.Attrs.ContainsKey("Shape"));
            Assert.Same(floors["1F"], Owner(grid));
            Func<string, string[]> axisNames = list => grid.Attrs[list].Trim('(', ')').Split(',').Select(i => Text(_file.Entities[int.Parse(i)].Attrs["AxisNo"])).ToArray();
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
            List<GfcEntity> placed = _file.Entities.Values.Where(e => e.Type != "NGfc2CartesianAxisGrid" && e.Attrs.ContainsKey("Shape")).ToList();
            Assert.Equal(expected.Length, placed.Count);
            foreach (var e in expected)
            {
                GfcEntity entity = Assert.Single(placed, p => p.Type == e.Type && Text(p.Attrs["Name"]) == e.Name && Owner(p) == floors[e.Floor]);
                Assert.Equal(e.Shape, _file.Entities[int.Parse(entity.Attrs["Shape"])].Type);
            }

            // Lines in millimetres: the walls along y = 0, the beams along y = 10 ft, 20 ft long.
            foreach (string type in new[] { "NGfc2ForceNormalWall", "NGfc2LineBeam" })
            {
                string y = type == "NGfc2LineBeam" ? "3048" : "0";
                foreach (GfcEntity entity in placed.Where(p => p.Type == type))
                {
                    Assert.Equal(new[] { "0," + y, "6096," + y }, LineOf(_file.Entities[int.Parse(entity.Attrs["Shape"])]));
                }
            }

            // The door and the window sit in the 1F wall.
            GfcEntity wall = placed.Single(p => p.Type == "NGfc2ForceNormalWall" && Owner(p) == floors["1F"]);
            foreach (GfcEntity opening in placed.Where(p => p.Type == "NGfc2Door" || p.Type == "NGfc2Window"))
            {
                Assert.Contains(OfType("NGfc2RelNests"), r => r.Attrs["RelatingObject"] == wall.Id.ToString() && r.Attrs["RelatedObjects"] == "(" + opening.Id + ")");
            }
        }

        [Fact]
        public void Export_LeavesOutElementsOfACategoryTheConfigurationDoesNotCollect()
        {
            Assert.Contains(OfType("NGfc2String"), s => s.Attrs["Value"] == "'门 M0921'");
            Assert.DoesNotContain(OfType("NGfc2String"), s => s.Attrs["Value"] == "'洗脸盆 600'");
        }
    }
}
