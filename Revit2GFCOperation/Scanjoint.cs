using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// One scan column: the hit nodes at a vertex X, plus links to the columns it joins to the
    /// right.
    /// </summary>
    internal class Scanjoint
    {
        public List<ScanNode> Nodes
        {
            get { return _nodes; }
        }
        public List<Scanjoint> Pre
        {
            get { return _pre; }
        }
        public List<Scanjoint> Next
        {
            get { return _next; }
        }
        public void SortNode()
        {
            _nodes.Sort(comparsionNode);
        }

        private List<ScanNode> _nodes = new List<ScanNode>();
        private List<Scanjoint> _pre = new List<Scanjoint>();
        private List<Scanjoint> _next = new List<Scanjoint>();

        private XYZ _vertex = new XYZ();

        public XYZ Vertex
        {
            get { return _vertex; }
            set { _vertex = value; }
        }

        public int comparsionNode(ScanNode left, ScanNode right)
        {
            // Ascending Y order. Equal Y returns 0.
            if (left.Vertex.Y > right.Vertex.Y)
            {
                return 1;
            }
            if (left.Vertex.Y < right.Vertex.Y)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Lines that share a start point are ordered by the Y of a point a short step along each
        /// line. The step is 0.0328 ft, which is 10 mm in Revit internal units.
        /// </summary>
        public int Comparison(Line left, Line right)
        {
            if (left.GetEndPoint(0).IsAlmostEqualTo(right.GetEndPoint(0)))
            {
                XYZ m_left = left.GetEndPoint(0) + 0.03280839895013123 * left.Direction;
                XYZ m_right = right.GetEndPoint(0) + 0.03280839895013123 * right.Direction;
                if (m_left.Y > m_right.Y)
                {
                    return 1;
                }
                else if (m_left.Y < m_right.Y)
                {
                    return -1;
                }
                return 0;
            }
            else if(left.GetEndPoint(0).Y  > right.GetEndPoint(0).Y)
            {
                return 1;
            }
            else if (left.GetEndPoint(0).Y < right.GetEndPoint(0).Y)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Pairs the sorted column-to-column segments two at a time, the lower and upper sides of a
        /// strip, and closes each pair with vertical connectors where their ends differ.
        /// </summary>
        public IList<CurveArray> GenerateLoop()
        {
            if (Next == null)
            {
                return null;
            }
            List<CurveArray> outCvs = new List<CurveArray>();

            List<Line> allLines = new List<Line>();
            foreach (var itemfrom in Nodes)
            {
                foreach (var itemjoint in Next)
                {
                    foreach (var itemto in itemjoint.Nodes)
                    {
                        HashSet<Line> tmpSet = new HashSet<Line>();
                        tmpSet.UnionWith(itemfrom.Edges);
                        tmpSet.IntersectWith(itemto.Edges);
                        if (tmpSet.Count > 0 && 
                            !itemfrom.Vertex.IsAlmostEqualTo(itemto.Vertex))
                        {
                            // A segment is made only between nodes that share an edge and are
                            // distinct points, because CreateBound rejects zero-length lines.
                            allLines.Add(Line.CreateBound(itemfrom.Vertex, itemto.Vertex));
                        }
                    }
                }
            }
            if (allLines.Count < 1)
            {
                return null;
            }
            ///排序
            allLines.Sort(Comparison);
            // If the segment count is odd, the last segment has no partner and is dropped.
            for (int i = 0; i < allLines.Count - 1; i += 2)
            {
                CurveArray cvArray = new CurveArray();
                // The first side is reversed so that the loop runs continuously: back along side
                // 1, across, forward along side 2, and back again.
                Curve curve1 = allLines[i].CreateReversed();
                Curve curve2 = allLines[i + 1];

                Line tempBeforeLine = null;
                if (!curve1.GetEndPoint(1).IsAlmostEqualTo(curve2.GetEndPoint(0)))
                {
                    tempBeforeLine = Line.CreateBound(curve1.GetEndPoint(1), curve2.GetEndPoint(0));
                }
                Line tempAfterLine = null;
                if (!curve1.GetEndPoint(0).IsAlmostEqualTo(curve2.GetEndPoint(1)))
                {
                    tempAfterLine = Line.CreateBound(curve2.GetEndPoint(1), curve1.GetEndPoint(0));
                }

                cvArray.Append(curve1);
                if (tempBeforeLine != null)
                {
                    cvArray.Append(tempBeforeLine);
                }
                cvArray.Append(curve2);
                if (tempAfterLine != null)
                {
                    cvArray.Append(tempAfterLine);
                }
                outCvs.Add(cvArray);
            }
            return outCvs;
        }
    }
}
