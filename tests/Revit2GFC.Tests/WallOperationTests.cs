using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitAnalyzer;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The wall operations the analysis runs on a wall (PreProcessOperation, the wall converters):
    /// WallExtendUtils.BeNomal cuts the wall's side face into WallExtends with their corners, and
    /// WallOperation.GetSurfaceInfo gives the finish outside the core on one side with its location.
    /// Models/Wall.json holds a straight wall 20 ft long and 10 ft high along X: its exterior side
    /// (its Orientation, +Y) has a 20 mm finish, then a 200 mm core and a 15 mm interior finish.
    /// A second wall of that type, 5 ft along +Y, stands from 2 ft to 5 ft (WallOperation.GetHostWall
    /// compares the heights of neighbouring walls' exterior faces).
    /// Wall 1003, 50 ft away, is a stacked wall, whose type has no layers of its own.
    /// </summary>
    public class WallOperationTests
    {
        private static void AssertPoint(XYZ expected, XYZ actual)
        {
            Assert.True(expected.IsAlmostEqualTo(actual, 1e-6), expected + " " + actual);
        }

        [Fact]
        public void ExtrudedWall_IsNormal_WithItsCornersAndTheFinishOnEachSide()
        {
            Document doc = TestModels.OpenCopy("Wall.json");
            Element wall = doc.GetElement(new ElementId(1001));

            IList<WallExtend> extends = null;
            Assert.True(WallExtendUtils.BeNomal(wall, ref extends));
            WallExtend extend = Assert.Single(extends);
            double half = 0.385498687664;
            AssertPoint(new XYZ(0, -half, 0), extend.PtStBottom);
            AssertPoint(new XYZ(0, -half, 10), extend.PtStTop);
            AssertPoint(new XYZ(20, -half, 0), extend.PtEndBottom);
            AssertPoint(new XYZ(20, -half, 10), extend.PtEndTop);
            Assert.Equal((int)WallSectionType.NormalWall, extend.SectionType);

            // The core's centre lies 2.5 mm inside the wall's centre line; each surface lies half
            // the core (100 mm) out from it.
            SurfaceInfo outside = Assert.Single(WallOperation.GetSurfaceInfo(wall, extend));
            Assert.Equal(SurfaceType.Finish, outside.Style);
            Assert.Equal("水泥砂浆", outside.Name);
            Assert.Equal(20.0, outside.Thickness * 304.8, 6);
            AssertPoint(new XYZ(0, 97.5 / 304.8, 0), outside.Location.GetEndPoint(0));
            AssertPoint(new XYZ(20, 97.5 / 304.8, 0), outside.Location.GetEndPoint(1));

            SurfaceInfo inside = Assert.Single(WallOperation.GetSurfaceInfo(wall, extend, true));
            Assert.Equal("石膏", inside.Name);
            Assert.Equal(15.0, inside.Thickness * 304.8, 6);
            AssertPoint(new XYZ(0, -102.5 / 304.8, 0), inside.Location.GetEndPoint(0));
        }

        [Fact]
        public void LowWallBesideTallWall_OverlapsByItsOwnHeight()
        {
            Document doc = TestModels.OpenCopy("Wall.json");
            Wall tall = (Wall)doc.GetElement(new ElementId(1001));
            Wall low = (Wall)doc.GetElement(new ElementId(1002));

            // The low wall stands 2 ft to 5 ft, wholly inside the tall wall's 0 ft to 10 ft.
            Assert.Equal(3.0, WallOperation.GetWallVerOverlayLenght(tall, low), 9);
            Assert.Equal(3.0, WallOperation.GetWallVerOverlayLenght(low, tall), 9);
        }

        [Fact]
        public void StackedWall_HasNoCoreThickness_AndItsCoreAxisIsItsLocationLine()
        {
            Document doc = TestModels.OpenCopy("Wall.json");
            Wall wall = (Wall)doc.GetElement(new ElementId(1003));

            Assert.Equal(0.0, WallOperation.GetCoreLayersThickness(wall));
            Curve axis = WallOperation.GetWallCoreLocation(wall);
            AssertPoint(new XYZ(0, 50, 0), axis.GetEndPoint(0));
            AssertPoint(new XYZ(20, 50, 0), axis.GetEndPoint(1));
        }

        /// <summary>The model has no roof type: the curtain step finds none, and the wall pass still runs.</summary>
        [Fact]
        public void PreProcess_RecordsTheWallExtends_InAModelWithoutRoofTypes()
        {
            Document doc = TestModels.OpenCopy("Wall.json");
            TestModels.InitWorkPath();
            RevitController.Start(doc, false);
            RevitData data = RevitModel.Current().CurRevitData;
            data.SelectElement.Clear();
            data.SelectElement.AddRange(data.Elements);
            GlobalDocumentVar.curWallExtendTable.Clear();

            PreProcessOperation.PreProcess(data, data.GetGLDType(doc.GetElement(new ElementId(1001))));

            Assert.True(GlobalDocumentVar.curWallExtendTable.ContainsKey(1001));
        }
    }
}
