// Part of the stand-in for the host's API (Autodesk Revit): a NURBS curve, evaluated by de Boor's algorithm; its raw
// parameter runs over the knots from Knots[Degree] to Knots[count of control points].
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class NurbSpline : Curve
    {
        private readonly List<XYZ> controlPoints;
        private readonly List<double> weights;
        private readonly List<double> knots;
        private readonly int degree;
        private readonly bool closed;
        private readonly bool rational;

        private NurbSpline(IList<XYZ> controlPoints, IList<double> weights, IList<double> knots, int degree, bool closed, bool rational)
        {
            if (degree < 1 || controlPoints.Count < degree + 1 || knots.Count != controlPoints.Count + degree + 1 || weights.Count != controlPoints.Count)
                throw new ArgumentException("The control points, weights, knots and degree do not fit together.");
            this.controlPoints = controlPoints.ToList();
            this.weights = weights.ToList();
            this.knots = knots.ToList();
            this.degree = degree;
            this.closed = closed;
            this.rational = rational;
            startParameter = knots[degree];
            endParameter = knots[controlPoints.Count];
        }

        public static NurbSpline Create(IList<XYZ> controlPoints, IList<double> weights, IList<double> knots, int degree, bool closed, bool rational)
        {
            return new NurbSpline(controlPoints, weights, knots, degree, closed, rational);
        }

        /// <summary>A spline of degree 3 (less for fewer points) with clamped uniform knots from 0 to 1.</summary>
        public static NurbSpline Create(IList<XYZ> controlPoints, IList<double> weights)
        {
            int n = controlPoints.Count;
            int degree = Math.Min(3, n - 1);
            var knots = new List<double>();
            for (int i = 0; i <= degree; i++) knots.Add(0);
            for (int i = 1; i < n - degree; i++) knots.Add((double)i / (n - degree));
            for (int i = 0; i <= degree; i++) knots.Add(1);
            bool rational = weights.Any(w => Math.Abs(w - weights[0]) > 1e-12);
            return new NurbSpline(controlPoints, weights, knots, degree, false, rational);
        }

        public IList<XYZ> CtrlPoints => controlPoints.ToList();
        public int Degree => degree;
        public bool isClosed => closed;
        public bool isRational => rational;

        public DoubleArray Knots
        {
            get
            {
                var a = new DoubleArray();
                knots.ForEach(a.Append);
                return a;
            }
        }

        public DoubleArray Weights
        {
            get
            {
                var a = new DoubleArray();
                weights.ForEach(a.Append);
                return a;
            }
        }

        internal override XYZ PointAt(double t)
        {
            int n = controlPoints.Count;
            t = Math.Max(knots[degree], Math.Min(knots[n], t));
            int k = degree;
            while (k < n - 1 && t >= knots[k + 1]) k++;
            // de Boor on homogeneous points (x w, y w, z w, w).
            var d = new double[degree + 1][];
            for (int j = 0; j <= degree; j++)
            {
                XYZ p = controlPoints[j + k - degree];
                double w = weights[j + k - degree];
                d[j] = new[] { p.X * w, p.Y * w, p.Z * w, w };
            }
            for (int r = 1; r <= degree; r++)
            {
                for (int j = degree; j >= r; j--)
                {
                    int i = j + k - degree;
                    double den = knots[i + degree - r + 1] - knots[i];
                    double alpha = den == 0 ? 0 : (t - knots[i]) / den;
                    for (int c = 0; c < 4; c++)
                        d[j][c] = (1 - alpha) * d[j - 1][c] + alpha * d[j][c];
                }
            }
            double[] h = d[degree];
            return new XYZ(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
        }

        internal override XYZ DerivativeAt(double t, int order)
        {
            double step = 1e-4 * (endParameter - startParameter);
            double a = Math.Max(startParameter, t - step), b = Math.Min(endParameter, t + step), m = (a + b) / 2;
            return order == 1
                ? (PointAt(b) - PointAt(a)) / (b - a)
                : (PointAt(b) - PointAt(m) * 2 + PointAt(a)) / ((b - m) * (m - a));
        }

        internal override Curve TransformedBy(Transform transform)
        {
            return new NurbSpline(controlPoints.Select(transform.OfPoint).ToList(), weights, knots, degree, closed, rational);
        }

        internal override Curve ReversedCopy()
        {
            double sum = knots.First() + knots.Last();
            var reversedKnots = knots.Select(k => sum - k).Reverse().ToList();
            var p = controlPoints.ToList();
            p.Reverse();
            var w = weights.ToList();
            w.Reverse();
            return new NurbSpline(p, w, reversedKnots, degree, closed, rational);
        }
    }
}
