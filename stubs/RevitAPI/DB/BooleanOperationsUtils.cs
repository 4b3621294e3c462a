// Part of the stand-in for the host's API (Autodesk Revit): Boolean operations on solids.
// What the stand-in can do: solids whose bodies are all right prisms along one direction (the first body's extrusion
// direction); a box counts as a right prism along each of its three axes. The bodies are cut into slabs across that
// direction and each slab's profiles are combined as 2D polygons, so curved edges come out as their tessellation and
// a result of several slabs keeps the faces between them. Any other pair of solids throws InvalidOperationException,
// as the host does when an operation fails.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            Prism first = solid0.prisms.Concat(solid1.prisms).FirstOrDefault();
            if (first == null)
                return new Solid(new List<Prism>());
            XYZ d = first.Extrusion.Normalize(), origin = first.Origin, x = Plane.ArbitraryXAxis(d), y = d.CrossProduct(x);
            var bodies0 = RightPrisms(solid0, d, origin, x, y);
            var bodies1 = RightPrisms(solid1, d, origin, x, y);
            var levels = bodies0.Concat(bodies1).SelectMany(b => new[] { b.Item2, b.Item3 }).OrderBy(z => z).ToList();
            var cuts = new List<double>();
            foreach (double z in levels)
                if (cuts.Count == 0 || z - cuts.Last() > Curve.Tolerance)
                    cuts.Add(z);
            var clipType = booleanType == BooleanOperationsType.Union ? Clipper2Lib.ClipType.Union
                : booleanType == BooleanOperationsType.Difference ? Clipper2Lib.ClipType.Difference : Clipper2Lib.ClipType.Intersection;
            var result = new List<Prism>();
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                double mid = (cuts[i] + cuts[i + 1]) / 2;
                PathsD a = Region(bodies0, mid), b = Region(bodies1, mid);
                PathsD r = Clipper.BooleanOp(clipType, a, b, FillRule.NonZero, 6);
                r = new PathsD(r.Where(p => Math.Abs(Clipper.Area(p)) > Curve.Tolerance));
                if (r.Count == 0)
                    continue;
                XYZ at = origin + d * cuts[i];
                var loops = r.Select(p => Enumerable.Range(0, p.Count).Select(k =>
                    (Curve)Prism.Segment(at + x * p[k].x + y * p[k].y, at + x * p[(k + 1) % p.Count].x + y * p[(k + 1) % p.Count].y)));
                result.Add(new Prism(loops, d * (cuts[i + 1] - cuts[i])));
            }
            return new Solid(result);
        }

        private static List<Tuple<PathsD, double, double>> RightPrisms(Solid solid, XYZ d, XYZ origin, XYZ x, XYZ y)
        {
            var list = new List<Tuple<PathsD, double, double>>();
            foreach (var p in solid.prisms)
            {
                PathsD region;
                double from, to;
                if (!p.AsRightPrism(d, origin, x, y, out region, out from, out to))
                    throw new InvalidOperationException("Failed to perform the Boolean operation for the two solids.");
                list.Add(Tuple.Create(region, from, to));
            }
            return list;
        }

        private static PathsD Region(List<Tuple<PathsD, double, double>> bodies, double level)
        {
            var all = new PathsD();
            foreach (var b in bodies.Where(b => b.Item2 < level && level < b.Item3))
                all = Clipper.Union(all, b.Item1, FillRule.NonZero, 6);
            return all;
        }
    }
}
