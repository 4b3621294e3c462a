/*
 * Mutable 3D point whose equality and ordering use MathUtil's relative tolerance, with a tolerant
 * comparison against a Revit XYZ.
 */
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class Pt3D
    {
        // propertys
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Pt3D()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        public Pt3D(double dX, double dY, double dZ)
        {
            X = dX;
            Y = dY;
            Z = dZ;
        }

        /// <summary>
        /// Orders by X, then Y, then Z. X and Y count as tied within the relative tolerance, while
        /// Z is compared exactly. Both arguments must be non-null.
        /// </summary>
        public static bool operator <(Pt3D pt1, Pt3D pt2)
        {
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X))
            {
                if (MathUtil.IsAlmostEqual(pt1.Y, pt2.Y))
                {
                    return pt1.Z < pt2.Z;
                }
                else
                {
                    return pt1.Y < pt2.Y;
                }
            }
            else
            {
                return pt1.X < pt2.X;
            }
        }

        /// <summary>
        /// Mirrors the less-than operator with the same tolerance rules.
        /// </summary>
        public static bool operator >(Pt3D pt1, Pt3D pt2)
        {
            if (MathUtil.IsAlmostEqual(pt1.X, pt2.X))
            {
                if (MathUtil.IsAlmostEqual(pt1.Y, pt2.Y))
                {
                    return pt1.Z > pt2.Z;
                }
                else
                {
                    return pt1.Y > pt2.Y;
                }
            }
            else
            {
                return pt1.X > pt2.X;
            }
        }

        /// <summary>
        /// Returns false for null or for any object that is not a Pt3D.
        /// </summary>
        public override bool Equals(object obj)
        {
            Pt3D pt = obj as Pt3D;
            if (pt == null)
                return false;
            else
                return MathUtil.IsAlmostEqual(X, pt.X) && MathUtil.IsAlmostEqual(Y, pt.Y) && MathUtil.IsAlmostEqual(Z, pt.Z);
        }

        /// <summary>
        /// A constant hash puts every point in one bucket. Hash-based collections still match
        /// points through Equals, but each lookup compares against every stored point.
        /// </summary>
        public override int GetHashCode()
        {
            // Equals compares with a tolerance, so equal points can differ slightly in every coordinate.
            return 0;
        }

        public bool IsAlmostEqual(Autodesk.Revit.DB.XYZ xyz)
        {
            return MathUtil.IsAlmostEqual(X, xyz.X) && 
                   MathUtil.IsAlmostEqual(Y, xyz.Y) && 
                   MathUtil.IsAlmostEqual(Z, xyz.Z);
        }
    }
}
