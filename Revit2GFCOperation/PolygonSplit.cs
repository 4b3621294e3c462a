using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    internal class ScanNode
    {
        public XYZ Vertex
        {
            get { return _vertex; }
            set { _vertex = value; }
        }

        public HashSet<Line> Edges
        {
            get { return _edges; }
            set { _edges = value; }
        }

        private XYZ _vertex = new XYZ();
        private HashSet<Line> _edges = new HashSet<Line>();
    }

    public class SplitLoop
    {
        public CurveArray Edges
        {
            get { return _edges; }
            set { _edges = value; }
        }

        public SplitLoop Parent { get; set; }
        public List<SplitLoop> Children
        {
            get { return _children; }
        }

        public double Area { get; set; }

        private CurveArray _edges = new CurveArray();
        private List<SplitLoop> _children = new List<SplitLoop>();

        /// <summary>
        /// A loop can be split only when every edge is a Line and nesting goes no deeper than two
        /// levels, meaning the loop and its direct children.
        /// </summary>
        public bool CanSplit()
        {
            foreach (var item in Edges)
            {
                if (item.GetType() != typeof(Line))
                {
                    return false;
                }
            }
            int iCur = 1;
            if (Children.Count > 0)
            {
                iCur++;
            }
            if (iCur > 1)
            {
                foreach (var item in Children)
                {
                    if (item.Children.Count > 0)
                    {
                        iCur++;
                        break;
                    }
                }
            }

            if (iCur <= 2)
            {
                return true;
            }

            return false;
        }

        public IList<CurveArray> GetSolidOuterLoop()
        {
            List<CurveArray> outList = new List<CurveArray>();
            bool bOut = true;
            iterateSolidOuterLoop(this, ref outList, ref bOut);
            return outList;
        }

        /// <summary>
        /// Walks the nesting tree with alternating solid and void levels: a loop is emitted while
        /// bOut is true, and bOut flips below any loop that has children.
        /// </summary>
        public static void iterateSolidOuterLoop(SplitLoop loop, ref List<CurveArray> outEdges, ref bool bOut)
        {
            if (bOut)
            {
                outEdges.Add(loop.Edges);
            }
            if (loop.Children.Count > 0)
            {
                bOut = !bOut;
            }
            foreach (var item in loop.Children)
            {
                // Each child gets a copy of the flag, so one child's flip does not leak into its
                // siblings.
                bool pBout = bOut;
                iterateSolidOuterLoop(item, ref outEdges, ref pBout);
            }
        }
    }

    public class PolygonSplit
    {
        /// <summary>
        /// Scanline split: a vertical line through each distinct vertex X is cut against all edges,
        /// and consecutive scan columns are joined into quadrilateral or triangular loops.
        /// </summary>
        public IList<CurveArray> Split(IEnumerable<Line> edges)
        {
            ///1. collect point
            HashSet<XYZ> points = new HashSet<XYZ>(ScanXYZComparer.Comparer);
            foreach (var item in edges)
            {
                points.Add(item.GetEndPoint(0));
                points.Add(item.GetEndPoint(1));
            }

            ///2. Soft x axis
            List<XYZ> ptsX = new List<XYZ>();
            ptsX.AddRange(points);
            ptsX.Sort(ScanXYZComparer.Comparer);

            List<Line> scanlines = new List<Line>();
            foreach (var item in ptsX)
            {
                // Unbound line along Y through the vertex, so it crosses every edge that spans
                // this X.
                scanlines.Add(Line.CreateUnbound(item, XYZ.BasisY));
            }

            ///3. Detect loop
            List<Scanjoint> joints = new List<Scanjoint>();
            foreach (var item in scanlines)
            {
                Scanjoint newJoint = new Scanjoint();
                newJoint.Vertex = item.Origin;
                List<ScanNode> nodes = new List<ScanNode>();
                foreach (var lineTmp in edges)
                {
                    IntersectionResultArray result = new IntersectionResultArray();
                    var res = item.Intersect(lineTmp, out result);
                    if (res != SetComparisonResult.Disjoint && result != null)
                    {
                        foreach (IntersectionResult ir in result)
                        {
                            ScanNode newNode = new ScanNode();
                            newNode.Vertex = ir.XYZPoint;
                            newNode.Edges.Add(lineTmp);
                            newNode.Edges.Add(item);
                            nodes.Add(newNode);
                        }
                    }
                }
                // Keeps the scan point at the vertex itself, plus the hits above and below it that
                // are outline points or bound a run whose midpoint lies inside the outline.
                newJoint.Nodes.AddRange(filterNode(nodes,item.Origin, edges));
                joints.Add(newJoint);
            }
            buildShip(joints);
            List<CurveArray> cvs = new List<CurveArray>();
            foreach (var item in joints)
            {
                var curveLoop = item.GenerateLoop();
                if (curveLoop != null && curveLoop.Count > 0)
                {
                    cvs.AddRange(curveLoop);
                }
            }
            return cvs;
        }

        /// <summary>
        /// Never returns 0, so equal Y values get an arbitrary but consistent order.
        /// </summary>
        private int comparisonNode(ScanNode left, ScanNode right)
        {
            if (left.Vertex.Y < right.Vertex.Y)
            {
                return -1;
            }
            return 1;
        }

        private int comparisonJoint(Scanjoint left, Scanjoint right)
        {
            if (left.Vertex.X < right.Vertex.X)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Links each joint to the nearest later joint (by X) that shares an edge with one of its
        /// nodes; a node stops at the first such joint.
        /// </summary>
        private Scanjoint buildShip(List<Scanjoint> joints)
        {
            Scanjoint firstJoint = null;
            joints.Sort(comparisonJoint);
            for (int i = 0; i < joints.Count; i++)
            {
                Scanjoint curJoint = joints[i];
                HashSet<Scanjoint> list2ndJoint = new HashSet<Scanjoint>();
                // Each node looks only at later joints, so links always point toward increasing X.
                foreach (var itemsource in curJoint.Nodes)
                {
                    for (int n = i + 1; n < joints.Count; n++)
                    {
                        bool bFind = false;
                        var nextJoint = joints[n];
                        foreach (var itemtarget in nextJoint.Nodes)
                        {
                            HashSet<Line> tmphashset = new HashSet<Line>();
                            tmphashset.UnionWith(itemsource.Edges);
                            tmphashset.IntersectWith(itemtarget.Edges);
                            if (tmphashset.Count > 0)
                            {
                                list2ndJoint.Add(nextJoint);
                                bFind = true;
                                break;
                            }
                        }
                        if (bFind)
                        {
                            break;
                        }
                    }
                }
                curJoint.Next.AddRange(list2ndJoint);
            }
            joints.Sort(comparisonJoint);
            firstJoint = joints.First();
            return firstJoint;
        }

        List<ScanNode> filterNode(List<ScanNode> nodes, XYZ vertext, IEnumerable<Line> edges)
        {
            HashSet<XYZ> pts = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Line l in edges)
            {
                pts.UnionWith(l.Tessellate());
            }
            List<ScanNode> lstTemp = new List<ScanNode>();
            nodes.Sort(comparisonNode);
            int iBaseIndex = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                // If no node lies on the scan vertex, the base index stays 0 and only the upward
                // pass runs.
                if (nodes[i].Vertex.IsAlmostEqualTo(vertext))
                {
                    iBaseIndex = i;
                    lstTemp.Add(nodes[i]);
                    break;
                }
            }
            XYZ prePtDown = vertext;
            //-- 下部过滤
            for (int i = iBaseIndex - 1; i > -1; i--)
            {
                XYZ ptTemp = nodes[i].Vertex;
                if (pts.Contains(ptTemp))
                {
                    lstTemp.Add(nodes[i]);
                }
                else if (pts.Contains(ptTemp) || pts.Contains(prePtDown))
                {
                    // The midpoint between consecutive hits decides whether the gap between them
                    // is inside the polygon.
                    XYZ tmpm = (ptTemp + prePtDown) / 2;
                    if (PolygonUtils.IsInside(tmpm, edges))
                    {
                        lstTemp.Add(nodes[i]);
                    }
                    prePtDown = nodes[i].Vertex;
                }
            }
            XYZ prePtUp = vertext;
            for (int i = iBaseIndex + 1; i < nodes.Count; i++)
            {
                XYZ ptTemp = nodes[i].Vertex;
                if (pts.Contains(ptTemp))
                {
                    lstTemp.Add(nodes[i]);
                }
                else if (pts.Contains(ptTemp) || pts.Contains(prePtUp))
                {
                    XYZ tmpm = (ptTemp + prePtUp) / 2;
                    if (PolygonUtils.IsInside(tmpm, edges))
                    {
                        lstTemp.Add(nodes[i]);
                    }
                    prePtUp = nodes[i].Vertex;
                }
            }
            return lstTemp;
        }

        private void printJoint(Scanjoint joint)
        {
            if (joint != null && joint.Next.Count > 0)
            {
                foreach (var item in joint.Next)
                {
                    printJoint(item);
                }
            }
        }
    }

    /// <summary>
    /// Equality uses X only. The hash is constant, so values within 0.001 of each other always
    /// share a bucket and Equals alone decides whether they are merged.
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
            else
            {
                return false;
            }
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }

        public int Compare(XYZ left, XYZ right)
        {
            if (left.X < right.X)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
