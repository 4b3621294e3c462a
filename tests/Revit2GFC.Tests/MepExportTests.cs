using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using ModelCheck;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitExport.GALMEDEX;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The MEP add-in's export as ExportTest runs it after its file dialog: Start on the document,
    /// every element selected, GfcExporter.Export. Models/Mep.json holds levels 1F and 2F, grids,
    /// a pipe run (pipe 100, elbow 102, pipe 101, gate valve 103 at its end, joined by connectors),
    /// a duct 110 with a fan coil 111 on its end, and a box 120 of a type mapped to nothing. Its
    /// project setup is stored in it: the types mapped and the floors set. The MEP product's
    /// install, install-mep/, is the work folder.
    /// </summary>
    public class MepExportTests : IClassFixture<MepExportTests.ExportedFile>
    {
        public class ExportedFile
        {
            public readonly Dictionary<int, Dictionary<string, string>> Entities = new Dictionary<int, Dictionary<string, string>>();
            public readonly List<CheckResult> Reported;

            public ExportedFile() : this(TestModels.OpenCopy("Mep.json"))
            {
            }

            internal ExportedFile(Document doc)
            {
                Global.Current().Init(Path.Combine(TestModels.Root, "install-mep"));
                RevitController.Start(doc, true);
                foreach (RevitData data in RevitModel.Current().RevitDataCollection)
                {
                    data.SelectElement.AddRange(data.Elements);
                }
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gfc2");
                new GfcExporter().Export(path, false);
                Reported = ResourceManager.ExportModel().Total.ToList();

                foreach (string line in File.ReadAllLines(path).Skip(2))
                {
                    Match m = Regex.Match(line, @"^#(\d+)=(\w+)\((.*)\);$");
                    var attrs = new Dictionary<string, string> { { "Entity", m.Groups[2].Value } };
                    foreach (Match a in Regex.Matches(m.Groups[3].Value, @"(\w+)=('[^']*'|\([^)]*\)|[^,]*)"))
                    {
                        attrs[a.Groups[1].Value] = a.Groups[2].Value;
                    }
                    Entities[int.Parse(m.Groups[1].Value)] = attrs;
                }
                File.Delete(path);
            }
        }

        private readonly ExportedFile _file;

        public MepExportTests(ExportedFile file)
        {
            _file = file;
        }

        private IEnumerable<KeyValuePair<int, Dictionary<string, string>>> Placed(string type)
        {
            return _file.Entities.Where(e => e.Value["Entity"] == type && e.Value.ContainsKey("Shape"));
        }

        private Dictionary<string, string> Entity(string id)
        {
            return _file.Entities[int.Parse(id)];
        }

        /// <summary>The name of the object a relation of this kind puts the entity under.</summary>
        private string Owner(int id, string relation = "NGfc2RelAggregates")
        {
            var rel = _file.Entities.Values.Single(r => r["Entity"] == relation && r["RelatedObjects"] == "(" + id + ")");
            return rel["RelatingObject"];
        }

        private string FloorName(int id)
        {
            return Entity(Entity(Owner(id))["Name"])["Value"];
        }

        private string Point(string vectorId)
        {
            return Entity(vectorId)["X"] + "," + Entity(vectorId)["Y"];
        }

        private string[] LineOf(Dictionary<string, string> entity)
        {
            var line = Entity(Entity(entity["Shape"])["Line"]);
            return new[] { Point(line["StartPt"]), Point(line["EndPt"]) };
        }

        [Fact]
        public void Export_WritesFloorsAxesThePipeRunAndTheDuctWithItsDeviceOnTheirFloorWithTheirConnections()
        {
            Assert.Equal(3, _file.Entities.Values.Count(e => e["Entity"] == "NGfc2Floor"));
            Assert.Single(_file.Entities.Values, e => e["Entity"] == "NGfc2Building");
            var axes = Placed("NGfc2TwoPointAssitAxis").ToList();
            Assert.Equal(4, axes.Count);
            Assert.All(axes, a => Assert.Equal("'1F'", FloorName(a.Key)));

            // The pipes run into the elbow's centre (10, 5) ft, where the fitting joins them.
            var pipes = Placed("NGfc2WaterPipe").ToDictionary(p => p.Value["OwnerID"]);
            Assert.Equal(new[] { "100", "101" }, pipes.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "0,1524", "3048,1524" }, LineOf(pipes["100"].Value).OrderBy(p => p));
            Assert.Equal(new[] { "3048,1524", "3048,4572" }, LineOf(pipes["101"].Value).OrderBy(p => p));
            Assert.All(pipes.Values, p => Assert.Equal("'1F'", FloorName(p.Key)));

            var valve = Assert.Single(Placed("NGfc2Valve"));
            Assert.Equal("103", valve.Value["OwnerID"]);
            Assert.Equal("'闸阀'", Entity(valve.Value["Class"])["Value"]);
            Assert.Equal("'1F'", FloorName(valve.Key));
            Assert.Equal(pipes["101"].Key.ToString(), Owner(valve.Key, "NGfc2RelNests"));

            // The fan coil sits on the duct's end.
            var duct = Assert.Single(Placed("NGfc2VentilationPipe"));
            var device = Assert.Single(Placed("NGfc2VentilationDevice"));
            Assert.Equal("110", duct.Value["OwnerID"]);
            Assert.Equal("111", device.Value["OwnerID"]);
            Assert.Equal("'1F'", FloorName(duct.Key));
            Assert.Equal("'1F'", FloorName(device.Key));
            Assert.Contains(Point(Entity(device.Value["Shape"])["InsertPt"]), LineOf(duct.Value));
        }

        [Fact]
        public void Export_WritesAFireDistributionBoxWithItsFractionalWidthRounded()
        {
            // The box 120, its type mapped to the fire distribution box, with a width of 600.6.
            string q = "\\\\\\\"";
            string text = File.ReadAllText(Path.Combine(TestModels.Root, "tests", "Revit2GFC.Tests", "Models", "Mep.json"))
                .Replace("\"point\": [5.0, 10.0, 0.0], \"rotation\": 0.0,", "\"point\": [5.0, 10.0, 0.0], \"rotation\": 0.0, \"parameters\": {\"Width\": \"600.6\"},")
                .Replace(q + "OriginalMaterial" + q + ":" + q + q, q + "OriginalMaterial" + q + ":" + q + "杂物箱" + q)
                .Replace(q + "NormerixType" + q + ":" + q + q, q + "NormerixType" + q + ":" + q + "Distribution Box(Fire)" + q);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, text);
            var file = new ExportedFile(TestModels.Open(path));

            var box = Assert.Single(file.Entities.Values, e => e["Entity"] == "NGfc2FireDistribution" && e.ContainsKey("Shape"));
            Assert.Equal("120", box["OwnerID"]);
            Assert.Equal("601", box["CalcWidth"]);
        }

        /// <summary>Models/Mep.json with its text changed as given, in a new temporary file.</summary>
        private static Document OpenChanged(Func<string, string> change)
        {
            string text = File.ReadAllText(Path.Combine(TestModels.Root, "tests", "Revit2GFC.Tests", "Models", "Mep.json"));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, change(text));
            return TestModels.Open(path);
        }

        [Fact]
        public void Export_WritesAnIntegerNominalDiameterAsItIs()
        {
            // The valve 103 with a nominal diameter stored as a whole number.
            var file = new ExportedFile(OpenChanged(t => t.Replace("\"point\": [10.0, 15.25, 9.0], \"rotation\": 0.0,",
                "\"point\": [10.0, 15.25, 9.0], \"rotation\": 0.0, \"parameters\": {\"Nominal Diameter\": 100},")));

            var valve = Assert.Single(file.Entities.Values, e => e["Entity"] == "NGfc2Valve" && e.ContainsKey("Shape"));
            Assert.Equal("'100'", file.Entities[int.Parse(valve["Stander"])]["Value"]);
        }

        [Fact]
        public void Export_WritesADuctsBottomElevationHalfItsHeightBelowItsCentreLine()
        {
            // The duct 110, 250 high, its centre line at 9 ft (2.743 m), its offset 9 ft measured to its bottom.
            var file = new ExportedFile(OpenChanged(t => t.Replace("\"RBS_CURVE_HEIGHT_PARAM\": 0.820210, \"RBS_OFFSET_REFERENCE_TYPE\": {\"value\": 1, \"display\": \"Middle\"}",
                "\"RBS_CURVE_HEIGHT_PARAM\": 0.820210, \"RBS_MEP_OFFSET_PARAM\": 9.0, \"RBS_OFFSET_REFERENCE_TYPE\": {\"value\": 2, \"display\": \"Bottom\"}")));

            var duct = Assert.Single(file.Entities.Values, e => e["Entity"] == "NGfc2VentilationPipe" && e.ContainsKey("Shape"));
            Assert.Equal("'Floor_Bottom_Elevation+2.618'", file.Entities[int.Parse(duct["StartPtTopElev"])]["Value"]);
        }

        [Fact]
        public void Export_WritesTheAirConditioningPipePartAgainInASecondExport()
        {
            // The pipes mapped to air-conditioning water pipes, so the gate valve on pipe 101 is
            // written as their part; the same model is exported twice in one session.
            string q = "\\\\\\\"";
            Func<string, string> change = t => t.Replace(q + "NormerixType" + q + ":" + q + "Pipe(PS)" + q, q + "NormerixType" + q + ":" + q + "Pipe(ACMV)" + q);
            new ExportedFile(OpenChanged(change));
            var file = new ExportedFile(OpenChanged(change));

            var part = Assert.Single(file.Entities, e => e.Value["Entity"] == "NGfc2VentWaterPipeParts" && e.Value.ContainsKey("Shape"));
            Assert.Equal("103", part.Value["OwnerID"]);
            var rel = file.Entities.Values.Single(r => r["Entity"] == "NGfc2RelDefinesByElement" && r["RelatedObjects"] == "(" + part.Key + ")");
            Assert.Equal("NGfc2VentWaterPipeParts", file.Entities[int.Parse(rel["RelatingElement"])]["Entity"]);
        }

        [Fact]
        public void Export_ReportsAnElementOfAnUnmappedTypeAndDoesNotWriteIt()
        {
            CheckResult result = Assert.Single(_file.Reported, r => r.GLDType == "Unmapped element");
            Assert.StartsWith("RevitID:120(", result.Descript);
            Assert.DoesNotContain(_file.Entities.Values, e => e.ContainsKey("OwnerID") && e["OwnerID"] == "120");
        }
    }
}
