// Stand-in for Autodesk.AutoCAD.Geometry.Vector3d (AutoCAD geometry library): vector algebra and
// the parallel and perpendicular tests.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d XAxis
        {
            get { return new Vector3d(1, 0, 0); }
        }

        public static Vector3d YAxis
        {
            get { return new Vector3d(0, 1, 0); }
        }

        public static Vector3d ZAxis
        {
            get { return new Vector3d(0, 0, 1); }
        }

        public Vector3d CrossProduct(Vector3d v)
        {
            return new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        }

        public bool IsParallelTo(Vector3d v)
        {
            return IsParallelTo(v, Tolerance.Global);
        }

        /// <summary>
        /// Parallel in either sense: the sine of the angle between the two is within the vector
        /// tolerance. A zero vector is parallel to nothing.
        /// </summary>
        public bool IsParallelTo(Vector3d v, Tolerance tol)
        {
            if (IsZero(tol) || v.IsZero(tol))
                return false;
            return Unit().CrossProduct(v.Unit()).Length <= tol.EqualVector;
        }

        /// <summary>
        /// The cosine of the angle between the two is within the vector tolerance.
        /// </summary>
        public bool IsPerpendicularTo(Vector3d v)
        {
            Tolerance tol = Tolerance.Global;
            if (IsZero(tol) || v.IsZero(tol))
                return false;
            return Math.Abs(Unit().Dot(v.Unit())) <= tol.EqualVector;
        }

        internal double Dot(Vector3d v)
        {
            return X * v.X + Y * v.Y + Z * v.Z;
        }

        internal double Length
        {
            get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        internal bool IsZero(Tolerance tol)
        {
            return Length <= tol.EqualVector;
        }

        internal Vector3d Unit()
        {
            double len = Length;
            return new Vector3d(X / len, Y / len, Z / len);
        }

        internal Vector3d Add(Vector3d v)
        {
            return new Vector3d(X + v.X, Y + v.Y, Z + v.Z);
        }

        internal Vector3d Subtract(Vector3d v)
        {
            return new Vector3d(X - v.X, Y - v.Y, Z - v.Z);
        }

        internal Vector3d MultiplyBy(double s)
        {
            return new Vector3d(s * X, s * Y, s * Z);
        }
    }
}
