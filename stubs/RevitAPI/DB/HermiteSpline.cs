// Part of the stand-in for the host's API (Autodesk Revit): a cubic Hermite spline through its control points. Its
// parameters are the running chord lengths; its tangents are Bessel's (the slope of the parabola through each point
// and its neighbours).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HermiteSpline : Curve
    {
        private readonly List<XYZ> points;
        private readonly List<XYZ> tangents;
        private readonly List<double> parameters;
        private readonly bool periodic;

        private HermiteSpline(List<XYZ> points, List<XYZ> tangents, List<double> parameters, bool periodic)
        {
            this.points = points;
            this.tangents = tangents;
            this.parameters = parameters;
            this.periodic = periodic;
            startParameter = parameters.First();
            endParameter = parameters.Last();
        }

        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic)
        {
            // A null list throws a NullReferenceException here, while Revit throws an
            // ArgumentNullException for a null argument.
            if (controlPoints.Count < 2)
                throw new ArgumentException("A Hermite spline needs at least two points.");
            var p = controlPoints.ToList();
            if (periodic)
                p.Add(p[0]);
            var t = new List<double> { 0 };
            for (int i = 1; i < p.Count; i++)
                t.Add(t[i - 1] + p[i].DistanceTo(p[i - 1]));
            int n = p.Count;
            var m = new XYZ[n];
            Func<int, XYZ> slope = i => (p[i + 1] - p[i]) / (t[i + 1] - t[i]);
            Func<XYZ, XYZ, double, double, XYZ> bessel = (d0, d1, h0, h1) => (d0 * h1 + d1 * h0) / (h0 + h1);
            for (int i = 1; i < n - 1; i++)
                m[i] = bessel(slope(i - 1), slope(i), t[i] - t[i - 1], t[i + 1] - t[i]);
            if (periodic && n > 2)
                m[0] = m[n - 1] = bessel(slope(n - 2), slope(0), t[n - 1] - t[n - 2], t[1] - t[0]);
            else if (n == 2)
                m[0] = m[1] = slope(0);
            else
            {
                m[0] = slope(0) * 2 - m[1];
                m[n - 1] = slope(n - 2) * 2 - m[n - 2];
            }
            if (periodic)
            {
                p.RemoveAt(n - 1);
            }
            return new HermiteSpline(p, m.Take(p.Count).ToList(), t, periodic);
        }

        public IList<XYZ> ControlPoints => points.ToList();
        public IList<XYZ> Tangents => tangents.ToList();
        public bool IsPeriodic => periodic;

        public DoubleArray Parameters
        {
            get
            {
                var a = new DoubleArray();
                parameters.ForEach(a.Append);
                return a;
            }
        }

        internal override double PeriodLength => periodic ? endParameter - startParameter : 0;

        private XYZ Point(int i) => points[i % points.Count];
        private XYZ Tangent(int i) => tangents[i % tangents.Count];

        private XYZ Hermite(double t, int order)
        {
            t = Math.Max(startParameter, Math.Min(endParameter, t));
            int i = 0;
            while (i < parameters.Count - 2 && t > parameters[i + 1]) i++;
            double h = parameters[i + 1] - parameters[i], s = (t - parameters[i]) / h;
            double[] c;
            if (order == 0)
                c = new[] { 2 * s * s * s - 3 * s * s + 1, s * s * s - 2 * s * s + s, -2 * s * s * s + 3 * s * s, s * s * s - s * s };
            else if (order == 1)
                c = new[] { (6 * s * s - 6 * s) / h, 3 * s * s - 4 * s + 1, (-6 * s * s + 6 * s) / h, 3 * s * s - 2 * s };
            else
                c = new[] { (12 * s - 6) / (h * h), (6 * s - 4) / h, (-12 * s + 6) / (h * h), (6 * s - 2) / h };
            return Point(i) * c[0] + Tangent(i) * (c[1] * (order == 0 ? h : 1)) + Point(i + 1) * c[2] + Tangent(i + 1) * (c[3] * (order == 0 ? h : 1));
        }

        internal override XYZ PointAt(double t) => Hermite(t, 0);

        internal override XYZ DerivativeAt(double t, int order) => Hermite(t, order);

        internal override Curve TransformedBy(Transform transform)
        {
            return new HermiteSpline(points.Select(transform.OfPoint).ToList(), tangents.Select(transform.OfVector).ToList(), parameters, periodic);
        }

        internal override Curve ReversedCopy()
        {
            var p = points.ToList();
            var m = tangents.Select(v => v.Negate()).ToList();
            if (periodic)
            {
                p.Add(p[0]);
                m.Add(m[0]);
            }
            p.Reverse();
            m.Reverse();
            if (periodic)
            {
                p.RemoveAt(p.Count - 1);
                m.RemoveAt(m.Count - 1);
            }
            double end = parameters.Last();
            var t = parameters.Select(x => end - x).Reverse().ToList();
            return new HermiteSpline(p, m, t, periodic);
        }
    }
}
