// Part of the stand-in for the host's API (Autodesk Revit): a 3D point or vector, in feet.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double this[int index]
        {
            get { return index == 0 ? X : index == 1 ? Y : index == 2 ? Z : throw new ArgumentOutOfRangeException(nameof(index)); }
        }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
        /// <summary>
        /// Divide is internal here, while Revit's XYZ makes it public.
        /// </summary>
        internal XYZ Divide(double value) => new XYZ(X / value, Y / value, Z / value);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double DistanceTo(XYZ source) => Subtract(source).GetLength();
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;
        public bool IsZeroLength() => GetLength() < 1e-9;

        public XYZ CrossProduct(XYZ source)
        {
            return new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        }

        /// <summary>
        /// TripleProduct is internal here, while Revit's XYZ makes it public.
        /// </summary>
        internal double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        /// <summary>The unit vector; a zero vector stays zero.</summary>
        public XYZ Normalize()
        {
            double len = GetLength();
            return len < 1e-300 ? new XYZ(0, 0, 0) : Divide(len);
        }

        /// <summary>The angle between the two vectors, 0 to pi.</summary>
        public double AngleTo(XYZ source)
        {
            double cross = CrossProduct(source).GetLength();
            return Math.Atan2(cross, DotProduct(source));
        }

        /// <summary>The angle from this vector to <paramref name="right"/>, both projected onto the plane of
        /// <paramref name="normal"/>, counterclockwise about the normal, 0 to 2 pi.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(a.CrossProduct(b).DotProduct(n), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1e-9);

        public bool IsAlmostEqualTo(XYZ source, double tolerance)
        {
            return Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;
        }

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
        }
    }
}
