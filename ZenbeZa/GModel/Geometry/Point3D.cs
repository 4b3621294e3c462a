namespace ZenbeZa.GModel.Geometry
{
    /// <summary>
    /// 3D point with double coordinates
    /// </summary>
    public struct Point3D
    {
        public Point3D(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        internal double m_x;
        internal double m_y;
        internal double m_z;
    }
}
