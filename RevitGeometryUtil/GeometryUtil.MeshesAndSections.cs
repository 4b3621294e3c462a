/*
 * Splits Revit meshes into planar polygon facets, collects element faces and outlines, and holds
 * small helpers for curves, 2D point sets, bounding boxes and section-face axes. The two facet
 * builders group triangles by their supporting plane, then grow a polygon from each unvisited
 * triangle by stitching on neighbours that share an edge. They return loops of mesh vertex
 * indices. The section-face helpers convert Revit geometry to AutoCAD geometry types, project a
 * world axis line onto the face's plane, and convert the projected direction back to Revit. Each
 * method is static and independent; none keeps shared state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using GLDRevitAPI;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// Returns one vertex-index loop per merged planar region, plus single triangles where
        /// merging fails or a normal can't be computed; indices are those from
        /// MeshTriangle.get_Index.
        /// </summary>
        public static List<LinkedList<int>> GetFacets(Mesh mesh)
        {
            List<LinkedList<int>> facets = new List<LinkedList<int>>();

            int nTris = mesh.NumTriangles;
            List<int> invalidTriangles = new List<int>();
            // Groups triangles that lie on the same plane; the key is built from the unit normal
            // and the plane's closest point to the origin, so how close two planes must be to
            // match is decided by PlanarKey.
            Dictionary<PlanarKey, PlanarInfo> planarInfoTable = new Dictionary<PlanarKey, PlanarInfo>();
            for (int i = 0; i < nTris; i++)
            {
                MeshTriangle meshTri = mesh.get_Triangle(i);
                XYZ pt0 = meshTri.get_Vertex(0);
                XYZ pt1 = meshTri.get_Vertex(1);
                XYZ pt2 = meshTri.get_Vertex(2);
                int index0 = (int)meshTri.get_Index(0);
                int index1 = (int)meshTri.get_Index(1);
                int index2 = (int)meshTri.get_Index(2);
                XYZ n = null;
                // Normalising an edge or the cross product of a degenerate (zero-area) triangle
                // can throw; any exception sends the triangle to the invalid list instead of a
                // plane group.
                try
                {
                    XYZ v0 = (pt1 - pt0).Normalize();
                    n = v0.CrossProduct((pt2 - pt0).Normalize());
                    n = n.Normalize();
                }
                catch
                {
                    invalidTriangles.Add(i);
                    continue;
                }
                // compute distance from the origin
                double planeDistance = n.DotProduct(pt0);
                // o is the foot of the perpendicular from the origin to the plane: for n = (0,0,1)
                // and pt0 = (5,2,3), planeDistance is 3 and o is (0,0,3).
                XYZ o = new XYZ(n.X * planeDistance, n.Y * planeDistance, n.Z * planeDistance);
                PlanarInfo planarInfo = null;
                PlanarKey planarKey = new PlanarKey(n, o);
                if (planarInfoTable.TryGetValue(planarKey, out planarInfo))
                {
                    planarInfo.TriangleList.Add(i);
                }
                else
                {
                    planarInfo = new PlanarInfo();
                    planarInfo.TriangleList.Add(i);
                    planarInfoTable[planarKey] = planarInfo;
                }
                // Records which triangles of this group touch each vertex index; the walk below
                // reads this through TrianglesAtVertexList to find neighbours.
                planarInfo.AddTriangleIndexToVertexGrouping(i, index0);
                planarInfo.AddTriangleIndexToVertexGrouping(i, index1);
                planarInfo.AddTriangleIndexToVertexGrouping(i, index2);
            }

            // Process each planar group. Pool up all triangles from the same planar group together.
            // Then start at each triangle and walk along any movable edge until reaching an edge
            // that is either boundary edge (i.e. adjacent to no other triangle) or fixed edge (i.e.
            // both vertices are being shared with other triangles that are outside of this group).

            foreach (PlanarInfo planarInfo in planarInfoTable.Values)
            {
                // Iterates a snapshot of the group's triangles, since visited decides which of
                // them start a new polygon.
                List<int> lst = planarInfo.TriangleList.ToList();
                HashSet<int> visited = new HashSet<int>();
                for (int idx = 0, sz = lst.Count; idx < sz; ++idx)
                {
                    int start = lst[idx];
                    if (!visited.Contains(start))
                    {
                        // obtain triangle
                        MeshTriangle meshTri = mesh.get_Triangle(start);
                        // Snapshot of triangles visited before this walk, so that the triangles
                        // taken by this walk alone can be recovered if the walk fails.
                        HashSet<int> visitedBefore = new HashSet<int>(visited);
                        // create the record for vertex indices (and it's index in the list)
                        HashSet<int> vertIndexMap = new HashSet<int>();
                        // Ordered polygon loop of vertex indices; vertIndexMap mirrors it as a set
                        // for quick membership tests.
                        LinkedList<int> vertIndexList = new LinkedList<int>();
                        // add the 3 vertices from the triangle
                        vertIndexList.AddLast((int)meshTri.get_Index(0));
                        vertIndexList.AddLast((int)meshTri.get_Index(1));
                        vertIndexList.AddLast((int)meshTri.get_Index(2));
                        vertIndexMap.Add((int)meshTri.get_Index(0));
                        vertIndexMap.Add((int)meshTri.get_Index(1));
                        vertIndexMap.Add((int)meshTri.get_Index(2));
                        visited.Add(start);
                        bool found = false;
                        // Each pass finds one unvisited neighbour sharing an edge with the current
                        // loop and splices it in, then restarts the scan; the loop ends when a
                        // full pass adds nothing.
                        do
                        {
                            found = false;
                            foreach (int vertIndex in vertIndexList)
                            {
                                // Only triangles from the same plane group are candidates, so the
                                // grown polygon stays planar.
                                var adjTriIndices = planarInfo.TrianglesAtVertexList[vertIndex];
                                foreach (int adjTriIndex in adjTriIndices)
                                {
                                    // if visited, then skip
                                    if (visited.Contains(adjTriIndex))
                                    {
                                        continue;
                                    }
                                    meshTri = mesh.get_Triangle(adjTriIndex);
                                    // check if it has the same start vertex
                                    int newVert1 = -1;
                                    int newVert2 = -1;
                                    // Finds which two of the neighbour's corners are already in
                                    // the loop; the third corner is inserted after the shared
                                    // corner that comes first along the loop, given the neighbour
                                    // runs the shared edge the opposite way. Example: neighbour
                                    // (a,b,c) with a and b in the loop means the loop holds b then
                                    // a, so c goes after b, giving b,c,a.
                                    if (vertIndexMap.Contains((int)meshTri.get_Index(0)))
                                    {
                                        if (vertIndexMap.Contains((int)meshTri.get_Index(1)))
                                        {
                                            newVert1 = (int)meshTri.get_Index(1);
                                            newVert2 = (int)meshTri.get_Index(2);
                                        }
                                        else if (vertIndexMap.Contains((int)meshTri.get_Index(2)))
                                        {
                                            newVert1 = (int)meshTri.get_Index(0);
                                            newVert2 = (int)meshTri.get_Index(1);
                                        }
                                    }
                                    else if (vertIndexMap.Contains((int)meshTri.get_Index(1)) && vertIndexMap.Contains((int)meshTri.get_Index(2)))
                                    {
                                        newVert1 = (int)meshTri.get_Index(2);
                                        newVert2 = (int)meshTri.get_Index(0);
                                    }
                                    // -1 marks that the neighbour shares fewer than two loop
                                    // vertices, so it is not adjacent along an edge and is
                                    // skipped.
                                    if (newVert1 != -1 && newVert2 != -1)
                                    {
                                        var node = vertIndexList.Find(newVert1);
                                        vertIndexList.AddAfter(node, newVert2);
                                        found = true;
                                        visited.Add(adjTriIndex);
                                        vertIndexMap.Add(newVert2);
                                        // Both breaks leave the enumeration of vertIndexList
                                        // straight after AddAfter; continuing to enumerate a
                                        // LinkedList after it has been modified throws
                                        // InvalidOperationException.
                                        break;
                                    }
                                }
                                if (found)
                                    break;
                            }
                        } while (found == true);
                        // A repeated vertex makes the loop longer than the set. This happens when
                        // a neighbour's third corner was already in the loop, for example when a
                        // triangle closes a hole. Such a loop is not a simple polygon, so it is
                        // discarded.
                        if (vertIndexList.Count == vertIndexMap.Count)
                            facets.Add(vertIndexList);
                        else // something went wrong.
                        {
                            // place all triangles separately
                            foreach (int adjTriIndex in visited.Except(visitedBefore))
                            {
                                // Fallback: each triangle consumed by the failed walk is emitted
                                // as its own three-index facet.
                                meshTri = mesh.get_Triangle(adjTriIndex);
                                LinkedList<int> vertexIndices = new LinkedList<int>();
                                vertexIndices.AddLast((int)meshTri.get_Index(0));
                                vertexIndices.AddLast((int)meshTri.get_Index(1));
                                vertexIndices.AddLast((int)meshTri.get_Index(2));
                                facets.Add(vertexIndices);
                            }
                        }
                    }
                }
            }
            // place all invalid triangles separately
            foreach (int tr in invalidTriangles)
            {
                // Degenerate triangles come last in the result, each as its own three-index facet.
                MeshTriangle meshTri = mesh.get_Triangle(tr);
                LinkedList<int> vertexIndices = new LinkedList<int>();
                vertexIndices.AddLast((int)meshTri.get_Index(0));
                vertexIndices.AddLast((int)meshTri.get_Index(1));
                vertexIndices.AddLast((int)meshTri.get_Index(2));
                facets.Add(vertexIndices);
            }
            return facets;
        }

        /// <summary>
        /// Returns every face of every solid in the element's geometry, and throws when any mesh is
        /// found among that geometry.
        /// </summary>
        public static List<Face> GetElemFaces(Element elem)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options();
            GeometryElement gElem = null;
            if (elem is FamilyInstance)
            {
                // For a FamilyInstance the Revit API's original geometry is read, the family's
                // geometry before joins, cuts or other changes made to the instance.
                gElem = (elem as FamilyInstance).GetOriginalGeometry(opt);
            }
            else
            {
                gElem = elem.get_Geometry(opt);
            }
            IList<Solid> solids = new List<Solid>();
            IList<Mesh> meshes = new List<Mesh>();
            List<Face> faces = new List<Face>();
            IList<GeometryElement> symbolElemList = new List<GeometryElement>();
            // Fills solids and meshes from the geometry tree; the meaning of the two boolean flags
            // is defined by CollectSolidMeshGeometry.
            CollectSolidMeshGeometry(gElem, solids, meshes, symbolElemList, false, true);
            foreach (var solid in solids)
            {
                foreach (Face face in solid.Faces)
                {
                    faces.Add(face);
                }
            }
            // Any mesh found makes the whole call throw, even when solids were also found, so
            // callers get either solid faces only or an exception.
            if (meshes.Count != 0)
            {
                throw new Exception("网格解析失败!");
            }

            return faces;
        }

        /// <summary>
        /// Builds lines joining the vertices of the first near-horizontal planar face of the
        /// element's first solid; returns an empty list when no such face exists.
        /// </summary>
        public static List<Autodesk.Revit.DB.Line> GetOutline(Element elem)
        {
            List<Autodesk.Revit.DB.Line> lines = new List<Autodesk.Revit.DB.Line>();
            // Only the first solid is examined, and an element with no solids makes solids[0]
            // throw ArgumentOutOfRangeException.
            List<Solid> solids = GetElemSolids(elem).ToList();
            //获得最扁的平面
            foreach (Face face in solids[0].Faces)
            {
                PlanarFace planarFace = face as PlanarFace;
                if (null != planarFace)
                {
                    // The face qualifies when its normal, either way round, is parallel to world Z
                    // within the tolerance Math.PI / 60 (about 0.052) passed to IsParallel.
                    if (IsParallel(planarFace.GetPlanceFaceNormal().Normalize(), XYZ.BasisZ, Math.PI / 60) ||
                   IsParallel(planarFace.GetPlanceFaceNormal().Negate().Normalize(), XYZ.BasisZ, Math.PI / 60))
                    {
                        Mesh mesh = planarFace.Triangulate();//剖分成网格
                        // Joins the triangulation's vertices in the order Triangulate returns
                        // them, each to the next, closing back to the first.
                        for (int i = 0; i < mesh.Vertices.Count; i++)
                        {
                            XYZ vertex = planarFace.Triangulate().Vertices[i];
                            // For 4 vertices, i = 3 gives next = 4 % 4 = 0, so the lines are 0-1,
                            // 1-2, 2-3 and 3-0.
                            int next = i + 1 < mesh.Vertices.Count ? i + 1 : (i + 1) % mesh.Vertices.Count;//多点边界
                            XYZ vertex2 = planarFace.Triangulate().Vertices[next];
                            lines.Add(Autodesk.Revit.DB.Line.CreateBound(vertex, vertex2));
                        }
                        // Stops after the first qualifying face, so only one outline is ever
                        // produced.
                        break;
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Same plane-grouping and edge-stitching walk as GetFacets. Here the group's triangle list
        /// is read directly rather than copied, and a boolean flag rather than a -1 sentinel marks
        /// a found neighbour.
        /// </summary>
        public static IList<LinkedList<int>> ConvertTrianglesToPlanarFacets(Mesh mesh)
        {
            IList<LinkedList<int>> facets = new List<LinkedList<int>>();

            int nTris = mesh.NumTriangles;
            IList<int> invalidTriangles = new List<int>();
            Dictionary<PlanarKey, PlanarInfo> planarInfoTable = new Dictionary<PlanarKey, PlanarInfo>();
            for (int i = 0; i < nTris; i++)
            {
                MeshTriangle meshTri = mesh.get_Triangle(i);
                XYZ pt0 = meshTri.get_Vertex(0);
                XYZ pt1 = meshTri.get_Vertex(1);
                XYZ pt2 = meshTri.get_Vertex(2);
                int index0 = (int)meshTri.get_Index(0);
                int index1 = (int)meshTri.get_Index(1);
                int index2 = (int)meshTri.get_Index(2);
                XYZ n = null;
                try
                {
                    XYZ v0 = (pt1 - pt0).Normalize();
                    n = v0.CrossProduct((pt2 - pt0).Normalize());
                    n = n.Normalize();
                }
                catch
                {
                    invalidTriangles.Add(i);
                    continue;
                }
                // compute distance from the origin
                double planeDistance = n.DotProduct(pt0);
                XYZ o = new XYZ(n.X * planeDistance, n.Y * planeDistance, n.Z * planeDistance);
                PlanarInfo planarInfo = new PlanarInfo();
                PlanarKey planarKey = new PlanarKey(n, o);//作为字典的key
                // TryGetValue always overwrites planarInfo through its out parameter, so the
                // instance created just above is replaced either by the stored group or by the new
                // one below.
                if (planarInfoTable.TryGetValue(planarKey, out planarInfo))
                {
                    planarInfo.TriangleList.Add(i);
                }
                else
                {
                    planarInfo = new PlanarInfo();
                    planarInfo.TriangleList.Add(i);
                    planarInfoTable[planarKey] = planarInfo;
                }
                planarInfo.AddTriangleIndexToVertexGrouping(i, index0);
                planarInfo.AddTriangleIndexToVertexGrouping(i, index1);
                planarInfo.AddTriangleIndexToVertexGrouping(i, index2);
            }

            // Process each planar group. Pool up all triangles from the same planar group together.
            // Then start at each triangle and walk along any movable edge until reaching an edge
            // that is either boundary edge (i.e. adjacent to no other triangle) or fixed edge (i.e.
            // both vertices are being shared with other triangles that are outside of this group).

            foreach (PlanarInfo planarInfo in planarInfoTable.Values)
            {
                // Not a copy: the loop below only reads this list, and new triangles are only
                // added to TriangleList during the grouping pass above.
                IList<int> lst = planarInfo.TriangleList;
                HashSet<int> visited = new HashSet<int>();
                for (int idx = 0, sz = lst.Count; idx < sz; ++idx)
                {
                    int start = lst[idx];
                    if (!visited.Contains(start))
                    {
                        // obtain triangle
                        MeshTriangle meshTri = mesh.get_Triangle(start);
                        HashSet<int> visitedBefore = new HashSet<int>(visited);
                        // create the record for vertex indices (and it's index in the list)
                        HashSet<int> vertIndexMap = new HashSet<int>();
                        LinkedList<int> vertIndexList = new LinkedList<int>();
                        // add the 3 vertices from the triangle
                        vertIndexList.AddLast((int)meshTri.get_Index(0));
                        vertIndexList.AddLast((int)meshTri.get_Index(1));
                        vertIndexList.AddLast((int)meshTri.get_Index(2));
                        vertIndexMap.Add((int)meshTri.get_Index(0));
                        vertIndexMap.Add((int)meshTri.get_Index(1));
                        vertIndexMap.Add((int)meshTri.get_Index(2));
                        visited.Add(start);
                        bool found = false;
                        do
                        {
                            found = false;
                            foreach (int vertIndex in vertIndexList)
                            {
                                var adjTriIndices = planarInfo.TrianglesAtVertexList[vertIndex];
                                foreach (int adjTriIndex in adjTriIndices)
                                {
                                    // if visited, then skip
                                    if (visited.Contains(adjTriIndex))
                                    {
                                        continue;
                                    }
                                    meshTri = mesh.get_Triangle(adjTriIndex);
                                    // check if it has the same start vertex
                                    int newVert1 = 0;
                                    int newVert2 = 0;
                                    // Set only when two of the neighbour's corners are already in
                                    // the loop; the third corner is then spliced in after the
                                    // shared corner that comes first along the loop.
                                    bool exists = false;
                                    if (vertIndexMap.Contains((int)meshTri.get_Index(0)))
                                    {
                                        if (vertIndexMap.Contains((int)meshTri.get_Index(1)))
                                        {
                                            newVert1 = (int)meshTri.get_Index(1);
                                            newVert2 = (int)meshTri.get_Index(2);
                                            exists = true;
                                        }
                                        else if (vertIndexMap.Contains((int)meshTri.get_Index(2)))
                                        {
                                            newVert1 = (int)meshTri.get_Index(0);
                                            newVert2 = (int)meshTri.get_Index(1);
                                            exists = true;
                                        }
                                    }
                                    else if (vertIndexMap.Contains((int)meshTri.get_Index(1)) && vertIndexMap.Contains((int)meshTri.get_Index(2)))
                                    {
                                        newVert1 = (int)meshTri.get_Index(2);
                                        newVert2 = (int)meshTri.get_Index(0);
                                        exists = true;
                                    }
                                    if (exists)
                                    {
                                        var node = vertIndexList.Find(newVert1);
                                        vertIndexList.AddAfter(node, newVert2);
                                        found = true;
                                        visited.Add(adjTriIndex);
                                        vertIndexMap.Add(newVert2);
                                        break;
                                    }
                                }
                                if (found)
                                    break;
                            }
                        } while (found == true);
                        // Equal counts mean no vertex appears twice, so the loop is a simple
                        // polygon; otherwise the triangles of this walk are emitted one by one.
                        if (vertIndexList.Count == vertIndexMap.Count)
                            facets.Add(vertIndexList);
                        else
                        {
                            // place all triangles separately
                            foreach (int adjTriIndex in visited.Except(visitedBefore))
                            {
                                meshTri = mesh.get_Triangle(adjTriIndex);
                                LinkedList<int> vertexIndices = new LinkedList<int>();
                                vertexIndices.AddLast((int)meshTri.get_Index(0));
                                vertexIndices.AddLast((int)meshTri.get_Index(1));
                                vertexIndices.AddLast((int)meshTri.get_Index(2));
                                facets.Add(vertexIndices);
                            }
                        }
                    }
                }
            }
            // place all invalid triangles separately
            foreach (int tr in invalidTriangles)
            {
                MeshTriangle meshTri = mesh.get_Triangle(tr);
                LinkedList<int> vertexIndices = new LinkedList<int>();
                vertexIndices.AddLast((int)meshTri.get_Index(0));
                vertexIndices.AddLast((int)meshTri.get_Index(1));
                vertexIndices.AddLast((int)meshTri.get_Index(2));
                facets.Add(vertexIndices);
            }
            return facets;
        }

        /// <summary>
        /// Appends the curves of every edge loop of the face to the caller's array, keeping
        /// whatever it already held, and returns true when at least one curve is not a Line.
        /// </summary>
        public static bool GetFaceCurves(PlanarFace face, ref CurveArray curves)
        {
            bool isNotOnlyLine = false;
            var curvesLoop = face.GetEdgesAsCurveLoops();
            foreach (CurveLoop loop in curvesLoop)
            {
                foreach (Curve curve in loop)
                {
                    if (!(curve is Autodesk.Revit.DB.Line))
                    {
                        isNotOnlyLine = true;
                    }
                    curves.Append(curve);
                }
            }
            return isNotOnlyLine;
        }

        /// <summary>
        /// Judges orientation by a vote over every vertex turn rather than by signed area. It
        /// returns -1 when left turns outnumber right turns, 1 for the opposite, and 0 on a tie or
        /// for fewer than 3 points.
        /// </summary>
        public static int ClockWise(List<UV> points)
        {
            int nSize = points.Count;
            if (nSize < 3)
            {
                return 0;
            }
            // Despite its name, Area is a vote counter: +1 per left turn, -1 per right turn, and
            // nothing for collinear triples.
            int Area = 0;
            for (int i = 0; i < nSize; i++)
            {
                int j = (i + 1) % nSize;
                int k = (i + 2) % nSize;
                // z is the 2D cross product of edge i→j and edge j→k, positive for a left
                // (counter-clockwise) turn at j.
                double z = (points[j].U - points[i].U) * (points[k].V - points[j].V);
                z -= (points[j].V - points[i].V) * (points[k].U - points[j].U);
                if (z < 0)
                    Area--;
                else if (z > 0)
                    Area++;
            }
            // Example: (0,0),(1,0),(1,1),(0,1) gives z = 1 at each of the four vertices, so Area =
            // 4 and the result is -1.
            if (Area > 0) return -1;
            if (Area < 0) return 1;
            return 0;
        }

        /// <summary>
        /// Picks up to four corner points. Inputs of 4 or fewer points are returned as they are;
        /// larger inputs start from the first four points and let outlying points replace the
        /// nearest candidate.
        /// </summary>
        public static List<UV> GetOutPoints(List<UV> points)
        {
            List<UV> uVs = new List<UV>();
            if (points.Count <= 4)
            {
                uVs.AddRange(points);
            }
            else
            {
                //得到外4个角点
                UV point1 = points[0];
                UV point2 = points[1];
                UV point3 = points[2];
                UV point4 = points[3];
                // Axis-aligned box around the first four points at z = 0; it is not updated when
                // candidates are later replaced.
                Outline pOutline = new Outline(new XYZ(point1.U, point1.V, 0), new XYZ(point1.U, point1.V, 0));
                pOutline.AddPoint(new XYZ(point2.U, point2.V, 0));
                pOutline.AddPoint(new XYZ(point3.U, point3.V, 0));
                pOutline.AddPoint(new XYZ(point4.U, point4.V, 0));
                for (int i = 4; i < points.Count; i++)
                {
                    UV uV = points[i];
                    // Points inside the box (tolerance 0.001) are ignored; an outside point
                    // replaces whichever of the four candidates is strictly nearest to it.
                    if (!pOutline.Contains(new XYZ(uV.U, uV.V, 0), 0.001))
                    {
                        double d1 = point1.DistanceTo(uV);
                        double d2 = point2.DistanceTo(uV);
                        double d3 = point3.DistanceTo(uV);
                        double d4 = point4.DistanceTo(uV);
                        // Strict comparisons mean a point equally near two candidates replaces
                        // neither.
                        if (d1 < d2 && d1 < d3 && d1 < d4)
                        {
                            point1 = uV;
                        }
                        else if (d2 < d1 && d2 < d3 && d2 < d4)
                        {
                            point2 = uV;
                        }
                        else if (d3 < d1 && d3 < d2 && d3 < d4)
                        {
                            point3 = uV;
                        }
                        else if (d4 < d1 && d4 < d2 && d4 < d3)
                        {
                            point4 = uV;
                        }
                    }
                }
                // The result keeps the input order and includes every input point almost equal to
                // a candidate, so duplicate input points can make it hold more than four entries.
                foreach (var item in points)
                {
                    if (item.IsAlmostEqualTo(point1) || item.IsAlmostEqualTo(point2) || item.IsAlmostEqualTo(point3) || item.IsAlmostEqualTo(point4))
                    {
                        uVs.Add(item);
                    }
                }
            }
            return uVs;
        }

        /// <summary>
        /// Walks the curves in order, merging each into the last kept curve when it is very short
        /// or collinear with it, and otherwise reversing it where needed before appending. It
        /// replaces oCurves with the result and returns true when more than one curve remains.
        /// </summary>
        public static bool AsLoop(ref List<Curve> oCurves)
        {
            List<Curve> toadds = new List<Curve>();
            // Reads oCurves[0] without a check, so an empty list throws.
            toadds.Add(oCurves[0]);
            for (int i = 0; i < oCurves.Count - 1; i++)
            {
                // Each curve is compared with the last kept curve, which may already be the result
                // of earlier merges, not with its original predecessor.
                Curve last = toadds[toadds.Count - 1];
                Curve next = oCurves[i + 1];
                XYZ ptlaststart = last.GetEndPoint(0);
                XYZ ptlastend = last.GetEndPoint(1);
                XYZ ptnextstart = next.GetEndPoint(0);
                XYZ ptnextend = next.GetEndPoint(1);
                // A next curve shorter than 0.01 in Revit internal length units (feet) is always
                // absorbed into the previous one.
                bool canMerge = next.Length < 0.01;
                if (last is Autodesk.Revit.DB.Line && next is Autodesk.Revit.DB.Line)
                {
                    Autodesk.Revit.DB.Line lineLast = last as Autodesk.Revit.DB.Line;
                    Autodesk.Revit.DB.Line lineNext = next as Autodesk.Revit.DB.Line;

                    XYZ direction1 = lineLast.Direction.Normalize();
                    XYZ direction2 = lineNext.Direction.Normalize();
                    // Lines are also merged when their directions are equal or opposite; an
                    // exception from the comparison is swallowed and leaves canMerge as it was.
                    try
                    {
                        canMerge = canMerge || direction1.IsAlmostEqualTo(direction2);
                        canMerge = canMerge || direction1.IsAlmostEqualTo(direction2 * -1);
                    }
                    catch (Exception ex)
                    {
                        string msg = ex.Message;
                    }
                }
                if (canMerge)
                {
                    // The merged span defaults to last's start → next's end; for last (0,0)-(1,0)
                    // and next (1,0)-(2,0) no branch applies, giving (0,0)-(2,0). The branches
                    // cover next sharing last's start or touching end to end.
                    XYZ start = ptlaststart;
                    XYZ end = ptnextend;
                    if (ptnextstart.IsAlmostEqualTo(ptlaststart))
                    {
                        start = ptnextend;
                        end = ptlastend;
                    }
                    else if (ptnextend.IsAlmostEqualTo(ptlaststart))
                    {
                        start = ptnextstart;
                        end = ptlastend;
                    }
                    else if (ptnextend.IsAlmostEqualTo(ptlastend))
                    {
                        end = ptnextstart;
                    }

                    if (last is Autodesk.Revit.DB.Line)
                    {
                        last = Autodesk.Revit.DB.Line.CreateBound(start, end);
                    }
                    else if (next is Autodesk.Revit.DB.Arc)
                    {
                        // The new arc passes through last's tessellation midpoint; when last is
                        // not a Line and next is not an Arc, last is kept unchanged and next is
                        // dropped.
                        IList<XYZ> points = last.Tessellate();
                        XYZ mid = points[points.Count / 2];
                        last = Autodesk.Revit.DB.Arc.Create(start, end, mid);
                    }
                    toadds[toadds.Count - 1] = last;
                }
                else
                {
                    // End meeting end, or start meeting start, means next runs the opposite way,
                    // so it is rebuilt reversed; an arc keeps its shape through its tessellation
                    // midpoint.
                    if (ptnextend.IsAlmostEqualTo(ptlastend) || ptnextstart.IsAlmostEqualTo(ptlaststart))
                    {
                        if (next is Autodesk.Revit.DB.Line)
                        {
                            next = Autodesk.Revit.DB.Line.CreateBound(ptnextend, ptnextstart);
                        }
                        else if (next is Autodesk.Revit.DB.Arc)
                        {
                            IList<XYZ> points = next.Tessellate();
                            XYZ mid = points[points.Count / 2];
                            next = Autodesk.Revit.DB.Arc.Create(ptnextend, ptnextstart, mid);
                        }
                    }
                    toadds.Add(next);
                }
            }
            oCurves = toadds;
            // oCurves now refers to the new list, so the caller's variable sees the merged curves.
            return oCurves.Count > 1;
        }

        /// <summary>
        /// Boxes match when both Min and Max agree within 0.001; the boxes' Transform is not
        /// compared.
        /// </summary>
        public static bool IsBoundingBoxXYZIdentical(BoundingBoxXYZ lhsBox, BoundingBoxXYZ rhsBox)
        {
            if (lhsBox.Max.IsAlmostEqualTo(rhsBox.Max, 0.001) &&
                lhsBox.Min.IsAlmostEqualTo(rhsBox.Min, 0.001))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the direction of the world Z axis projected onto the face's plane along the face
        /// normal. If projecting through the origin yields null, each triangulation vertex is tried
        /// in turn, and world Z is the final default.
        /// </summary>
        public static XYZ GetSectionFaceY(PlanarFace section)
        {
            // project the Z axis onto the face and use that as the Y axis direction
            Autodesk.AutoCAD.Geometry.Vector3d zaxis = Autodesk.AutoCAD.Geometry.Vector3d.ZAxis;
            Autodesk.AutoCAD.Geometry.Line3d line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(section.Origin), zaxis);
            // The projection plane comes from the face's first edge loop, while the projection
            // direction is the face normal from GetPlanceFaceNormal.
            Autodesk.AutoCAD.Geometry.Plane plane = section.GetEdgesAsCurveLoops().First().GetPlane().ToCadPlane();
            Autodesk.AutoCAD.Geometry.Vector3d normal = section.GetPlanceFaceNormal().ToCadVector3d();
            Autodesk.AutoCAD.Geometry.Tolerance tol = new Autodesk.AutoCAD.Geometry.Tolerance(0.001, 0.001);
            // Only the direction of the projected line is used, so its position on the plane does
            // not matter.
            Autodesk.AutoCAD.Geometry.Entity3d entity = line.GetProjectedEntity(plane, normal, tol);
            if (null != entity)
            {
                Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                return yAxis.Direction.ToRvtVector3d();
            }
            foreach (XYZ sectionPt in section.Triangulate().Vertices)
            {
                line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(sectionPt), zaxis);
                entity = line.GetProjectedEntity(plane, normal, tol);
                if (null != entity)
                {
                    Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                    return yAxis.Direction.ToRvtVector3d();
                }
            }
            return XYZ.BasisZ;
        }

        /// <summary>
        /// Same projection as GetSectionFaceY but for the world X axis through sectionPt; the
        /// variable named zaxis holds the X axis, and world X is the final default.
        /// </summary>
        public static XYZ GetPointSectionFaceX(PlanarFace section, XYZ sectionPt)
        {
            Autodesk.AutoCAD.Geometry.Vector3d zaxis = Autodesk.AutoCAD.Geometry.Vector3d.XAxis;
            Autodesk.AutoCAD.Geometry.Line3d line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(sectionPt), zaxis);
            Autodesk.AutoCAD.Geometry.Plane plane = section.GetEdgesAsCurveLoops().First().GetPlane().ToCadPlane();
            Autodesk.AutoCAD.Geometry.Vector3d normal = section.GetPlanceFaceNormal().ToCadVector3d();
            Autodesk.AutoCAD.Geometry.Tolerance tol = new Autodesk.AutoCAD.Geometry.Tolerance(0.001, 0.001);
            Autodesk.AutoCAD.Geometry.Entity3d entity = line.GetProjectedEntity(plane, normal, tol);
            if (null != entity)
            {
                Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                return yAxis.Direction.ToRvtVector3d();
            }
            foreach (XYZ sectionPt1 in section.Triangulate().Vertices)
            {
                line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(sectionPt1), zaxis);
                entity = line.GetProjectedEntity(plane, normal, tol);
                if (null != entity)
                {
                    Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                    return yAxis.Direction.ToRvtVector3d();
                }
            }
            return XYZ.BasisX;
        }

        /// <summary>
        /// Same projection for the world Y axis through sectionPt; the variable named zaxis holds
        /// the Y axis, and world Y is the final default.
        /// </summary>
        public static XYZ GetPointSectionFaceY(PlanarFace section, XYZ sectionPt)
        {
            Autodesk.AutoCAD.Geometry.Vector3d zaxis = Autodesk.AutoCAD.Geometry.Vector3d.YAxis;
            Autodesk.AutoCAD.Geometry.Line3d line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(sectionPt), zaxis);
            Autodesk.AutoCAD.Geometry.Plane plane = section.GetEdgesAsCurveLoops().First().GetPlane().ToCadPlane();
            Autodesk.AutoCAD.Geometry.Vector3d normal = section.GetPlanceFaceNormal().ToCadVector3d();
            Autodesk.AutoCAD.Geometry.Tolerance tol = new Autodesk.AutoCAD.Geometry.Tolerance(0.001, 0.001);
            Autodesk.AutoCAD.Geometry.Entity3d entity = line.GetProjectedEntity(plane, normal, tol);
            if (null != entity)
            {
                Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                return yAxis.Direction.ToRvtVector3d();
            }
            foreach (XYZ sectionPt1 in section.Triangulate().Vertices)
            {
                line = new Autodesk.AutoCAD.Geometry.Line3d(GeometryConverter.ToCadPoint3d(sectionPt1), zaxis);
                entity = line.GetProjectedEntity(plane, normal, tol);
                if (null != entity)
                {
                    Autodesk.AutoCAD.Geometry.Line3d yAxis = entity as Autodesk.AutoCAD.Geometry.Line3d;
                    return yAxis.Direction.ToRvtVector3d();
                }
            }
            return XYZ.BasisY;
        }

        /// <summary>
        /// Returns insertPt unchanged when it lies on the face's plane within 0.01, otherwise the
        /// point reached by moving it along world Z onto that plane.
        /// </summary>
        public static XYZ GetProjectInsertPt(PlanarFace section, XYZ insertPt)
        {
            Autodesk.AutoCAD.Geometry.Plane plane = new Autodesk.AutoCAD.Geometry.Plane(GeometryConverter.ToCadPoint3d(section.Origin),
                section.GetPlanceFaceNormal().ToCadVector3d());
            Autodesk.AutoCAD.Geometry.Tolerance toleranceAcad = new Autodesk.AutoCAD.Geometry.Tolerance(0.01, 0.01);
            Autodesk.AutoCAD.Geometry.Point3d pointJig = insertPt.ToCadPoint3d();
            if (plane.IsOn(pointJig, toleranceAcad)) return insertPt;
            // Projection runs along world Z, not along the face normal, so only the point's Z
            // changes; for a face normal of (0,0,1) through z = 3, a point (5,2,7) becomes
            // (5,2,3).
            Autodesk.AutoCAD.Geometry.Point3d intersection = pointJig.Project(plane, Autodesk.AutoCAD.Geometry.Vector3d.ZAxis);
            return intersection.ToRvtPoint3d();
        }
    }
}
