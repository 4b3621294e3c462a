// Part of the stand-in for the host's API (Autodesk Revit): a face swept by lines joining two curves, such as the side
// of an extruded spline: (1 - v) Curve[0](u) + v Curve[1](u), with u the normalized parameter of both curves.
using System;

namespace Autodesk.Revit.DB
{
    public class RuledFace : Face
    {
        private readonly Curve curve0;
        private readonly Curve curve1;

        private readonly bool negated;

        /// <param name="negated">Whether the face's normal is the opposite of du x dv.</param>
        internal RuledFace(Curve curve0, Curve curve1, bool negated)
        {
            this.curve0 = curve0;
            this.curve1 = curve1;
            this.negated = negated;
        }

        public Curve get_Curve(int index) => (index == 0 ? curve0 : index == 1 ? curve1 : throw new ArgumentOutOfRangeException(nameof(index))).Clone();

        internal override XYZ PointAt(double u, double v) => curve0.Evaluate(u, true) * (1 - v) + curve1.Evaluate(u, true) * v;

        internal override XYZ DerivativeU(double u, double v)
        {
            return curve0.ComputeDerivatives(u, true).BasisX * (1 - v) + curve1.ComputeDerivatives(u, true).BasisX * v;
        }

        internal override XYZ DerivativeV(double u, double v) => curve1.Evaluate(u, true) - curve0.Evaluate(u, true);

        internal override XYZ NormalAt(double u, double v)
        {
            XYZ n = DerivativeU(u, v).CrossProduct(DerivativeV(u, v)).Normalize();
            return negated ? n.Negate() : n;
        }

        internal override UV ParametersOf(XYZ point)
        {
            // The ruling nearest to the point: sampled, then narrowed by golden-section search.
            Func<double, double> distance = u => point.DistanceTo(PointAt(u, RulingParameter(u, point)));
            const int samples = 64;
            int best = 0;
            for (int i = 1; i <= samples; i++)
                if (distance((double)i / samples) < distance((double)best / samples))
                    best = i;
            double a = Math.Max(0, best - 1) / (double)samples, b = Math.Min(samples, best + 1) / (double)samples;
            double g = (Math.Sqrt(5) - 1) / 2;
            for (int i = 0; i < 80 && b - a > 1e-13; i++)
            {
                double c = b - g * (b - a), d = a + g * (b - a);
                if (distance(c) < distance(d)) b = d; else a = c;
            }
            double uu = (a + b) / 2;
            return new UV(uu, RulingParameter(uu, point));
        }

        private double RulingParameter(double u, XYZ point)
        {
            XYZ a = curve0.Evaluate(u, true), ab = curve1.Evaluate(u, true) - a;
            return (point - a).DotProduct(ab) / ab.DotProduct(ab);
        }

        internal override Face TransformedSurface(Transform transform)
        {
            return new RuledFace(curve0.CreateTransformed(transform), curve1.CreateTransformed(transform), negated != transform.Determinant < 0);
        }
    }
}
