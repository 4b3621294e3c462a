// Stand-in for Autodesk.AutoCAD.DatabaseServices.Extents3d (AutoCAD database library): the box
// that holds every point added to it.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Extents3d
    {
        private bool m_empty = true;
        private Point3d m_min;
        private Point3d m_max;

        public void AddPoint(Point3d point)
        {
            if (m_empty)
            {
                m_min = point;
                m_max = point;
                m_empty = false;
                return;
            }
            m_min = new Point3d(Math.Min(m_min.X, point.X), Math.Min(m_min.Y, point.Y), Math.Min(m_min.Z, point.Z));
            m_max = new Point3d(Math.Max(m_max.X, point.X), Math.Max(m_max.Y, point.Y), Math.Max(m_max.Z, point.Z));
        }
    }
}
