/*
 * Holds a list of triangle indices and, for each vertex index, the set of triangles that use it.
 * AddTriangleIndexToVertexGrouping creates a vertex's set on its first triangle and adds to it
 * after that. Because the set is a HashSet, adding the same triangle twice leaves one entry.
 */
using System.Collections.Generic;

namespace RevitGeometryUtil
{
    public class PlanarInfo
    {
        public PlanarInfo()
        {
            TriangleList = new List<int>();
            TrianglesAtVertexList = new Dictionary<int, HashSet<int>>();
        }
        public IList<int> TriangleList;

        public Dictionary<int, HashSet<int>> TrianglesAtVertexList;

        public void AddTriangleIndexToVertexGrouping(int triangleIndex, int vertex)
        {
            HashSet<int> triangles = new HashSet<int>();
            if (TrianglesAtVertexList.TryGetValue(vertex, out triangles))
            {
                triangles.Add(triangleIndex);
                return;
            }

            triangles = new HashSet<int>() { triangleIndex };
            TrianglesAtVertexList[vertex] = triangles;
        }
    }
}
