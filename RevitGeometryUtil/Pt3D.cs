/*
 * 3D point whose ordering and equality use MathUtil.IsAlmostEqual's relative tolerance on
 * coordinates. The < and > operators compare X first, then Y when the X values are almost equal,
 * then Z exactly when both X and Y are. Equals and IsAlmostEqual(XYZ) require all three
 * coordinates to be almost equal.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class Pt3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Pt3D()
        {
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
        }

        public Pt3D(double dX, double dY, double dZ)
        {
            this.X = dX;
            this.Y = dY;
            this.Z = dZ;
        }

        public static bool operator <(Pt3D pt1, Pt3D pt2)
        {
            // (1, 5, 0) and (1.0000001, 2, 0) have almost equal X, so Y decides and the first is
            // not less. Z is compared exactly, so two points can be Equals while one is still <
            // the other.
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X))
            {
                if (MathUtil.IsAlmostEqual(pt1.Y, pt2.Y))
                {
                    return pt1.Z < pt2.Z;
                }

                return pt1.Y < pt2.Y;
            }

            return pt1.X < pt2.X;
        }

        public static bool operator >(Pt3D pt1, Pt3D pt2)
        {
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X))
            {
                if (MathUtil.IsAlmostEqual(pt1.Y, pt2.Y))
                {
                    return pt1.Z > pt2.Z;
                }

                return pt1.Y > pt2.Y;
            }

            return pt1.X > pt2.X;
        }

        public override bool Equals(Object obj)
        {
            // Non-Pt3D objects and null both become null through as and return false.
            Pt3D pt3D = obj as Pt3D;

            if (pt3D == null)
            {
                return false;
            }

            return MathUtil.IsAlmostEqual(X, pt3D.X) && MathUtil.IsAlmostEqual(Y, pt3D.Y) && MathUtil.IsAlmostEqual(Z, pt3D.Z);
        }

        public override int GetHashCode()
        {
            // Equals compares with a tolerance, so equal points can differ slightly in every coordinate.
            return 0;
        }

        public bool IsAlmostEqual(XYZ xyz)
        {
            return MathUtil.IsAlmostEqual(X, xyz.X) && MathUtil.IsAlmostEqual(Y, xyz.Y) && MathUtil.IsAlmostEqual(Z, xyz.Z);
        }
    }
}
