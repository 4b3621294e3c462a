/*
 * Test helpers find the solution folder, copy model files into fresh temporary folders and open
 * them; the tests then start RevitController on such a copy and check what it builds: product
 * info, categories, element and type tables, floors, and parent relations between a model and its
 * links. Each test calls InitWorkPath before RevitController.Start.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>The install folder (the add-in's WorkPath) and the model files of the tests.</summary>
    internal static class TestModels
    {
        /// <summary>
        /// Set once, when the class is first used, so every test shares the same solution root.
        /// </summary>
        public static readonly string Root = FindRoot();

        public static string WorkPath => Path.Combine(Root, "install");

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test binaries' folder one parent at a time until it reaches the
            // folder holding Revit2GFC.sln; that folder is Root.
            while (!File.Exists(Path.Combine(dir.FullName, "Revit2GFC.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        /// <summary>Opens a copy of a model file of tests/Revit2GFC.Tests/Models in a new temporary folder.</summary>
        public static Document OpenCopy(string name)
        {
            // A new GUID folder ("N" format, 32 hex digits without hyphens) for each call keeps
            // copies of the same model apart, so tests can edit, save and reload their copy
            // freely.
            string folder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            // The copy keeps its file name, which lets a test put other model files beside it
            // under their own names.
            File.Copy(Path.Combine(Root, "tests", "Revit2GFC.Tests", "Models", name), path);
            return Open(path);
        }

        public static Document Open(string path)
        {
            return Autodesk.Revit.ApplicationServices.Application.Current.OpenDocumentFile(path);
        }

        /// <summary>What a command does before RevitController.Start: Global.Init on the install folder.</summary>
        public static void InitWorkPath()
        {
            // Global.Init takes the install folder under Root.
            Global.Current().Init(WorkPath);
        }
    }

    public class RevitControllerTests
    {
        [Fact]
        public void StartBuildsFloorsTypeTablesAndCategories()
        {
            TestModels.InitWorkPath();
            Document doc = TestModels.OpenCopy("TwoStoreys.json");

            RevitController.Start(doc, true);

            RevitModel model = RevitModel.Current();
            Assert.Equal("GMP", model.ProductType);
            Assert.Equal("1.0.0", model.Version);
            Assert.Contains(BuiltInCategory.OST_Walls, model.Categories);
            Assert.Contains(BuiltInCategory.OST_StructuralColumns, model.Categories);
            // 14 categories in all, walls and structural columns among them.
            Assert.Equal(14, model.Categories.Count);

            RevitData data = model.CurRevitData;
            Assert.Same(doc, data.Document);
            Assert.Equal(5, data.Elements.Count);
            Assert.Equal(new[] { "墙", "楼板", "结构柱" }.OrderBy(n => n), data.CategoryTable.Keys.Select(t => t.Name).OrderBy(n => n));
            Assert.Equal(4, data.SymbolTable.Count);
            // Two elements share the column type "KZ1 500 x 500mm"; SymbolTable maps each type to
            // its list of elements.
            Assert.Equal(2, data.SymbolTable.Single(s => s.Key.Name == "KZ1 500 x 500mm").Value.Count);
            Assert.Equal("剪力墙", data.NORMERIXTypeTable.Single(t => t.Key.Name == "常规 - 200mm 混凝土").Value);
            Assert.Equal("砌体墙", data.NORMERIXTypeTable.Single(t => t.Key.Name == "砖墙 240mm").Value);
            Assert.Equal("有梁板", data.NORMERIXTypeTable.Single(t => t.Key.Name == "现浇板 120mm").Value);
            Assert.Equal("框架柱", data.NORMERIXTypeTable.Single(t => t.Key.Name == "KZ1 500 x 500mm").Value);

            // Storeys top down: F2, F1 (the first storey, 3 m high) and the foundation storey below.
            FloorModel floors = FloorModel.Current();
            Assert.Equal(new[] { "F2", "F1", "Foundation Floor" }, floors.GFloors.Select(f => f.Description));
            // Compared to 3 decimal places, so the storey height need not be exactly 3.0.
            Assert.Equal(3.0, floors.GFloors[1].Height, 3);
            // FirstGFloor must be the same object as F1 in GFloors, not an equal copy.
            Assert.Same(floors.GFloors[1], GFloorManager.Instance().FirstGFloor);
            Assert.Equal(5, floors.ColumInfos.Count);
            Assert.Equal(12, floors.GetFloorSettingInfo(11).Count);
            Assert.Equal(20, floors.GetFloorSettingInfo("柱", 11).GetProperty("ProLayerThickne"));
        }

        [Fact]
        public void ParentRelation_TakesEachModelsParentsOnlyFromThatModel()
        {
            // Linked.json: a wall 101 from 0 to 10 m along X, a column 104 at X = 100 ft, and a link
            // placed at X = 100 ft whose wall 301 runs from the column along X.
            Document doc = TestModels.OpenCopy("Linked.json");
            // LinkedWall.json, the linked model, goes into the same temporary folder as the host
            // copy, beside Linked.json.
            File.Copy(Path.Combine(TestModels.Root, "tests", "Revit2GFC.Tests", "Models", "LinkedWall.json"), Path.Combine(Path.GetDirectoryName(doc.PathName), "LinkedWall.json"));
            TestModels.InitWorkPath();
            RevitController.Start(doc, true);

            // Asks for the parents of column 104 across every loaded model, limited to the type
            // name "剪力墙"; the host wall 101 ends at 10 m, short of the column at 100 ft, so only
            // the linked wall 301 should be found.
            var parents = RevitController.GetParentRelation(doc.GetElement(new ElementId(104)), RevitModel.Current().RevitDataCollection, new[] { "剪力墙" });

            Assert.Equal(new[] { 301 }, parents.Select(e => e.Id.IntegerValue));
        }

        [Fact]
        public void ParentRelation_FindsParentsInARotatedLink()
        {
            // Linked.json with its link turned a quarter turn about the column, so the linked wall
            // 301 runs from the column along Y.
            string models = Path.Combine(TestModels.Root, "tests", "Revit2GFC.Tests", "Models");
            // The host file has to be edited before it is opened, so this test builds its own
            // folder rather than calling OpenCopy.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"))).FullName;
            File.Copy(Path.Combine(models, "LinkedWall.json"), Path.Combine(folder, "LinkedWall.json"));
            string path = Path.Combine(folder, "Linked.json");
            // Adds a rotation of 1.5707963267948966 radians (π/2, a quarter turn) to the link
            // placed at point [100, 0, 0]; the matched text must stay exactly as it appears in
            // Linked.json, or Replace changes nothing.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(models, "Linked.json")).Replace("\"point\": [100, 0, 0] }", "\"point\": [100, 0, 0], \"rotation\": 1.5707963267948966 }"));
            Document doc = TestModels.Open(path);
            TestModels.InitWorkPath();
            RevitController.Start(doc, true);

            var parents = RevitController.GetParentRelation(doc.GetElement(new ElementId(104)), RevitModel.Current().RevitDataCollection, new[] { "剪力墙" });

            Assert.Equal(new[] { 301 }, parents.Select(e => e.Id.IntegerValue));
        }
    }
}
