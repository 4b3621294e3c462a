// Part of the stand-in for the host's API (Autodesk Revit): a 2D point or vector, e.g. on a face.
using System;

namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);
        public double GetLength() => Math.Sqrt(U * U + V * V);
        public double DistanceTo(UV source) => Subtract(source).GetLength();
        public double DotProduct(UV source) => U * source.U + V * source.V;
        public double CrossProduct(UV source) => U * source.V - V * source.U;

        public bool IsAlmostEqualTo(UV source) => IsAlmostEqualTo(source, 1e-9);

        public bool IsAlmostEqualTo(UV source, double tolerance)
        {
            return Math.Abs(U - source.U) <= tolerance && Math.Abs(V - source.V) <= tolerance;
        }

        /// <summary>
        /// Subtraction is the only operator here; Revit's UV also offers addition, negation and
        /// scaling.
        /// </summary>
        public static UV operator -(UV left, UV right) => left.Subtract(right);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F9}, {1:F9})", U, V);
        }
    }
}
