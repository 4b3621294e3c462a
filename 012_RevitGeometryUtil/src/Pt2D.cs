/*
 * Mutable 2D point or vector that can be normalized and rotated in place.
 */
using System;

namespace RevitGeometryUtil
{
    public class Pt2D
    {
        public Pt2D()
        {
        }

        public Pt2D(double dX, double dY)
        {
            x = dX;
            y = dY;
        }

        // propertys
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

        // member methods
        public double Length()
        {
            double dRes = Math.Sqrt(x * x + y * y);
            return dRes;
        }

        /// <summary>
        /// Scales to unit length. A vector whose length is at most Eps becomes (0,0), which avoids
        /// dividing by a near-zero length.
        /// </summary>
        public void NormalSelf()
        {
            double dLen = Length();
            if (MathUtil.IsAlmostZero(dLen))
            {
                x = 0;
                y = 0;
            }
            else
            {
                x = x / dLen;
                y = y / dLen;
            }
        }

        /// <summary>
        /// Rotates counterclockwise about the origin by an angle in radians, so (1,0) rotated by
        /// π/2 becomes (0,1).
        /// </summary>
        public void RotateSelf(double angel)
        {
            double sin = Math.Sin(angel);
            double cos = Math.Cos(angel);
            double rx = x * cos - y * sin;
            double ry = x * sin + y * cos;
            x = rx;
            y = ry;
        }

        private double x;

        private double y;
    }
}
