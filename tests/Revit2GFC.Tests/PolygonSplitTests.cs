using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCOperation;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The polygon split the wall conversions use (GWallConverter, SplitWallUtils):
    /// PolygonSplit.Split cuts an outline of lines along Y through each corner and joins the cuts
    /// into closed pieces. Models/Slab.json holds an L-shaped slab whose top face is cut at its
    /// inner corner, X = 10 ft, into a 10 x 25 ft and a 20 x 10 ft piece.
    /// </summary>
    public class PolygonSplitTests
    {
        [Fact]
        public void LShapedSlabOutline_IsCutAtItsInnerCornerIntoTwoRectangles()
        {
            Document doc = TestModels.OpenCopy("Slab.json");
            Face top = Assert.Single(FaceUtils.GetTopFaces(doc.GetElement(new ElementId(1101))));
            List<Line> outline = top.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()).Select(e => (Line)e.AsCurve()).ToList();

            IList<CurveArray> pieces = new PolygonSplit().Split(outline);

            Assert.Equal(2, pieces.Count);
            var extents = pieces.Select(p => p.Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList())
                .Select(pts => new[] { pts.Min(p => p.X), pts.Max(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.Y) })
                .OrderBy(e => e[0]).ToList();
            Assert.Equal(new[] { 0.0, 10.0, 0.0, 25.0 }, extents[0].Select(v => Math.Round(v, 9)));
            Assert.Equal(new[] { 10.0, 30.0, 0.0, 10.0 }, extents[1].Select(v => Math.Round(v, 9)));
            Assert.Equal(new[] { 250.0, 200.0 }, pieces.OrderBy(p => p.Cast<Curve>().Min(c => c.GetEndPoint(0).X)).Select(p => Math.Round(PolygonUtils.ComputePolygonArea(p), 9)));
        }

        [Fact]
        public void CornersOnAWholeFootWithRoundingError_AreOneCut()
        {
            // The inner corner's two ends lie at X = 10 ft, one a hair above and one a hair below.
            XYZ[] pts = { new XYZ(0, 0, 0), new XYZ(30, 0, 0), new XYZ(30, 10, 0), new XYZ(10 + 1e-9, 10, 0), new XYZ(10 - 1e-9, 25, 0), new XYZ(0, 25, 0) };
            List<Line> outline = pts.Select((p, i) => Line.CreateBound(p, pts[(i + 1) % pts.Length])).ToList();

            IList<CurveArray> pieces = new PolygonSplit().Split(outline);

            Assert.Equal(new[] { 250.0, 200.0 }, pieces.OrderBy(p => p.Cast<Curve>().Min(c => c.GetEndPoint(0).X)).Select(p => Math.Round(PolygonUtils.ComputePolygonArea(p), 6)));
        }
    }
}
