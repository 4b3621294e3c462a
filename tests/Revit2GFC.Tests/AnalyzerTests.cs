using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.DataStorage;
using RevitAnalyzer.RevitMonitor;
using RevitAnalyzer.RevitConverter.Entity;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The model analysis the export and the model check run after project setup: RevitController
    /// collects the elements, ModelAnalysisEngine.Analysis converts them into GDatabase, and
    /// GDatabaseStorage stores the results in the document. Models/AnalyzerModel.json holds a wall,
    /// a slab, a beam, a column and a door hosted by the wall.
    /// </summary>
    public class AnalyzerTests
    {
        /// <summary>
        /// What the export command does after sign-in and its dialog with everything chosen. The
        /// monitor cache is cleared as activating another document's view clears it.
        /// </summary>
        private static void Analyse(Document doc)
        {
            GMonitorDatabase.Instance().Clear();
            TestModels.InitWorkPath();
            RevitController.Start(doc, false);
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                data.SelectElement.Clear();
                data.SelectElement.AddRange(data.Elements);
            }
            new ModelAnalysisEngine(null).Analysis();
        }

        private static void AssertSameBox(BoundingBoxXYZ expected, Outline actual)
        {
            Assert.True(expected.Min.IsAlmostEqualTo(actual.MinimumPoint, 1e-6), expected.Min + " " + actual.MinimumPoint);
            Assert.True(expected.Max.IsAlmostEqualTo(actual.MaximumPoint, 1e-6), expected.Max + " " + actual.MaximumPoint);
        }

        [Fact]
        public void Analysis_GivesEachAnalysedElementOneDrawObjectOfItsKind_WithTheElementsOutline()
        {
            Document doc = TestModels.OpenCopy("AnalyzerModel.json");

            Analyse(doc);

            var expected = new Dictionary<int, GElementType>
            {
                { 100, GElementType.Normal_ForceWall },
                { 101, GElementType.Normal_FlatSlab },
                { 102, GElementType.Normal_LCBeam },
                { 103, GElementType.KJColumn },
                { 104, GElementType.Normal_Door },
            };
            List<GDrawObject> drawn = GDatabase.Instance().DrawObjects;
            Assert.Equal(expected.Count, drawn.Count);
            foreach (var pair in expected)
            {
                GDrawObject obj = Assert.Single(drawn, o => o.Origin.RvtEle.Id.IntegerValue == pair.Key);
                Assert.Equal(pair.Value, obj.ElementType);
                AssertSameBox(doc.GetElement(new ElementId(pair.Key)).get_BoundingBox(null), obj.GetOutline());
            }
            Assert.Equal("框架柱", RevitModel.Current().CurRevitData.GetGLDType(doc.GetElement(new ElementId(103))));
            GDrawObject door = drawn.Single(o => o.ElementType == GElementType.Normal_Door);
            Assert.Equal(drawn.Single(o => o.ElementType == GElementType.Normal_ForceWall).UniqueId, door.Parent);
        }

        [Fact]
        public void StoredResults_AreReadBackAfterTheModelFileIsReloaded()
        {
            Document doc = TestModels.OpenCopy("AnalyzerModel.json");
            string path = doc.PathName;
            Analyse(doc);
            Dictionary<int, GDrawObject> first = GDatabase.Instance().DrawObjects.ToDictionary(o => o.Origin.RvtEle.Id.IntegerValue);

            GDatabaseStorage.UnifyWriteExtensiveData();
            doc.Save();
            doc.Close(false);

            Document reloaded = TestModels.Open(path);
            RevitController.Start(reloaded, false);
            foreach (var pair in first)
            {
                var cacheObj = new GCacheObject(GDatabase.Instance().OriginObjects.Single(o => o.RvtEle.Id.IntegerValue == pair.Key).ElementType);
                cacheObj.RvtEle = reloaded.GetElement(new ElementId(pair.Key));
                cacheObj.Transform = Transform.Identity;
                cacheObj.DocId = -1;
                GDrawObject read = Assert.Single(SharedDataOperator.ReadConverterObject(cacheObj));
                Assert.Equal(pair.Value.GetType(), read.GetType());
                Assert.Equal(pair.Value.ElementType, read.ElementType);
                Assert.Equal(pair.Value.Parent, read.Parent);
                Assert.NotNull(SharedDataOperator.ReadMonitorObject(cacheObj));
            }
        }

        /// <summary>
        /// A wall with a finish layer and a wall finish on that face, in a model linked at
        /// (100, 0, 0) turned a quarter turn: the finish is converted and the wall's axis, put back
        /// on the wall's curve, lies where the link places it.
        /// </summary>
        [Fact]
        public void WallFinish_OnAWallOfARotatedLink_LeavesTheWallsAxisOnItsCurve()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Finish.json"), @"{
  ""categories"": { ""OST_Walls"": ""墙"", ""OST_Levels"": ""标高"" },
  ""levels"": [ { ""id"": 1, ""name"": ""1F"", ""elevation"": 0.0,
    ""parameters"": { ""LEVEL_IS_BUILDING_STORY"": { ""value"": 1, ""display"": ""是"" }, ""LEVEL_IS_STRUCTURAL"": { ""value"": 1, ""display"": ""是"" } } } ],
  ""types"": [
    { ""id"": 10, ""class"": ""WallType"", ""name"": ""剪力墙 200"", ""kind"": ""Basic"", ""category"": ""OST_Walls"", ""core"": [1, 1], ""parameters"": { ""FUNCTION_PARAM"": 1 },
      ""layers"": [ { ""function"": ""Finish1"", ""width"": 0.1 }, { ""function"": ""Structure"", ""width"": 0.5 } ] },
    { ""id"": 12, ""class"": ""WallType"", ""name"": ""墙面 20"", ""kind"": ""Basic"", ""category"": ""OST_Walls"", ""core"": [0, 0],
      ""layers"": [ { ""function"": ""Finish1"", ""width"": 0.1 } ] } ],
  ""elements"": [
    { ""id"": 100, ""class"": ""Wall"", ""type"": 10, ""level"": 1, ""line"": [[0, 0, 0], [20, 0, 0]],
      ""extrusion"": { ""loops"": [[[0, -0.3, 0], [20, -0.3, 0], [20, 0.3, 0], [0, 0.3, 0]]], ""direction"": [0, 0, 1], ""depth"": 10 } },
    { ""id"": 101, ""class"": ""Wall"", ""type"": 12, ""level"": 1, ""line"": [[0, 0.35, 0], [20, 0.35, 0]],
      ""extrusion"": { ""loops"": [[[0, 0.3, 0], [20, 0.3, 0], [20, 0.4, 0], [0, 0.4, 0]]], ""direction"": [0, 0, 1], ""depth"": 10 } } ]
}");
            File.WriteAllText(Path.Combine(folder, "Host.json"), @"{
  ""levels"": [ { ""id"": 1, ""name"": ""1F"", ""elevation"": 0.0,
    ""parameters"": { ""LEVEL_IS_BUILDING_STORY"": { ""value"": 1, ""display"": ""是"" }, ""LEVEL_IS_STRUCTURAL"": { ""value"": 1, ""display"": ""是"" } } } ],
  ""types"": [ { ""id"": 800, ""class"": ""ElementType"", ""category"": ""OST_RvtLinks"", ""name"": ""Finish.json"" } ],
  ""elements"": [ { ""id"": 900, ""class"": ""RevitLinkInstance"", ""category"": ""OST_RvtLinks"", ""type"": 800, ""link"": ""Finish.json"", ""point"": [100.0, 0.0, 0.0], ""rotation"": 1.5707963267948966 } ]
}");
            Document doc = TestModels.Open(Path.Combine(folder, "Host.json"));

            Analyse(doc);

            List<GDrawObject> drawn = GDatabase.Instance().DrawObjects;
            Assert.IsType<GWallFinish>(Assert.Single(drawn, o => o.Origin.RvtEle.Id.IntegerValue == 101));
            GWall wall = Assert.IsType<GWall>(Assert.Single(drawn, o => o.Origin.RvtEle.Id.IntegerValue == 100));
            Assert.True(new XYZ(100, 0, 0).IsAlmostEqualTo(wall.Location.GetEndPoint(0), 1e-6), wall.Location.GetEndPoint(0).ToString());
            Assert.True(new XYZ(100, 20, 0).IsAlmostEqualTo(wall.Location.GetEndPoint(1), 1e-6), wall.Location.GetEndPoint(1).ToString());
        }

        /// <summary>Models/LinkedAnalyzer.json links AnalyzerModel.json at (100, 0, 0); it is opened in place and not saved.</summary>
        [Fact]
        public void StoredLinkTransform_IsReadBack()
        {
            Document doc = TestModels.Open(System.IO.Path.Combine(TestModels.Root, "tests", "Revit2GFC.Tests", "Models", "LinkedAnalyzer.json"));
            Analyse(doc);
            Element link = doc.GetElement(new ElementId(900));

            GDatabaseStorage.UnifyWriteExtensiveData();

            var monitor = SharedDataOperator.ReadLinkMonitorObject(link);
            Assert.NotNull(monitor);
            Assert.True(new XYZ(100, 0, 0).IsAlmostEqualTo(monitor.linkMat.Origin));
        }
    }
}
