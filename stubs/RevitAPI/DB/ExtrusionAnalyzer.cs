// Part of the stand-in for the host's API (Autodesk Revit): reads a solid as an extrusion along a direction. It works
// for solids whose bodies are right prisms along that direction (see BooleanOperationsUtils.cs); others throw
// InvalidOperationException, as the host does for a solid it cannot analyze.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public class ExtrusionAnalyzer : APIObject
    {
        private readonly PlanarFace extrusionBase;

        private ExtrusionAnalyzer(PlanarFace extrusionBase, double start, double end)
        {
            this.extrusionBase = extrusionBase;
            StartParameter = start;
            EndParameter = end;
        }

        /// <summary>Analyzes the solid as an extrusion along <paramref name="direction"/>, its base drawn on <paramref name="plane"/>.</summary>
        public static ExtrusionAnalyzer Create(Solid solid, Plane plane, XYZ direction)
        {
            XYZ d = direction.Normalize(), x = plane.XVec, y = d.CrossProduct(x).Normalize();
            x = y.CrossProduct(d);
            var region = new PathsD();
            double start = double.MaxValue, end = double.MinValue;
            foreach (var p in solid.prisms)
            {
                PathsD r;
                double from, to;
                if (!p.AsRightPrism(d, plane.Origin, x, y, out r, out from, out to))
                    throw new InvalidOperationException("The solid is not an extrusion along the direction.");
                region = Clipper.Union(region, r, FillRule.NonZero, 6);
                start = Math.Min(start, from);
                end = Math.Max(end, to);
            }
            if (region.Count == 0)
                throw new InvalidOperationException("The solid is empty.");
            // The base lies on the plane, seen from the side the extrusion leaves: its normal points against the direction.
            var face = new PlanarFace(plane.Origin, d.Negate(), x);
            foreach (var path in region)
            {
                var pts = path.Select(q => plane.Origin + x * q.x + y * q.y).ToList();
                if (Clipper.Area(path) > 0)
                    pts.Reverse();
                face.AddLoop(Enumerable.Range(0, pts.Count).Select(k => (Curve)Prism.Segment(pts[k], pts[(k + 1) % pts.Count])));
            }
            return new ExtrusionAnalyzer(face, start, end);
        }

        /// <summary>The extrusion's profile as a face on the analyzer's plane.</summary>
        public Face GetExtrusionBase() => extrusionBase;

        /// <summary>Where the extrusion starts, as a distance along the direction from the plane.</summary>
        public double StartParameter { get; }

        /// <summary>Where the extrusion ends, as a distance along the direction from the plane.</summary>
        public double EndParameter { get; }
    }
}
