using System;

namespace ZenbeZa.GModel.Geometry
{
    /// <summary>
    /// 2D affine matrix for row vectors: (x, y) becomes (x * M11 + y * M21 + OffsetX,
    /// x * M12 + y * M22 + OffsetY). A new matrix is the identity.
    /// </summary>
    public class Matrix2D
    {
        private double m11 = 1;
        private double m12;
        private double m21;
        private double m22 = 1;
        private double offsetX;
        private double offsetY;

        /// <summary>
        /// Counterclockwise rotation about the origin by an angle in radians.
        /// </summary>
        public static Matrix2D CreateRotationRadians(double angle)
        {
            Matrix2D matrix = new Matrix2D();
            matrix.m11 = Math.Cos(angle);
            matrix.m12 = Math.Sin(angle);
            matrix.m21 = -Math.Sin(angle);
            matrix.m22 = Math.Cos(angle);
            return matrix;
        }

        /// <summary>
        /// Appends a scale along X and Y.
        /// </summary>
        public void Scale(double scaleX, double scaleY)
        {
            m11 *= scaleX;
            m21 *= scaleX;
            offsetX *= scaleX;
            m12 *= scaleY;
            m22 *= scaleY;
            offsetY *= scaleY;
        }

        /// <summary>
        /// Transforms the points in place.
        /// </summary>
        public void Transform(Point2D[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Point2D pt = points[i];
                points[i] = new Point2D(pt.X * m11 + pt.Y * m21 + offsetX, pt.X * m12 + pt.Y * m22 + offsetY);
            }
        }
    }
}
