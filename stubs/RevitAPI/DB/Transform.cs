// Part of the stand-in for the host's API (Autodesk Revit): an affine transform (basis vectors and origin).
using System;

namespace Autodesk.Revit.DB
{
    public class Transform : APIObject
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        /// <summary>A new identity transform on each call, so callers may change it.</summary>
        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector)
        {
            return new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        }

        /// <summary>Rotation by <paramref name="angle"/> counterclockwise about <paramref name="axis"/> through the origin.</summary>
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            return CreateRotationAtPoint(axis, angle, XYZ.Zero);
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            Func<XYZ, XYZ> rotate = v => v.Multiply(Math.Cos(angle)) + k.CrossProduct(v).Multiply(Math.Sin(angle))
                + k.Multiply(k.DotProduct(v) * (1 - Math.Cos(angle)));
            var t = new Transform(XYZ.Zero, rotate(XYZ.BasisX), rotate(XYZ.BasisY), rotate(XYZ.BasisZ));
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        public void set_Basis(int index, XYZ value)
        {
            if (index == 0) BasisX = value;
            else if (index == 1) BasisY = value;
            else if (index == 2) BasisZ = value;
            else throw new ArgumentOutOfRangeException(nameof(index));
        }

        public bool IsIdentity => AlmostEqual(Identity);

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;

        /// <summary>This transform applied after <paramref name="right"/>: (this * right).OfPoint(p) = this.OfPoint(right.OfPoint(p)).</summary>
        public Transform Multiply(Transform right)
        {
            return new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
        }

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        /// <summary>
        /// Determinant is internal here, while Revit's Transform exposes it as a public property.
        /// </summary>
        internal double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < 1e-12)
                    throw new InvalidOperationException("The transform is not invertible.");
                // Rows of the inverse 3x3 are the cross products of the columns divided by the determinant.
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det;
                XYZ r1 = BasisZ.CrossProduct(BasisX) / det;
                XYZ r2 = BasisX.CrossProduct(BasisY) / det;
                var inv = new Transform(XYZ.Zero, new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z));
                inv.Origin = -inv.OfVector(Origin);
                return inv;
            }
        }

        public bool AlmostEqual(Transform right)
        {
            return Origin.IsAlmostEqualTo(right.Origin) && BasisX.IsAlmostEqualTo(right.BasisX)
                && BasisY.IsAlmostEqualTo(right.BasisY) && BasisZ.IsAlmostEqualTo(right.BasisZ);
        }
    }
}
