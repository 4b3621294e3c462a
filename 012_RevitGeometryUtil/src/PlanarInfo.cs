/*
 * Holds a flat list of triangle indices and, for each vertex, the set of triangles that use it.
 * The grouping method keeps that map filled.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class PlanarInfo
    {
        public IList<int> TriangleList;

        public Dictionary<int, HashSet<int>> TrianglesAtVertexList;

        public PlanarInfo()
        {
            TriangleList = new List<int>();
            TrianglesAtVertexList = new Dictionary<int, HashSet<int>>();
        }

        /// <summary>
        /// Adding the same triangle twice for a vertex has no effect, because the set holds each
        /// index once. TryGetValue overwrites the set created first, so a new set is stored only
        /// for a vertex that has none.
        /// </summary>
        public void AddTriangleIndexToVertexGrouping(int triangleIndex, int vertex)
        {
            HashSet<int> triangleSet = new HashSet<int>();
            // if there are some triangles in this group already, add this one to them
            if (TrianglesAtVertexList.TryGetValue(vertex, out triangleSet))
            {
                triangleSet.Add(triangleIndex);
            }
            else
            {
                triangleSet = new HashSet<int>();
                triangleSet.Add(triangleIndex);
                TrianglesAtVertexList[vertex] = triangleSet;
            }
        }
    }
}
