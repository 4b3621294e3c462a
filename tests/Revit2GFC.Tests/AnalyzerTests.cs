using System.Collections.Generic;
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
