// Part of the stand-in for the host's API (Autodesk Revit): operations on solids.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) => solid.TransformedBy(transform);

        /// <summary>The solid's connected volumes, each as a new solid: each outer profile loop with its holes, and
        /// pieces stacked on one another (from Boolean operations) joined where their profiles overlap.</summary>
        public static IList<Solid> SplitVolumes(Solid solid)
        {
            var pieces = solid.prisms.SelectMany(p => p.Lumps().Select(l => new Prism(l, p.Extrusion))).ToList();
            var group = Enumerable.Range(0, pieces.Count).ToArray();
            System.Func<int, int> find = null;
            find = i => group[i] == i ? i : (group[i] = find(group[i]));
            for (int i = 0; i < pieces.Count; i++)
                for (int j = i + 1; j < pieces.Count; j++)
                    if (Touch(pieces[i], pieces[j]))
                        group[find(i)] = find(j);
            return Enumerable.Range(0, pieces.Count).GroupBy(find).Select(g => new Solid(g.Select(i => pieces[i]).ToList())).ToList();
        }

        /// <summary>Whether one piece stands on the other: same direction, one's top on the other's bottom, profiles overlapping.</summary>
        private static bool Touch(Prism a, Prism b)
        {
            XYZ d = a.Up;
            PathsD ra, rb;
            double a0, a1, b0, b1;
            if (!a.AsRightPrism(d, a.Origin, a.XAxis, a.YAxis, out ra, out a0, out a1) || !b.AsRightPrism(d, a.Origin, a.XAxis, a.YAxis, out rb, out b0, out b1))
                return false;
            if (System.Math.Abs(a1 - b0) > Curve.Tolerance && System.Math.Abs(b1 - a0) > Curve.Tolerance)
                return false;
            return Clipper.Intersect(ra, rb, FillRule.NonZero, 6).Sum(p => System.Math.Abs(Clipper.Area(p))) > Curve.Tolerance;
        }
    }
}
