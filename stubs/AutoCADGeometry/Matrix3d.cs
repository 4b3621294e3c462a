// Stand-in for Autodesk.AutoCAD.Geometry.Matrix3d (AutoCAD geometry library): a 4x4 transform,
// row-major, that maps column vectors (the translation is in the last column).
namespace Autodesk.AutoCAD.Geometry
{
    public struct Matrix3d
    {
        private readonly double[] m_values;

        public Matrix3d(double[] values)
        {
            m_values = (double[])values.Clone();
        }

        public static Matrix3d Identity
        {
            get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
        }

        public double this[int row, int column]
        {
            get { return m_values[row * 4 + column]; }
        }

        /// <summary>
        /// The transform that takes the first coordinate system onto the second: the point with
        /// coordinates (a, b, c) in the first goes to the point with the same coordinates in the
        /// second. The axes need not be unit or orthogonal, only independent.
        /// </summary>
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromXAxis, Vector3d fromYAxis, Vector3d fromZAxis,
            Point3d toOrigin, Vector3d toXAxis, Vector3d toYAxis, Vector3d toZAxis)
        {
            // Rows of the inverse of the matrix whose columns are the "from" axes.
            double det = fromXAxis.Dot(fromYAxis.CrossProduct(fromZAxis));
            Vector3d[] inverseRows =
            {
                fromYAxis.CrossProduct(fromZAxis).MultiplyBy(1 / det),
                fromZAxis.CrossProduct(fromXAxis).MultiplyBy(1 / det),
                fromXAxis.CrossProduct(fromYAxis).MultiplyBy(1 / det)
            };
            Vector3d[] toAxes = { toXAxis, toYAxis, toZAxis };
            Vector3d fromOffset = fromOrigin - Point3d.Origin;
            Vector3d toOffset = toOrigin - Point3d.Origin;

            double[] values = new double[16];
            for (int row = 0; row < 3; row++)
            {
                double translation = Component(toOffset, row);
                for (int column = 0; column < 3; column++)
                {
                    double sum = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        sum += Component(toAxes[k], row) * Component(inverseRows[k], column);
                    }
                    values[row * 4 + column] = sum;
                    translation -= sum * Component(fromOffset, column);
                }
                values[row * 4 + 3] = translation;
            }
            values[15] = 1;
            return new Matrix3d(values);
        }

        private static double Component(Vector3d v, int index)
        {
            return index == 0 ? v.X : (index == 1 ? v.Y : v.Z);
        }
    }
}
