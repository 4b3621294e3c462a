/*
 * Mutable 2D point or vector with a length, in-place normalization and in-place rotation about the
 * origin; the parameterless constructor leaves both coordinates at 0.
 */
using System;

namespace RevitGeometryUtil
{
    public class Pt2D
    {
        private double x;
        private double y;

        public Pt2D()
        {

        }

        public Pt2D(double dX, double dY)
        {
            this.x = dX;
            this.y = dY;
        }

        public double X
        {
            get { return x; }
            set { x = value; }
        }
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public double Length()
        {
            return Math.Sqrt(this.x * this.x + this.y * this.y);
        }

        public void NormalSelf()
        {
            double dLen = Length();

            // A length within the absolute Eps of zero yields (0, 0) instead of a division by a
            // near-zero length.
            if (MathUtil.IsAlmostZero(dLen))
            {
                this.x = this.y = 0;
                return;
            }

            this.x /= dLen;
            this.y /= dLen;
        }

        public void RotateSelf(double angel)
        {
            double dSin = Math.Sin(angel);
            double dCos = Math.Cos(angel);

            // Rotates counterclockwise by angel radians; the new x goes to a temporary because y
            // still needs the old x. (1, 0) rotated by π/2 becomes (0, 1).
            double dXTemp = this.x * dCos - this.y * dSin;
            this.y = this.x * dSin + this.y * dCos;
            this.x = dXTemp;
        }
    }
}
