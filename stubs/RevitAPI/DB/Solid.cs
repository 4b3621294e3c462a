// Part of the stand-in for the host's API (Autodesk Revit): a solid, made of extruded profiles (see Prism.cs), with
// its faces and shared edges. An empty solid (volume 0, no faces) is what an operation with no result gives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        internal readonly List<Prism> prisms;
        private readonly List<Face> faces = new List<Face>();
        private readonly List<Edge> edges = new List<Edge>();

        internal Solid(List<Prism> prisms)
        {
            this.prisms = prisms;
            foreach (var p in prisms)
                p.BuildFaces(faces, edges);
        }

        private Solid(List<Prism> prisms, List<Face> faces, List<Edge> edges)
        {
            this.prisms = prisms;
            this.faces = faces;
            this.edges = edges;
        }

        public FaceArray Faces
        {
            get
            {
                var a = new FaceArray();
                faces.ForEach(a.Append);
                return a;
            }
        }

        public EdgeArray Edges
        {
            get
            {
                var a = new EdgeArray();
                edges.ForEach(a.Append);
                return a;
            }
        }

        public double Volume => prisms.Sum(p => p.Volume);

        public double SurfaceArea => faces.Sum(f => f.Area);

        /// <summary>The box around the solid, as the host gives it: Transform moves to the box's centre, and Min and Max
        /// are the corners relative to that centre.</summary>
        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = edges.SelectMany(e => ExtremePoints(e.curve)).ToList();
            if (points.Count == 0)
                throw new InvalidOperationException("The solid is empty.");
            var min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            var max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
            XYZ center = (min + max) / 2;
            return new BoundingBoxXYZ { Min = min - center, Max = max - center, Transform = Transform.CreateTranslation(center) };
        }

        /// <summary>The curve's tessellation, and for an arc its exact extremes along X, Y and Z.</summary>
        private static IEnumerable<XYZ> ExtremePoints(Curve c)
        {
            var points = c.Tessellate().ToList();
            if (c is Arc arc)
            {
                for (int k = 0; k < 3; k++)
                {
                    double t = Math.Atan2(arc.YDirection[k], arc.XDirection[k]);
                    foreach (double a in new[] { t, t + Math.PI })
                        if (arc.IsInside(a))
                            points.Add(arc.PointAt(a));
                }
            }
            return points;
        }

        /// <summary>Whether the point lies in the solid or on its boundary.</summary>
        internal bool Contains(XYZ point) => prisms.Any(p => p.Contains(point));

        /// <summary>The pieces of the bound curve inside (or outside) the solid, cut where the curve meets its faces.</summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            if (!curve.IsBound)
                throw new ArgumentException("The curve must be bound.");
            double s = curve.GetEndParameter(0), e = curve.GetEndParameter(1);
            var cuts = new List<double> { s, e };
            foreach (var f in faces)
            {
                IntersectionResultArray hits;
                if (f.Intersect(curve, out hits) == SetComparisonResult.Overlap)
                    cuts.AddRange(hits.Cast<IntersectionResult>().Select(h => h.Parameter).Where(t => t > s && t < e));
            }
            cuts.Sort();
            bool inside = options.ResultType == SolidCurveIntersectionMode.CurveSegmentsInside;
            var ranges = new List<double[]>();
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                double a = cuts[i], b = cuts[i + 1];
                if (curve.PointAt(a).DistanceTo(curve.PointAt(b)) < Curve.Tolerance || Contains(curve.PointAt((a + b) / 2)) != inside)
                    continue;
                if (ranges.Count > 0 && Math.Abs(ranges.Last()[1] - a) < 1e-12)
                    ranges.Last()[1] = b;
                else
                    ranges.Add(new[] { a, b });
            }
            var segments = new List<Curve>();
            foreach (var r in ranges)
            {
                Curve piece = curve.Clone();
                piece.MakeBound(r[0], r[1]);
                segments.Add(piece);
            }
            return new SolidCurveIntersection(segments);
        }

        /// <summary>The solid moved by <paramref name="transform"/>, with the same faces and edges, references kept.</summary>
        internal Solid TransformedBy(Transform transform)
        {
            var edgeMap = edges.ToDictionary(e => e, e => new Edge(e.curve.CreateTransformed(transform)) { Reference = e.Reference });
            var newFaces = new List<Face>();
            foreach (var f in faces)
            {
                Face g = f.TransformedSurface(transform);
                g.Reference = f.Reference;
                // A mirroring transform turns the loops clockwise about the outward normal: walk them back.
                bool mirror = transform.Determinant < 0;
                foreach (var loop in f.loops)
                {
                    var uses = loop.Select(u => new KeyValuePair<Edge, bool>(edgeMap[u.Key], u.Value != mirror)).ToList();
                    if (mirror)
                        uses.Reverse();
                    g.AddLoop(uses);
                }
                newFaces.Add(g);
            }
            return new Solid(prisms.Select(p => p.Transformed(transform)).ToList(), newFaces, edges.Select(e => edgeMap[e]).ToList());
        }
    }
}
