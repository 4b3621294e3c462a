/*
 * Cuts a polygon made of straight edges into trapezoids and triangles using vertical scan lines.
 * Split puts a vertical line through each vertex (one per distinct X) and records where it crosses
 * the edges as nodes of a Scanjoint, and filterNode keeps the crossings that belong to the
 * polygon. buildShip then sorts the joints left to right and links each one to later joints
 * reached along a shared edge. Each joint's GenerateLoop closes the pieces between itself and the
 * joints it links to.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 简单多边形切分 多边形必须为一笔画的形状
    /// </summary>
    public class PolygonSplit
    {
        public IList<CurveArray> Split(IEnumerable<Line> edges)
        {
            // ScanXYZComparer treats points whose X values lie within 0.001 as equal, so only one
            // vertex per distinct X survives and each scan line is made once.
            HashSet<XYZ> vertext = new HashSet<XYZ>(ScanXYZComparer.Comparer);
            foreach (Line ln in edges)
            {
                vertext.Add(ln.GetEndPoint(0));
                vertext.Add(ln.GetEndPoint(1));
            }
            List<XYZ> vertextsList = new List<XYZ>();
            vertextsList.AddRange(vertext);
            vertextsList.Sort(ScanXYZComparer.Comparer);
            List<Line> scanlineList = new List<Line>();
            foreach (XYZ pt in vertextsList)
            {
                // An unbound line along Y through the vertex. Its Origin is that vertex and
                // becomes the joint's Vertex.
                scanlineList.Add(Line.CreateUnbound(pt, XYZ.BasisY));
            }
            List<Scanjoint> scanjointlist = new List<Scanjoint>();
            foreach (Line scanLine in scanlineList)
            {
                Scanjoint joint = new Scanjoint();
                joint.Vertex = scanLine.Origin;
                List<ScanNode> scanNodeList = new List<ScanNode>();
                foreach (Line ln in edges)
                {
                    IntersectionResultArray reslutArray = new IntersectionResultArray();
                    // Each crossing becomes a node that remembers both the edge and the scan line,
                    // so joints can later be linked through a shared edge.
                    if (scanLine.Intersect(ln, out reslutArray) != SetComparisonResult.Disjoint && reslutArray != null)
                    {
                        foreach (IntersectionResult reslut in reslutArray)
                        {
                            ScanNode node = new ScanNode();
                            node.Vertex = reslut.XYZPoint;
                            node.Edges.Add(ln);
                            node.Edges.Add(scanLine);
                            scanNodeList.Add(node);
                        }
                    }
                }
                joint.Nodes.AddRange(filterNode(scanNodeList, scanLine.Origin, edges));
                scanjointlist.Add(joint);
            }
            // Linking runs only after every joint exists, because a joint links to joints further
            // to the right.
            buildShip(scanjointlist);
            List<CurveArray> polys = new List<CurveArray>();
            foreach (Scanjoint joint in scanjointlist)
            {
                var curvesArray = joint.GenerateLoop();
                // A joint with no paired segments yields null or an empty list and adds nothing.
                if (curvesArray != null && curvesArray.Count > 0)
                {
                    polys.AddRange(curvesArray);
                }
            }
            return polys;
        }

        int comparisonNode(ScanNode left, ScanNode right)
        {
            if (left.Vertex.Y < right.Vertex.Y)
            {
                return -1;
            }
            return 1;
        }

        int comparisonJoint(Scanjoint left, Scanjoint right)
        {
            if (left.Vertex.X < right.Vertex.X)
            {
                return -1;
            }
            return 1;
        }


        /// <summary>
        /// Sorts the joints by X. For each node of a joint, it scans the later joints in order and
        /// links only the nearest one that has a node on a line the current node also lies on. A
        /// joint reached from several nodes is kept once by the HashSet. Returns the leftmost
        /// joint.
        /// </summary>
        Scanjoint buildShip(List<Scanjoint> joints)
        {
            joints.Sort(comparisonJoint);

            for (int i = 0; i < joints.Count; i++)
            {
                var cur = joints[i];
                HashSet<Scanjoint> next = new HashSet<Scanjoint>();
                foreach (var curNode in cur.Nodes)
                {
                    for (int j = i + 1; j < joints.Count; j++)
                    {
                        bool bBreak = false;
                        var nxtMay = joints[j];
                        foreach (var nxtNode in nxtMay.Nodes)
                        {
                            var curedgesCopy = new HashSet<Line>();
                            curedgesCopy.UnionWith(curNode.Edges);
                            curedgesCopy.IntersectWith(nxtNode.Edges);
                            if (curedgesCopy.Count > 0)
                            {
                                next.Add(nxtMay);
                                bBreak = true;
                                break;
                            }
                        }
                        if (bBreak)
                        {
                            break;
                        }
                    }
                }
                cur.Next.AddRange(next);
            }
            joints.Sort(comparisonJoint);
            return joints.First();
        }


        /// <summary>
        /// Sorts the crossings on one scan line by Y and keeps the node at the scan vertex, then
        /// walks downward and then upward from it. A crossing at a polygon vertex is kept. Any
        /// other crossing is kept only when the reference point bettewn is a vertex and the
        /// midpoint between the two lies inside the polygon, and bettewn then moves to that
        /// crossing.
        /// </summary>
        List<ScanNode> filterNode(List<ScanNode> nodes, XYZ vertext, IEnumerable<Line> edges)
        {
            HashSet<XYZ> discretSet = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Line ln in edges)
            {
                // Tessellating a Line yields its end points, so this set holds the polygon
                // vertices.
                discretSet.UnionWith(ln.Tessellate());
            }
            List<ScanNode> filterSet = new List<ScanNode>();
            nodes.Sort(comparisonNode);
            int mid = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                // If no crossing matches the scan vertex, mid stays 0 and no node is added here,
                // and the downward walk then does not run.
                if (nodes[i].Vertex.IsAlmostEqualTo(vertext))
                {
                    mid = i;
                    filterSet.Add(nodes[i]);
                    break;
                }
            }
            XYZ bettewn = vertext; //临时点
            for (int i = mid - 1; i > -1; i--)
            {
                XYZ cur = nodes[i].Vertex;
                if (discretSet.Contains(cur))
                {
                    filterSet.Add(nodes[i]);
                }
                else
                {
                    if (discretSet.Contains(cur) || discretSet.Contains(bettewn))
                    {
                        if (PolygonUtils.IsInside((cur + bettewn) / 2, edges))
                        {
                            filterSet.Add(nodes[i]);
                        }
                        bettewn = nodes[i].Vertex;
                    }
                }
            }
            bettewn = vertext; //临时点
            for (int i = mid + 1; i < nodes.Count; i++)
            {
                XYZ cur = nodes[i].Vertex;
                if (discretSet.Contains(cur))
                {
                    filterSet.Add(nodes[i]);
                }
                else
                {
                    if (discretSet.Contains(cur) || discretSet.Contains(bettewn))
                    {
                        if (PolygonUtils.IsInside((cur + bettewn) / 2, edges))
                        {
                            filterSet.Add(nodes[i]);
                        }
                        bettewn = nodes[i].Vertex;
                    }
                }
            }
            return filterSet;
        }
    }

    /// <summary>
    /// One crossing point on a scan line, together with the lines it lies on: the polygon edge and
    /// the scan line.
    /// </summary>
    class ScanNode
    {
        XYZ _vertex = new XYZ();
        HashSet<Line> _edges = new HashSet<Line>();


        public XYZ Vertex { get => _vertex; set => _vertex = value; }
        public HashSet<Line> Edges { get => _edges; set => _edges = value; }
    }


    /// <summary>
    /// Equality and ordering both look only at X, so points on the same vertical line, within
    /// 0.001, count as one.
    /// </summary>
    internal class ScanXYZComparer : IEqualityComparer<XYZ>, IComparer<XYZ>
    {
        public static ScanXYZComparer Comparer = new ScanXYZComparer();
        public bool Equals(XYZ left, XYZ right)
        {
            if (Math.Abs(left.X - right.X) < 0.001)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(XYZ obj)
        {
            // The hash is constant, so points whose X lie within the tolerance always share a
            // bucket and Equals alone decides whether they are merged.
            return 0;
        }

        public int Compare(XYZ left, XYZ right)
        {
            if (left.X < right.X)
            {
                return -1;
            }
            return 1;
        }
    }

    /// <summary>
    /// One scan line, holding its vertex, its crossing nodes and, in Next, the joints to the right
    /// that buildShip linked to it.
    /// </summary>
    class Scanjoint
    {
        List<ScanNode> _nodes = new List<ScanNode>();
        List<Scanjoint> _pre = new List<Scanjoint>();
        List<Scanjoint> _next = new List<Scanjoint>();
        XYZ _vertex = new XYZ();

        public List<ScanNode> Nodes => _nodes;

        public List<Scanjoint> Pre => _pre;

        public List<Scanjoint> Next => _next;
        public void SortNode()
        {
            _nodes.Sort(comparsionNode);
        }

        public XYZ Vertex { get => _vertex; set => _vertex = value; }

        public int comparsionNode(ScanNode left, ScanNode right)
        {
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
        /// Orders segments by the Y of their start points. When two segments start at the same
        /// point, each is stepped a short fixed distance along its direction and the lower one
        /// comes first, so a piece's lower side always sorts before its upper side.
        /// </summary>
        public int Comparison(Line left, Line right)
        {
            if (left.GetEndPoint(0).IsAlmostEqualTo(right.GetEndPoint(0)))
            {
                var left_new = left.GetEndPoint(0) + 0.03280839895013123 * left.Direction;
                var right_new = right.GetEndPoint(0) + 0.03280839895013123 * right.Direction;
                if (left_new.Y > right_new.Y)
                {
                    return 1;
                }
                else if (left_new.Y < right_new.Y)
                {
                    return -1;
                }
                return 0;
            }
            else if (left.GetEndPoint(0).Y > right.GetEndPoint(0).Y)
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
        /// Joins each node to every node of a linked joint that shares a line with it and lies at a
        /// different point, giving segments that run left to right along polygon edges. After
        /// sorting by Y, consecutive pairs are the lower and upper sides of one piece, and an
        /// unpaired last segment is left out.
        /// </summary>
        public IList<CurveArray> GenerateLoop()
        {
            if (Next == null)
            {
                return null;
            }
            List<CurveArray> outLoops = new List<CurveArray>();
            List<Line> minLines = new List<Line>();
            foreach (ScanNode pre_node in Nodes)
            {
                foreach (Scanjoint jointNext in Next)
                {
                    foreach (ScanNode next_node in jointNext.Nodes)
                    {
                        var preEdges = new HashSet<Line>();
                        preEdges.UnionWith(pre_node.Edges);
                        preEdges.IntersectWith(next_node.Edges);
                        if (preEdges.Count > 0 && !pre_node.Vertex.IsAlmostEqualTo(next_node.Vertex))
                        {
                            minLines.Add(Line.CreateBound(pre_node.Vertex, next_node.Vertex));
                        }
                    }
                }
            }
            if (minLines.Count < 1)
            {
                return null;
            }
            minLines.Sort(Comparison);
            for (int i = 0; i < minLines.Count - 1; i += 2)
            {
                CurveArray loop = new CurveArray();

                // The lower side is reversed so the loop runs back along it, up the left scan
                // line, along the upper side and down the right scan line. Example: lower
                // (0,0)-(2,0) and upper (0,3)-(2,2) give (2,0)→(0,0)→(0,3)→(2,2)→(2,0).
                Curve cv_left = minLines[i].CreateReversed();
                Curve cv_right = minLines[i + 1];

                Curve cv_midLeft = null;
                // Where both sides meet on the left scan line, no vertical edge is added and the
                // piece is a triangle.
                if (!cv_left.GetEndPoint(1).IsAlmostEqualTo(cv_right.GetEndPoint(0)))
                {
                    cv_midLeft = Line.CreateBound(cv_left.GetEndPoint(1), cv_right.GetEndPoint(0));
                }

                Curve cv_midRight = null;
                // The same check applies on the right scan line.
                if (!cv_left.GetEndPoint(0).IsAlmostEqualTo(cv_right.GetEndPoint(1)))
                {
                    cv_midRight = Line.CreateBound(cv_right.GetEndPoint(1), cv_left.GetEndPoint(0));
                }

                loop.Append(cv_left);
                if (cv_midLeft != null)
                {
                    loop.Append(cv_midLeft);
                }
                loop.Append(cv_right);
                if (cv_midRight != null)
                {
                    loop.Append(cv_midRight);
                }
                outLoops.Add(loop);
            }
            return outLoops;
        }
    }
}
