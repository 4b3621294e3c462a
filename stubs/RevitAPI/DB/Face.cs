// Part of the stand-in for the host's API (Autodesk Revit): a bounded face of a solid. Its edge loops are shared Edge
// objects: the outer loop runs counterclockwise about the face's normal (which points out of the solid), inner loops
// clockwise. Projection, containment, triangulation and intersection work on the face's parameter (UV) domain; curved
// faces are handled through their triangulation.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        /// <summary>The edge loops: each use of an edge, and whether the face walks it against the edge's own curve.</summary>
        internal List<List<KeyValuePair<Edge, bool>>> loops = new List<List<KeyValuePair<Edge, bool>>>();

        public Reference Reference { get; internal set; }

        /// <summary>The point at surface parameters (u, v).</summary>
        internal abstract XYZ PointAt(double u, double v);

        internal abstract XYZ DerivativeU(double u, double v);

        internal abstract XYZ DerivativeV(double u, double v);

        /// <summary>The unit normal at (u, v), pointing out of the solid.</summary>
        internal abstract XYZ NormalAt(double u, double v);

        /// <summary>The surface parameters of the surface point nearest to <paramref name="point"/>.</summary>
        internal abstract UV ParametersOf(XYZ point);

        /// <summary>A copy with the surface moved by <paramref name="transform"/> (its edges are set by the caller).</summary>
        internal abstract Face TransformedSurface(Transform transform);

        /// <summary>Adds a loop of edge uses, each edge recording this face as one of its two faces.</summary>
        internal void AddLoop(IEnumerable<KeyValuePair<Edge, bool>> uses)
        {
            var loop = uses.ToList();
            foreach (var use in loop)
                use.Key.AddFace(this, use.Value);
            loops.Add(loop);
        }

        /// <summary>Adds a loop of curves, each becoming an edge of this face alone.</summary>
        internal void AddLoop(IEnumerable<Curve> curves)
        {
            AddLoop(curves.Select(c => new KeyValuePair<Edge, bool>(new Edge(c), false)));
        }

        internal IEnumerable<List<Curve>> CurveLoops()
        {
            return loops.Select(l => l.Select(u => u.Value ? u.Key.curve.CreateReversed() : u.Key.curve.Clone()).ToList());
        }

        public EdgeArrayArray EdgeLoops
        {
            get
            {
                var result = new EdgeArrayArray();
                foreach (var loop in loops)
                {
                    var edges = new EdgeArray();
                    loop.ForEach(u => edges.Append(u.Key));
                    result.Append(edges);
                }
                return result;
            }
        }

        public IList<CurveLoop> GetEdgesAsCurveLoops() => CurveLoops().Select(CurveLoop.Create).ToList();

        /// <summary>The loops in the UV domain, from the tessellated edges.</summary>
        internal List<List<UV>> DomainLoops()
        {
            var result = new List<List<UV>>();
            foreach (var loop in CurveLoops())
            {
                var points = new List<UV>();
                foreach (var c in loop)
                {
                    var ps = c.Tessellate();
                    for (int i = 0; i + 1 < ps.Count; i++)
                        points.Add(ParametersOf(ps[i]));
                }
                result.Add(points);
            }
            return result;
        }

        internal PathsD DomainPaths()
        {
            var paths = new PathsD();
            foreach (var loop in DomainLoops())
            {
                var path = new PathD();
                loop.ForEach(p => path.Add(new PointD(p.U, p.V)));
                paths.Add(path);
            }
            return paths;
        }

        /// <summary>Whether the UV point lies within the face's loops (on an edge counts as inside).</summary>
        public bool IsInside(UV point)
        {
            int crossings = 0;
            foreach (var loop in DomainLoops())
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    UV a = loop[i], b = loop[(i + 1) % loop.Count];
                    UV ab = b - a, ap = point - a;
                    double len = ab.GetLength();
                    if (len > 0 && Math.Abs(ab.CrossProduct(ap)) / len <= Curve.Tolerance && ap.DotProduct(ab) >= -Curve.Tolerance * len
                        && ap.DotProduct(ab) <= len * len + Curve.Tolerance * len)
                        return true;
                    if ((a.V > point.V) != (b.V > point.V) && point.U < a.U + (point.V - a.V) * (b.U - a.U) / (b.V - a.V))
                        crossings++;
                }
            }
            return crossings % 2 == 1;
        }

        public BoundingBoxUV GetBoundingBox()
        {
            var points = DomainLoops().SelectMany(l => l).ToList();
            return new BoundingBoxUV(points.Min(p => p.U), points.Min(p => p.V), points.Max(p => p.U), points.Max(p => p.V));
        }

        /// <summary>The area, from the triangulation; planar and cylindrical faces compute it exactly.</summary>
        public virtual double Area
        {
            get
            {
                Mesh mesh = Triangulate();
                double sum = 0;
                for (int i = 0; i < mesh.NumTriangles; i++)
                {
                    var t = mesh.get_Triangle(i);
                    sum += (t.get_Vertex(1) - t.get_Vertex(0)).CrossProduct(t.get_Vertex(2) - t.get_Vertex(0)).GetLength() / 2;
                }
                return sum;
            }
        }

        public Mesh Triangulate() => Triangulate(0.5);

        /// <summary>Triangles covering the face, counterclockwise about its normal; the level of detail is not used.</summary>
        public Mesh Triangulate(double levelOfDetail)
        {
            var paths = DomainPaths();
            // Loops in the domain run as in 3D when the surface frame (u, v, normal) is right-handed.
            PathsD triangles;
            Clipper.Triangulate(Clipper.Union(paths, new PathsD(), FillRule.EvenOdd, 6), 6, out triangles, true);
            var vertices = new List<XYZ>();
            var indices = new List<int>();
            var index = new Dictionary<string, int>();
            var refined = new PathsD();
            foreach (var tri in triangles ?? new PathsD())
                if (tri.Count == 3)
                    Refine(tri, 0, refined);
            foreach (var tri in refined)
            {
                var ids = tri.Select(p =>
                {
                    string key = p.x.ToString("R") + "," + p.y.ToString("R");
                    int id;
                    if (!index.TryGetValue(key, out id))
                    {
                        id = vertices.Count;
                        index[key] = id;
                        vertices.Add(PointAt(p.x, p.y));
                    }
                    return id;
                }).ToList();
                // Keep each triangle counterclockwise about the face normal.
                XYZ n = (vertices[ids[1]] - vertices[ids[0]]).CrossProduct(vertices[ids[2]] - vertices[ids[0]]);
                UV c = new UV(tri.Average(p => p.x), tri.Average(p => p.y));
                if (n.DotProduct(NormalAt(c.U, c.V)) < 0)
                    ids.Reverse();
                indices.AddRange(ids);
            }
            return new Mesh(vertices, indices);
        }

        /// <summary>Splits a UV triangle in four until its edges lie within the chord tolerance of a curved surface.</summary>
        private void Refine(PathD tri, int depth, PathsD result)
        {
            var mids = new PathD();
            bool split = false;
            for (int i = 0; i < 3; i++)
            {
                PointD a = tri[i], b = tri[(i + 1) % 3], m = new PointD((a.x + b.x) / 2, (a.y + b.y) / 2);
                mids.Add(m);
                XYZ chordMid = (PointAt(a.x, a.y) + PointAt(b.x, b.y)) / 2;
                split |= !(this is PlanarFace) && chordMid.DistanceTo(PointAt(m.x, m.y)) > Curve.ChordTolerance;
            }
            if (!split || depth >= 6)
            {
                result.Add(tri);
                return;
            }
            Refine(new PathD { tri[0], mids[0], mids[2] }, depth + 1, result);
            Refine(new PathD { mids[0], tri[1], mids[1] }, depth + 1, result);
            Refine(new PathD { mids[2], mids[1], tri[2] }, depth + 1, result);
            Refine(new PathD { mids[0], mids[1], mids[2] }, depth + 1, result);
        }

        /// <summary>The nearest point of the face to <paramref name="point"/>, or null when the point's foot on the
        /// surface lies outside the face.</summary>
        public IntersectionResult Project(XYZ point)
        {
            UV uv = ParametersOf(point);
            if (!IsInside(uv))
                return null;
            XYZ p = PointAt(uv.U, uv.V);
            return new IntersectionResult { XYZPoint = p, UVPoint = uv, Distance = p.DistanceTo(point) };
        }

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray ignored;
            return Intersect(curve, out ignored);
        }

        /// <summary>Overlap with the points where the curve meets the face, Subset when the curve lies on the face's
        /// surface and touches the face, else Disjoint.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            var ts = curve.TessellationParameters();
            if (!(this is PlanarFace))
            {
                // A curved face may be crossed twice between two tessellation points: look closer.
                ts = Enumerable.Range(0, (ts.Count - 1) * 16 + 1).Select(i => i % 16 == 0 ? ts[i / 16] : ts[i / 16] + (ts[i / 16 + 1] - ts[i / 16]) * (i % 16) / 16).ToList();
            }
            Func<double, double> side = t => SignedDistance(curve.PointAt(t));
            if (ts.All(t => Math.Abs(side(t)) <= Curve.Tolerance))
                return ts.Any(t => IsInside(ParametersOf(curve.PointAt(t)))) ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            var found = new List<double>();
            for (int i = 0; i < ts.Count; i++)
            {
                double a = ts[i], fa = side(a);
                if (Math.Abs(fa) <= Curve.Tolerance)
                {
                    found.Add(a);
                    continue;
                }
                if (i + 1 == ts.Count)
                    break;
                double b = ts[i + 1], fb = side(b);
                if (Math.Abs(fb) <= Curve.Tolerance || Math.Sign(fa) == Math.Sign(fb))
                    continue;
                for (int k = 0; k < 100 && b - a > 1e-13; k++)
                {
                    double m = (a + b) / 2, fm = side(m);
                    if (Math.Sign(fm) == Math.Sign(fa)) { a = m; fa = fm; } else b = m;
                }
                found.Add((a + b) / 2);
            }
            foreach (double t in found)
            {
                XYZ p = curve.PointAt(t);
                UV uv = ParametersOf(p);
                if (!IsInside(uv) || (results != null && results.Cast<IntersectionResult>().Any(r => r.XYZPoint.DistanceTo(p) <= Curve.Tolerance)))
                    continue;
                results = results ?? new IntersectionResultArray();
                results.Append(new IntersectionResult { XYZPoint = p, UVPoint = uv, Parameter = t, Distance = 0 });
            }
            return results == null ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        /// <summary>The distance of the point from the face's surface, positive on the side the normal points to.</summary>
        internal double SignedDistance(XYZ point)
        {
            UV uv = ParametersOf(point);
            return (point - PointAt(uv.U, uv.V)).DotProduct(NormalAt(uv.U, uv.V));
        }

        /// <summary>For two planar faces: Intersecting with the segment of their planes' line that lies in both faces.</summary>
        public FaceIntersectionFaceResult Intersect(Face face, out Curve result)
        {
            result = null;
            var a = this as PlanarFace;
            var b = face as PlanarFace;
            if (a == null || b == null)
                return FaceIntersectionFaceResult.Failure;
            XYZ dir = a.FaceNormal.CrossProduct(b.FaceNormal);
            if (dir.GetLength() < 1e-9)
                return FaceIntersectionFaceResult.NonIntersecting;
            dir = dir.Normalize();
            // A point on both planes: along a's plane, towards b's plane.
            XYZ inA = a.FaceNormal.CrossProduct(dir);
            double step = (b.Origin - a.Origin).DotProduct(b.FaceNormal) / inA.DotProduct(b.FaceNormal);
            var line = Line.CreateUnbound(a.Origin + inA * step, dir);
            List<double[]> ia = a.InsideIntervals(line), ib = b.InsideIntervals(line);
            foreach (var x in ia)
            {
                foreach (var y in ib)
                {
                    double lo = Math.Max(x[0], y[0]), hi = Math.Min(x[1], y[1]);
                    if (hi - lo >= Line.ShortCurveTolerance)
                    {
                        result = Line.CreateBound(line.PointAt(lo), line.PointAt(hi));
                        return FaceIntersectionFaceResult.Intersecting;
                    }
                }
            }
            return FaceIntersectionFaceResult.NonIntersecting;
        }
    }
}
