using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The geometry helpers of RevitGeometryUtil, on loops, faces and solids built here.
    /// Lengths are in feet, the host's internal unit.
    /// </summary>
    public class GeometryUtilTests
    {
        private static List<XYZ> Points(params double[] xy)
        {
            var pts = new List<XYZ>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                pts.Add(new XYZ(xy[i], xy[i + 1], 0));
            }
            return pts;
        }

        private static List<Curve> Polygon(List<XYZ> pts)
        {
            return pts.Select((p, i) => (Curve)Line.CreateBound(p, pts[(i + 1) % pts.Count])).ToList();
        }

        private static CurveArray Array(IEnumerable<Curve> curves)
        {
            var array = new CurveArray();
            foreach (Curve c in curves)
            {
                array.Append(c);
            }
            return array;
        }

        private static Solid Extrude(XYZ direction, double depth, params List<XYZ>[] loops)
        {
            return GeometryCreationUtilities.CreateExtrusionGeometry(loops.Select(l => CurveLoop.Create(Polygon(l))).ToList(), direction, depth);
        }

        private static PlanarFace FaceAlong(Solid solid, XYZ normal)
        {
            return solid.Faces.Cast<Face>().OfType<PlanarFace>().First(f => f.FaceNormal.IsAlmostEqualTo(normal));
        }

        [Fact]
        public void LoopOrientation_IsTheSignOfTheAreaAboutTheNormal_AndTheMajorityTurnOfPoints()
        {
            // An L shape: concave, area 3.
            List<XYZ> l = Points(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2);
            Assert.Equal(3.0, GeometryUtil.CalPolygonArea(XYZ.BasisZ, l), 9);
            Assert.Equal(-3.0, GeometryUtil.CalPolygonArea(XYZ.BasisZ, Enumerable.Reverse(l).ToList()), 9);

            List<UV> square = new List<UV> { new UV(0, 0), new UV(1, 0), new UV(1, 1), new UV(0, 1) };
            Assert.Equal(-1, GeometryUtil.ClockWise(square));
            Assert.Equal(1, GeometryUtil.ClockWise(Enumerable.Reverse(square).ToList()));
        }

        [Fact]
        public void OutAndInLoop_OfAFaceWithAHole_AreTheLongestAndShortestEdgeLoops()
        {
            // A 10 x 10 slab 1 deep with a 2 x 2 hole.
            Solid slab = Extrude(XYZ.BasisZ, 1, Points(0, 0, 10, 0, 10, 10, 0, 10), Points(4, 4, 4, 6, 6, 6, 6, 4));
            PlanarFace top = FaceAlong(slab, XYZ.BasisZ);
            double outLength = 0, inLength = 0;

            EdgeArray outLoop = GeometryUtil.GetOutLoop(top, ref outLength);
            EdgeArray inLoop = GeometryUtil.GetInLoop(top, ref inLength);

            Assert.Equal(40.0, outLength, 9);
            Assert.Equal(8.0, inLength, 9);
            Assert.All(outLoop.Cast<Edge>(), e => Assert.Equal(10.0, e.AsCurve().Length, 9));
            Assert.All(inLoop.Cast<Edge>(), e => Assert.Equal(2.0, e.AsCurve().Length, 9));
        }

        [Fact]
        public void CombainLoop_JoinsSplitAndReversedEdgesIntoOneHeadToTailLoop()
        {
            // A 4 x 2 rectangle whose bottom edge is drawn as two pieces, one of them backwards,
            // and whose edges come in no order.
            var curves = new List<Curve>
            {
                Line.CreateBound(new XYZ(4, 2, 0), new XYZ(0, 2, 0)),
                Line.CreateBound(new XYZ(4, 0, 0), new XYZ(1, 0, 0)),
                Line.CreateBound(new XYZ(0, 2, 0), new XYZ(0, 0, 0)),
                Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 2, 0)),
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0)),
            };

            List<Curve> loop = GeometryUtil.CombainLoop(curves).ToList();

            Assert.Equal(4, loop.Count);
            for (int i = 0; i < loop.Count; i++)
            {
                Assert.True(loop[i].GetEndPoint(1).IsAlmostEqualTo(loop[(i + 1) % loop.Count].GetEndPoint(0)));
            }
            Assert.Contains(loop, c => Math.Abs(c.Length - 4) < 1e-9 && Math.Abs(c.GetEndPoint(0).Y) < 1e-9);
        }

        [Fact]
        public void SectionRecognition_TellsRectanglesInMillimetres_CirclesAndOtherShapes()
        {
            // A column 400 mm along X, 600 mm along Y, 3000 mm high.
            double mm = 1 / 304.8;
            Solid column = Extrude(XYZ.BasisZ, 3000 * mm, Points(0, 0, 400 * mm, 0, 400 * mm, 600 * mm, 0, 600 * mm));
            int width = 0, height = 0;
            Assert.True(GeometryUtil.IsRect(FaceAlong(column, XYZ.BasisZ), ref width, ref height));
            Assert.Equal(new[] { 600, 400 }, new[] { width, height });
            Assert.True(GeometryUtil.IsRect(FaceAlong(column, XYZ.BasisY.Negate()), ref width, ref height));
            Assert.Equal(new[] { 400, 3000 }, new[] { width, height });

            Solid lShape = Extrude(XYZ.BasisZ, 1, Points(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2));
            Assert.False(GeometryUtil.IsRect(FaceAlong(lShape, XYZ.BasisZ), ref width, ref height));

            // A circle of radius 250 mm drawn as two half arcs.
            XYZ c = new XYZ(1, 1, 0);
            double r = 250 * mm;
            var circle = new List<Curve>
            {
                Arc.Create(c + new XYZ(r, 0, 0), c - new XYZ(r, 0, 0), c + new XYZ(0, r, 0)),
                Arc.Create(c - new XYZ(r, 0, 0), c + new XYZ(r, 0, 0), c - new XYZ(0, r, 0)),
            };
            double radius = 0;
            Assert.True(GeometryUtil.IsCircle(Array(circle), ref radius));
            Assert.Equal(250.0, radius, 6);
            Assert.False(GeometryUtil.IsCircle(Array(circle.Take(1).Concat(Polygon(Points(0, 0, 1, 0, 1, 1)))), ref radius));

            // A beam section in a vertical plane, one side drawn in two pieces: 0.5 wide, 1 high.
            var section = new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 0.5, 0)),
                Line.CreateBound(new XYZ(0, 0.5, 0), new XYZ(0, 0.5, 0.4)),
                Line.CreateBound(new XYZ(0, 0.5, 1), new XYZ(0, 0.5, 0.4)),
                Line.CreateBound(new XYZ(0, 0.5, 1), new XYZ(0, 0, 1)),
                Line.CreateBound(new XYZ(0, 0, 1), new XYZ(0, 0, 0)),
            };
            double w = 0, h = 0;
            Assert.True(GeometryUtil.IsStrictRect(Array(section), ref w, ref h));
            Assert.Equal(0.5, w, 9);
            Assert.Equal(1.0, h, 9);
        }

        [Fact]
        public void GetArcType_GivesOddForCounterclockwiseAndEvenForClockwise_AndTellsMajorArcs()
        {
            XYZ c = XYZ.Zero;
            Arc ccwMinor = Arc.Create(new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(Math.Sqrt(0.5), Math.Sqrt(0.5), 0));
            Arc cwMinor = Arc.Create(new XYZ(0, 1, 0), new XYZ(1, 0, 0), new XYZ(Math.Sqrt(0.5), Math.Sqrt(0.5), 0));
            Arc ccwMajor = Arc.Create(new XYZ(1, 0, 0), new XYZ(0, -1, 0), new XYZ(-1, 0, 0));
            Arc cwMajor = Arc.Create(new XYZ(0, -1, 0), new XYZ(1, 0, 0), new XYZ(-1, 0, 0));
            Arc circle = Arc.Create(new Plane(XYZ.BasisZ, c), 1, 0, 2 * Math.PI);
            circle.MakeUnbound();

            Assert.Equal((int)ArcType.RightUp, GeometryUtil.GetArcType(ccwMinor));
            Assert.Equal((int)ArcType.LeftDown, GeometryUtil.GetArcType(cwMinor));
            Assert.Equal((int)ArcType.RightBackUp, GeometryUtil.GetArcType(ccwMajor));
            Assert.Equal((int)ArcType.LeftFrontDown, GeometryUtil.GetArcType(cwMajor));
            // Exporters take the clock sign from the parity: odd is counterclockwise.
            Assert.Equal(new[] { 1, 0, 1, 0, 1 }, new[] { ccwMinor, cwMinor, ccwMajor, cwMajor, circle }.Select(a => GeometryUtil.GetArcType(a) % 2));
        }

        [Fact]
        public void GetOutPoints_KeepsTheCornersOfAnOutlineWhoseTopPointComesSecond()
        {
            // A five-point outline, its highest point second; the fifth point lies inside the box
            // of the first four and replaces none of them.
            var points = new List<UV> { new UV(0, 0), new UV(5, 10), new UV(10, 0), new UV(10, 5), new UV(5, 8) };

            List<UV> outPoints = GeometryUtil.GetOutPoints(points);

            Assert.Equal(points.Take(4).Select(p => new[] { p.U, p.V }), outPoints.Select(p => new[] { p.U, p.V }));
        }

        [Fact]
        public void PlanarFacets_OfATriangleAndAClosedFanOnOnePlane_TakeEachTriangleOnce()
        {
            // One plane: a lone triangle merges into a facet; a fan of four triangles closing a
            // ring around the origin revisits a vertex and falls back to single triangles.
            var vertices = new List<XYZ> { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(-1, 0, 0), new XYZ(0, -1, 0), new XYZ(10, 0, 0), new XYZ(11, 0, 0), new XYZ(10, 1, 0) };
            var mesh = new Mesh(vertices, new List<int> { 5, 6, 7, 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 1 });

            Assert.Equal(5, GeometryUtil.GetFacets(mesh).Count);
            Assert.Equal(5, GeometryUtil.ConvertTrianglesToPlanarFacets(mesh).Count);
        }

        [Fact]
        public void IsRectProfileFamily_GivesTheCallerTheWidthAndHeightInMillimetres()
        {
            // A profile family's type drawn as a rectangle 0.5 ft along X and 1 ft along Y.
            Element profile = TestModels.OpenCopy("Profile.json").GetElement(new ElementId(601));
            int width = 0, height = 0;

            Assert.True(GeometryUtil.IsRectProfileFamily(profile, ref width, ref height));
            Assert.Equal(new[] { 152, 305 }, new[] { width, height });
        }

        [Fact]
        public void IsFamilyGeomCombination_ClosesTheFamilyDocumentItOpens()
        {
            Document doc = TestModels.OpenCopy("Simple.json");
            FamilyInstance column = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().First();
            int closed = 0;
            EventHandler<Autodesk.Revit.DB.Events.DocumentClosedEventArgs> count = (s, e) => closed++;
            var app = new Autodesk.Revit.UI.UIControlledApplication().ControlledApplication;
            app.DocumentClosed += count;
            try
            {
                Assert.False(GeometryUtil.IsFamilyGeomCombination(column));
            }
            finally
            {
                app.DocumentClosed -= count;
            }
            Assert.Equal(1, closed);
        }

        [Fact]
        public void UnitConverter_TurnsInternalFeetIntoTheDisplayUnitTheCallerNames_AndBack()
        {
            Assert.Equal(304.8, UnitConverter.CovertFromAPI(1.0), 9);
            Assert.Equal(0.3048, UnitConverter.CovertFromAPI(1.0, DisplayUnitType.DUT_METERS), 9);
            Assert.Equal(2.5, UnitConverter.CovertFromAPI(2.5, DisplayUnitType.DUT_DECIMAL_FEET), 9);
            Assert.Equal(1.0, UnitConverter.CovertToAPI(304.8, DisplayUnitType.DUT_MILLIMETERS), 9);
        }
    }
}
