namespace ZenbeZa.GModel.Geometry
{
    /// <summary>
    /// 4x4 matrix for row vectors, given row by row.
    /// </summary>
    public struct Matrix3D
    {
        public Matrix3D(double m11, double m12, double m13, double m14,
                        double m21, double m22, double m23, double m24,
                        double m31, double m32, double m33, double m34,
                        double offsetX, double offsetY, double offsetZ, double m44)
        {
            // A vector has no position, so only the upper 3x3 part ever acts on one.
            m_11 = m11;
            m_12 = m12;
            m_13 = m13;
            m_21 = m21;
            m_22 = m22;
            m_23 = m23;
            m_31 = m31;
            m_32 = m32;
            m_33 = m33;
        }

        /// <summary>
        /// Transforms a vector: the row vector times the upper 3x3 part.
        /// </summary>
        public Vector3D Transform(Vector3D vector)
        {
            return new Vector3D(vector.m_x * m_11 + vector.m_y * m_21 + vector.m_z * m_31,
                                vector.m_x * m_12 + vector.m_y * m_22 + vector.m_z * m_32,
                                vector.m_x * m_13 + vector.m_y * m_23 + vector.m_z * m_33);
        }

        private double m_11;
        private double m_12;
        private double m_13;
        private double m_21;
        private double m_22;
        private double m_23;
        private double m_31;
        private double m_32;
        private double m_33;
    }
}
