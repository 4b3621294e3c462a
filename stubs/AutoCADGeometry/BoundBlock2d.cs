// Stand-in for Autodesk.AutoCAD.Geometry.BoundBlock2d (AutoCAD geometry library), in its
// parallelogram form: a base point and two edge vectors.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public class BoundBlock2d
    {
        private readonly Point2d m_base;
        private readonly Vector2d m_dir1;
        private readonly Vector2d m_dir2;

        public BoundBlock2d(Point2d basePoint, Vector2d dir1, Vector2d dir2)
        {
            m_base = basePoint;
            m_dir1 = dir1;
            m_dir2 = dir2;
        }

        /// <summary>
        /// The point is base + s*dir1 + t*dir2 with s and t in [0, 1], within the point tolerance.
        /// With parallel or zero edges the block is a segment or the base point alone.
        /// </summary>
        public bool Contains(Point2d point)
        {
            double eps = Tolerance.Global.EqualPoint;
            Vector2d v = point - m_base;
            double det = Cross(m_dir1, m_dir2);
            double len1 = Math.Sqrt(m_dir1.X * m_dir1.X + m_dir1.Y * m_dir1.Y);
            double len2 = Math.Sqrt(m_dir2.X * m_dir2.X + m_dir2.Y * m_dir2.Y);
            if (Math.Abs(det) > eps * Math.Max(len1, len2))
            {
                double s = Cross(v, m_dir2) / det;
                double t = Cross(m_dir1, v) / det;
                double tolS = eps / len1;
                double tolT = eps / len2;
                return s >= -tolS && s <= 1 + tolS && t >= -tolT && t <= 1 + tolT;
            }

            // Degenerate block: the segment swept along the longer edge.
            Vector2d dir = len1 >= len2 ? m_dir1 : m_dir2;
            double len = Math.Max(len1, len2);
            if (len <= eps)
                return Math.Sqrt(v.X * v.X + v.Y * v.Y) <= eps;
            double ux = dir.X / len, uy = dir.Y / len;
            if (Math.Abs(v.X * uy - v.Y * ux) > eps)
                return false;
            double a1 = m_dir1.X * ux + m_dir1.Y * uy;
            double a2 = m_dir2.X * ux + m_dir2.Y * uy;
            double along = v.X * ux + v.Y * uy;
            return along >= Math.Min(0, a1) + Math.Min(0, a2) - eps && along <= Math.Max(0, a1) + Math.Max(0, a2) + eps;
        }

        private static double Cross(Vector2d a, Vector2d b)
        {
            return a.X * b.Y - a.Y * b.X;
        }
    }
}
