using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCOperation;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The axis extraction the export runs on the model's grids (GfcAxisGridExporter,
    /// CartesianAxisGridExporter.LoadData): AxisExporter.Analysis finds the axis grid, and
    /// AxisUtils.AnalysisLineAxisData gives the name of each grid line and its spacing to the next
    /// in millimetres (the last gets int.MinValue). Models/Axis.json holds grids 1-4 along Y at
    /// X = 0, 10, 30, 45 ft and grids A-C along X at Y = 0, 12, 30 ft, listed out of order.
    /// </summary>
    public class AxisTests
    {
        [Fact]
        public void TwoFamiliesOfParallelGrids_GiveOneAxisGridWithItsSpacings()
        {
            Document doc = TestModels.OpenCopy("Axis.json");
            RevitModel.Current().ProductType = "GMP";
            AxisExporter exporter = new AxisExporter(doc);
            exporter.Analysis();

            Assert.Empty(exporter.PolarAxisArray);
            GfcAxis axis = Assert.Single(exporter.LineAxisArray);
            List<AxisDataItem> xkj = new List<AxisDataItem>();
            List<AxisDataItem> zjs = new List<AxisDataItem>();
            double offsetAngle = 0, axisAngle = 0;
            UV insertPt = new UV(0, 0);
            AxisUtils.AnalysisLineAxisData(axis, ref xkj, ref zjs, ref offsetAngle, ref axisAngle, ref insertPt, Transform.Identity);

            Assert.Equal(new[] { "1", "2", "3", "4" }, xkj.Select(i => i.axisName));
            Assert.Equal(new[] { 3048.0, 6096.0, 4572.0, int.MinValue }, xkj.Select(i => Math.Round(i.distance, 6)));
            Assert.Equal(new[] { "A", "B", "C" }, zjs.Select(i => i.axisName));
            Assert.Equal(new[] { 3657.6, 5486.4, int.MinValue }, zjs.Select(i => Math.Round(i.distance, 6)));
            Assert.Equal(90.0, axisAngle, 9);
            Assert.Equal(0.0, offsetAngle, 9);
            Assert.True(insertPt.IsAlmostEqualTo(new UV(0, 0)));
        }

        [Fact]
        public void PolarGridWithThreeArcs_GivesEachArcItsRadiusIncrement()
        {
            // Models/PolarAxis.json: arcs A-C of radius 10, 20 and 40 ft about the origin, and
            // radial grids 1 and 2 along +X and +Y.
            Document doc = TestModels.OpenCopy("PolarAxis.json");
            RevitModel.Current().ProductType = "GMP";
            AxisExporter exporter = new AxisExporter(doc);
            exporter.Analysis();

            GfcAxis axis = Assert.Single(exporter.PolarAxisArray);
            List<AxisDataItem> ver = new List<AxisDataItem>();
            List<AxisDataItem> hor = new List<AxisDataItem>();
            double startAngle = 0;
            UV insertPt = new UV(0, 0);
            AxisUtils.AnalysisPolarAxisData(axis, ref ver, ref hor, ref startAngle, ref insertPt, Transform.Identity);

            Assert.Equal(new[] { "A", "B", "C" }, hor.Skip(1).Select(i => i.axisName));
            Assert.Equal(new[] { 3048.0, 3048.0, 6096.0 }, hor.Skip(1).Select(i => Math.Round(i.distance, 6)));
        }
    }
}
