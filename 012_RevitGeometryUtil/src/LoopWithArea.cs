/*
 * Pairs a point loop with its computed area so that loops can be sorted by size with the comparer.
 * It also carries an integer position that stays -1 until SetPos is called.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class LoopWithArea
    {
        private List<XYZ> m_loops;

        private double m_dArea;

        private int m_nPos;

        public LoopWithArea()
        {
            m_nPos = -1;
        }

        public double GetArea()
        {
            return m_dArea;
        }

        public void SetPos(int nPos)
        {
            m_nPos = nPos;
        }

        public int GetPos()
        {
            return m_nPos;
        }

        /// <summary>
        /// Keeps the given list itself and computes the area only here, so later edits to the list
        /// do not update the area.
        /// </summary>
        public void SetLoop(XYZ faceNormal, List<XYZ> loop)
        {
            m_loops = loop;
            m_dArea = GeometryUtil.CalPolygonArea(faceNormal, loop);
        }

        public List<XYZ> GetLoop()
        {
            return m_loops;
        }
    }

    public class LoopWithAreaComparer : IComparer<LoopWithArea>
    {
        public int Compare(LoopWithArea x, LoopWithArea y)
        {
            // Sorts ascending by absolute area, so the sign from loop orientation is ignored.
            return Math.Abs(x.GetArea()).CompareTo(Math.Abs(y.GetArea()));
        }
    }
}
