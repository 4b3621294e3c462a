// Part of the stand-in for the host's API (Autodesk Revit): a parametric curve, bound to a parameter range or not.
// Lines and arcs are projected and intersected exactly; other curves through their tessellation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Curve evaluation, length, tessellation, projection and intersection are all computed here
    /// from the subclass's PointAt and DerivativeAt. Length uses 8-point Gauss-Legendre quadrature
    /// over 64 equal pieces. Tessellation splits the range into 16 spans and keeps halving each
    /// span until its middle lies within 1/256 of its chord, to a depth of 10. Project finds the
    /// nearest tessellation point, then narrows the parameter by golden-section search between its
    /// neighbours. Line and arc pairs are intersected in closed form. Any other pair is intersected
    /// through meeting points of tessellation segments, so those hits are only as close as the
    /// chord tolerance.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        /// <summary>Distance below which two points count as one.</summary>
        internal const double Tolerance = 1e-6;

        /// <summary>Largest distance between a curved curve and its tessellation.</summary>
        internal const double ChordTolerance = 1.0 / 256;

        internal double startParameter;
        internal double endParameter;
        internal bool isBound = true;

        /// <summary>The point at raw parameter <paramref name="t"/>.</summary>
        internal abstract XYZ PointAt(double t);

        /// <summary>The first or second derivative at raw parameter <paramref name="t"/>.</summary>
        internal abstract XYZ DerivativeAt(double t, int order);

        internal abstract Curve TransformedBy(Transform transform);

        internal abstract Curve ReversedCopy();

        /// <summary>The period of a closed curve such as a circle, else 0.</summary>
        internal virtual double PeriodLength => 0;

        public bool IsBound => isBound;

        public bool IsCyclic => PeriodLength > 0;

        public Reference Reference { get; internal set; }

        public XYZ GetEndPoint(int index)
        {
            if (!isBound)
                throw new InvalidOperationException("The curve is unbound.");
            return PointAt(GetEndParameter(index));
        }

        public double GetEndParameter(int index)
        {
            if (index != 0 && index != 1)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (!isBound && !IsCyclic)
                throw new InvalidOperationException("The curve is unbound.");
            if (!isBound)
                return index == 0 ? startParameter : startParameter + PeriodLength;
            return index == 0 ? startParameter : endParameter;
        }

        public XYZ Evaluate(double parameter, bool normalized)
        {
            return PointAt(normalized ? ComputeRawParameter(parameter) : parameter);
        }

        public double ComputeNormalizedParameter(double rawParameter)
        {
            return (rawParameter - GetEndParameter(0)) / (GetEndParameter(1) - GetEndParameter(0));
        }

        internal double ComputeRawParameter(double normalizedParameter)
        {
            double s = GetEndParameter(0);
            return s + normalizedParameter * (GetEndParameter(1) - s);
        }

        /// <summary>Origin: the point; BasisX: the first derivative; BasisY: the second derivative; BasisZ: the unit
        /// binormal (zero where the curve is straight). Derivatives are taken by the normalized parameter when asked.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double raw = normalized ? ComputeRawParameter(parameter) : parameter;
            double scale = normalized ? GetEndParameter(1) - GetEndParameter(0) : 1.0;
            XYZ d1 = DerivativeAt(raw, 1) * scale;
            XYZ d2 = DerivativeAt(raw, 2) * (scale * scale);
            var t = Transform.Identity;
            t.Origin = PointAt(raw);
            t.BasisX = d1;
            t.BasisY = d2;
            t.BasisZ = d1.CrossProduct(d2).Normalize();
            return t;
        }

        /// <summary>The length of the bound curve, by Gauss-Legendre integration of the speed.</summary>
        public virtual double Length
        {
            get
            {
                double s = GetEndParameter(0), e = GetEndParameter(1);
                const int pieces = 64;
                double sum = 0, h = (e - s) / pieces;
                for (int i = 0; i < pieces; i++)
                {
                    double a = s + i * h;
                    for (int k = 0; k < GaussNodes.Length; k++)
                        sum += GaussWeights[k] * h / 2 * DerivativeAt(a + h / 2 * (1 + GaussNodes[k]), 1).GetLength();
                }
                return sum;
            }
        }

        /// <summary>
        /// In this stub this is simply the integrated Length. In Revit, ApproximateLength is a
        /// quicker estimate that may differ from Length.
        /// </summary>
        public double ApproximateLength => Length;

        /// <summary>Points along the curve, end points included, no farther from it than <see cref="ChordTolerance"/>.</summary>
        public virtual IList<XYZ> Tessellate()
        {
            var parameters = TessellationParameters();
            return parameters.Select(PointAt).ToList();
        }

        /// <summary>Parameters of the tessellation: the range split until each chord's middle is close to the curve.</summary>
        internal virtual List<double> TessellationParameters()
        {
            double s = GetEndParameter(0), e = GetEndParameter(1);
            var result = new List<double> { s };
            const int start = 16;
            for (int i = 0; i < start; i++)
                Subdivide(s + (e - s) * i / start, s + (e - s) * (i + 1) / start, 0, result);
            return result;
        }

        private void Subdivide(double a, double b, int depth, List<double> result)
        {
            double m = (a + b) / 2;
            XYZ pa = PointAt(a), pb = PointAt(b), pm = PointAt(m);
            XYZ chord = pb - pa;
            double deviation = chord.IsZeroLength() ? pm.DistanceTo(pa) : (pm - pa).CrossProduct(chord).GetLength() / chord.GetLength();
            if (depth < 10 && deviation > ChordTolerance)
            {
                Subdivide(a, m, depth + 1, result);
                Subdivide(m, b, depth + 1, result);
            }
            else
            {
                result.Add(b);
            }
        }

        /// <summary>The nearest point of the curve (of its bound part, if bound) to <paramref name="point"/>.</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            // Nearest tessellation point, then a golden-section search on the parameter interval around it.
            var ts = TessellationParameters();
            int best = 0;
            for (int i = 1; i < ts.Count; i++)
                if (PointAt(ts[i]).DistanceTo(point) < PointAt(ts[best]).DistanceTo(point))
                    best = i;
            double a = ts[Math.Max(0, best - 1)], b = ts[Math.Min(ts.Count - 1, best + 1)];
            double g = (Math.Sqrt(5) - 1) / 2;
            for (int i = 0; i < 100 && b - a > 1e-14; i++)
            {
                double c = b - g * (b - a), d = a + g * (b - a);
                if (PointAt(c).DistanceTo(point) < PointAt(d).DistanceTo(point))
                    b = d;
                else
                    a = c;
            }
            return MakeResult((a + b) / 2, point);
        }

        internal IntersectionResult MakeResult(double parameter, XYZ from)
        {
            XYZ p = PointAt(parameter);
            return new IntersectionResult { XYZPoint = p, Parameter = parameter, Distance = from == null ? 0 : p.DistanceTo(from), UVPoint = new UV(parameter, 0) };
        }

        /// <summary>Whether the parameter lies within the bound range (a closed curve's parameter counts modulo its period).</summary>
        public bool IsInside(double parameter)
        {
            if (!isBound)
                return true;
            double t = NormalizeParameter(parameter);
            double eps = 1e-9 * Math.Max(1, Math.Abs(endParameter - startParameter));
            return t >= startParameter - eps && t <= endParameter + eps;
        }

        /// <summary>A closed curve's parameter moved into [start, start + period); others unchanged.</summary>
        internal double NormalizeParameter(double parameter)
        {
            double p = PeriodLength;
            if (p <= 0)
                return parameter;
            double t = parameter;
            while (t < startParameter - 1e-12) t += p;
            while (t >= startParameter + p - 1e-12) t -= p;
            return t;
        }

        public Curve CreateTransformed(Transform transform) => TransformedBy(transform);

        public Curve CreateReversed()
        {
            if (!isBound)
                throw new InvalidOperationException("The curve is unbound.");
            return ReversedCopy();
        }

        public Curve Clone()
        {
            var copy = (Curve)MemberwiseClone();
            copy.Reference = null;
            return copy;
        }

        public void MakeBound(double startParameter, double endParameter)
        {
            if (endParameter <= startParameter)
                throw new ArgumentException("The end parameter must be greater than the start parameter.");
            this.startParameter = startParameter;
            this.endParameter = endParameter;
            isBound = !(IsCyclic && endParameter - startParameter >= PeriodLength - 1e-9);
        }

        public virtual void MakeUnbound()
        {
            isBound = false;
            if (IsCyclic)
                endParameter = startParameter + PeriodLength;
        }

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray ignored;
            return Intersect(curve, out ignored);
        }

        /// <summary>Overlap: the curves cross or touch at the points returned (U: parameter on this curve, V: on the other).
        /// For curves on one line or circle: Equal when they are the same, Subset when this one lies within the other
        /// unbound one, or when the two only share one end point (returned), Superset for the reverse, Overlap without
        /// points when they share a piece. Disjoint when they do not meet.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            List<double[]> hits;
            SetComparisonResult result;
            if (this is Line && curve is Line)
                result = IntersectLines((Line)this, (Line)curve, out hits);
            else if (this is Arc && curve is Arc)
                result = IntersectArcs((Arc)this, (Arc)curve, out hits);
            else if (this is Line && curve is Arc)
                result = IntersectLineArc((Line)this, (Arc)curve, out hits);
            else if (this is Arc && curve is Line)
            {
                result = IntersectLineArc((Line)curve, (Arc)this, out hits);
                hits = hits?.Select(h => new[] { h[1], h[0] }).ToList();
            }
            else
                result = IntersectTessellated(this, curve, out hits);

            if (hits != null && hits.Count > 0)
            {
                resultArray = new IntersectionResultArray();
                foreach (var h in hits)
                {
                    var r = MakeResult(h[0], null);
                    r.UVPoint = new UV(h[0], h[1]);
                    resultArray.Append(r);
                }
            }
            return result;
        }

        /// <summary>Whether the raw parameter lies on the curve, allowing <see cref="Tolerance"/> in length past its ends.</summary>
        internal bool ContainsParameter(double t)
        {
            if (!isBound)
                return true;
            if (IsInside(t))
                return true;
            double tn = NormalizeParameter(t);
            XYZ p = PointAt(tn);
            return p.DistanceTo(PointAt(startParameter)) <= Tolerance || p.DistanceTo(PointAt(endParameter)) <= Tolerance;
        }

        private static SetComparisonResult IntersectLines(Line a, Line b, out List<double[]> hits)
        {
            hits = new List<double[]>();
            XYZ d1 = a.Direction, d2 = b.Direction, w = b.basePoint - a.basePoint;
            XYZ cross = d1.CrossProduct(d2);
            if (cross.GetLength() < 1e-9)
            {
                if (w.CrossProduct(d1).GetLength() > Tolerance)
                    return SetComparisonResult.Disjoint;
                if (!a.isBound && !b.isBound) return SetComparisonResult.Equal;
                if (!b.isBound) return SetComparisonResult.Subset;
                if (!a.isBound) return SetComparisonResult.Superset;
                double p0 = a.ParameterOf(b.GetEndPoint(0)), p1 = a.ParameterOf(b.GetEndPoint(1));
                double lo = Math.Max(a.startParameter, Math.Min(p0, p1)), hi = Math.Min(a.endParameter, Math.Max(p0, p1));
                if (hi < lo - Tolerance)
                    return SetComparisonResult.Disjoint;
                if (hi - lo <= Tolerance)
                {
                    double t = (lo + hi) / 2;
                    hits.Add(new[] { t, b.ParameterOf(a.PointAt(t)) });
                    return SetComparisonResult.Subset;
                }
                if (Math.Abs(lo - a.startParameter) <= Tolerance && Math.Abs(hi - a.endParameter) <= Tolerance
                    && Math.Abs(Math.Min(p0, p1) - lo) <= Tolerance && Math.Abs(Math.Max(p0, p1) - hi) <= Tolerance)
                    return SetComparisonResult.Equal;
                hits = null;
                return SetComparisonResult.Overlap;
            }
            // Closest points of the two lines.
            double dd = d1.DotProduct(d2), wd1 = w.DotProduct(d1), wd2 = w.DotProduct(d2);
            double den = 1 - dd * dd;
            double s = (wd1 - dd * wd2) / den;
            double u = (dd * wd1 - wd2) / den;
            XYZ pa = a.basePoint + d1 * s, pb = b.basePoint + d2 * u;
            if (pa.DistanceTo(pb) > Tolerance)
                return SetComparisonResult.Disjoint;
            double paramA = a.ParameterOf(pa), paramB = b.ParameterOf(pb);
            if (!a.ContainsParameter(paramA) || !b.ContainsParameter(paramB))
                return SetComparisonResult.Disjoint;
            hits.Add(new[] { paramA, paramB });
            return SetComparisonResult.Overlap;
        }

        private static SetComparisonResult IntersectLineArc(Line line, Arc arc, out List<double[]> hits)
        {
            hits = new List<double[]>();
            var points = new List<XYZ>();
            XYZ n = arc.Normal, d = line.Direction, oc = line.basePoint - arc.Center;
            double dn = d.DotProduct(n);
            if (Math.Abs(dn) > 1e-9)
            {
                XYZ p = line.basePoint - d * (oc.DotProduct(n) / dn);
                if (Math.Abs(p.DistanceTo(arc.Center) - arc.Radius) <= Tolerance)
                    points.Add(p);
            }
            else
            {
                if (Math.Abs(oc.DotProduct(n)) > Tolerance)
                    return SetComparisonResult.Disjoint;
                // |oc + t d|^2 = r^2
                double b = oc.DotProduct(d), c = oc.DotProduct(oc) - arc.Radius * arc.Radius;
                XYZ foot = line.basePoint - d * b;
                double h = foot.DistanceTo(arc.Center);
                if (h > arc.Radius + Tolerance)
                    return SetComparisonResult.Disjoint;
                if (h >= arc.Radius - Tolerance)
                    points.Add(foot);
                else
                {
                    double root = Math.Sqrt(b * b - c);
                    points.Add(line.basePoint + d * (-b - root));
                    points.Add(line.basePoint + d * (-b + root));
                }
            }
            foreach (var p in points)
            {
                double tl = line.ParameterOf(p), ta = arc.ParameterOf(p);
                if (line.ContainsParameter(tl) && arc.ContainsParameter(ta))
                    hits.Add(new[] { tl, ta });
            }
            return hits.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        private static SetComparisonResult IntersectArcs(Arc a, Arc b, out List<double[]> hits)
        {
            hits = new List<double[]>();
            var points = new List<XYZ>();
            bool coplanar = a.Normal.CrossProduct(b.Normal).GetLength() < 1e-9 && Math.Abs((b.Center - a.Center).DotProduct(a.Normal)) <= Tolerance;
            if (coplanar)
            {
                double dist = a.Center.DistanceTo(b.Center);
                if (dist <= Tolerance && Math.Abs(a.Radius - b.Radius) <= Tolerance)
                    return CompareSameCircle(a, b, hits);
                if (dist <= Tolerance || dist > a.Radius + b.Radius + Tolerance || dist < Math.Abs(a.Radius - b.Radius) - Tolerance)
                    return SetComparisonResult.Disjoint;
                XYZ ex = (b.Center - a.Center) / dist, ey = a.Normal.CrossProduct(ex);
                double x = (dist * dist + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * dist);
                double y2 = a.Radius * a.Radius - x * x;
                if (y2 <= Tolerance * Tolerance)
                    points.Add(a.Center + ex * x);
                else
                {
                    double y = Math.Sqrt(y2);
                    points.Add(a.Center + ex * x + ey * y);
                    points.Add(a.Center + ex * x - ey * y);
                }
            }
            else
            {
                // Points of circle b in the plane of a: A cos t + B sin t + D = 0.
                double A = b.XDirection.DotProduct(a.Normal) * b.Radius, B = b.YDirection.DotProduct(a.Normal) * b.Radius;
                double D = (b.Center - a.Center).DotProduct(a.Normal);
                double m = Math.Sqrt(A * A + B * B);
                if (m < 1e-12 || Math.Abs(D) > m + Tolerance)
                    return SetComparisonResult.Disjoint;
                double phi = Math.Atan2(B, A), c = Math.Max(-1, Math.Min(1, -D / m));
                foreach (double t in new[] { phi + Math.Acos(c), phi - Math.Acos(c) })
                {
                    XYZ p = b.PointAt(t);
                    if (Math.Abs(p.DistanceTo(a.Center) - a.Radius) <= Tolerance && !points.Any(q => q.DistanceTo(p) <= Tolerance))
                        points.Add(p);
                }
            }
            foreach (var p in points)
            {
                double ta = a.ParameterOf(p), tb = b.ParameterOf(p);
                if (a.ContainsParameter(ta) && b.ContainsParameter(tb))
                    hits.Add(new[] { ta, tb });
            }
            return hits.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        private static SetComparisonResult CompareSameCircle(Arc a, Arc b, List<double[]> hits)
        {
            if (!a.isBound && !b.isBound) return SetComparisonResult.Equal;
            if (!b.isBound) return SetComparisonResult.Subset;
            if (!a.isBound) return SetComparisonResult.Superset;
            // b's range as angles of a, walking a's way round.
            double s = a.ParameterOf(b.GetEndPoint(0)), e = a.ParameterOf(b.GetEndPoint(1));
            if (a.Normal.DotProduct(b.Normal) < 0) { double tmp = s; s = e; e = tmp; }
            double period = 2 * Math.PI, eps = Tolerance / a.Radius;
            double aLen = a.endParameter - a.startParameter;
            double bs = s - a.startParameter, bLen = e - s;
            if (bLen <= 0) bLen += period;
            // Overlap of [0, aLen] with [bs, bs + bLen] and its shift by one period back.
            double total = 0;
            var touch = new List<double>();
            foreach (double shift in new[] { 0.0, -period })
            {
                double lo = Math.Max(0, bs + shift), hi = Math.Min(aLen, bs + shift + bLen);
                if (hi - lo > eps) total += hi - lo;
                else if (hi - lo >= -eps) touch.Add((lo + hi) / 2);
            }
            if (total <= eps)
            {
                if (touch.Count == 0)
                    return SetComparisonResult.Disjoint;
                foreach (double t in touch)
                {
                    double ta = a.startParameter + t;
                    hits.Add(new[] { ta, b.ParameterOf(a.PointAt(ta)) });
                }
                return SetComparisonResult.Subset;
            }
            if (Math.Abs(total - aLen) <= eps && Math.Abs(bLen - aLen) <= eps)
                return SetComparisonResult.Equal;
            return SetComparisonResult.Overlap;
        }

        private static SetComparisonResult IntersectTessellated(Curve a, Curve b, out List<double[]> hits)
        {
            hits = new List<double[]>();
            var pa = a.Tessellate();
            var pb = b.Tessellate();
            var found = new List<XYZ>();
            for (int i = 0; i + 1 < pa.Count; i++)
            {
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    XYZ p = SegmentMeet(pa[i], pa[i + 1], pb[j], pb[j + 1]);
                    if (p != null && !found.Any(q => q.DistanceTo(p) <= ChordTolerance))
                        found.Add(p);
                }
            }
            foreach (var p in found)
                hits.Add(new[] { a.Project(p).Parameter, b.Project(p).Parameter });
            return hits.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        /// <summary>The meeting point of two segments (closer than the chord tolerance), or null.</summary>
        private static XYZ SegmentMeet(XYZ a0, XYZ a1, XYZ b0, XYZ b1)
        {
            XYZ u = a1 - a0, v = b1 - b0, w = a0 - b0;
            double aa = u.DotProduct(u), bb = u.DotProduct(v), cc = v.DotProduct(v), dd = u.DotProduct(w), ee = v.DotProduct(w);
            double den = aa * cc - bb * bb;
            if (den < 1e-18)
                return null;
            double s = Math.Max(0, Math.Min(1, (bb * ee - cc * dd) / den));
            double t = Math.Max(0, Math.Min(1, (aa * ee - bb * dd) / den));
            XYZ p = a0 + u * s, q = b0 + v * t;
            return p.DistanceTo(q) <= ChordTolerance ? (p + q) / 2 : null;
        }

        internal static readonly double[] GaussNodes =
        {
            -0.9602898564975363, -0.7966664774136267, -0.5255324099163290, -0.1834346424956498,
            0.1834346424956498, 0.5255324099163290, 0.7966664774136267, 0.9602898564975363
        };

        internal static readonly double[] GaussWeights =
        {
            0.1012285362903763, 0.2223810344533745, 0.3137066458778873, 0.3626837833783620,
            0.3626837833783620, 0.3137066458778873, 0.2223810344533745, 0.1012285362903763
        };
    }
}
