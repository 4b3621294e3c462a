/*
 * Subdivides triangles into smaller ones. A Revit face is meshed, and each mesh triangle is split
 * at its centroid into three, recursively, with every level's pieces appended to one shared output
 * list. count bounds the recursion depth. Triangles whose points are collinear or coincide are
 * added unsplit and end their branch.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class TriangulateUtils
    {
        public static IList<IList<XYZ>> Triangulate(Autodesk.Revit.DB.Face face, int count = 10)
        {
            // Face.Triangulate produces the Revit mesh whose triangles are then subdivided.
            var mesh = face.Triangulate();
            return Triangulate(mesh, count);
        }

        public static IList<IList<XYZ>> Triangulate(Mesh mesh, int count = 10)
        {
            IList<IList<XYZ>> xyzs = new List<IList<XYZ>>();

            for (int index = 0; index < mesh.NumTriangles; index++)
            {
                var mt = mesh.get_Triangle(index);
                IList<XYZ> xyzList = new List<XYZ>();
                xyzList.Add(mt.get_Vertex(0));
                xyzList.Add(mt.get_Vertex(1));
                xyzList.Add(mt.get_Vertex(2));
                // Each mesh triangle gets its own copy of count, so it limits depth per triangle.
                var meshCount = count;
                Triangulate(xyzList, ref xyzs, ref meshCount);
            }
            return xyzs;

        }

        /// <summary>
        /// vertices must hold at least three points, since three are read before any count check.
        /// count is decremented first, and once it drops below 1 the call adds nothing. With count
        /// 2, the first call splits once and adds three triangles, and each child then stops at 0.
        /// The default 10 splits nine levels deep. A non-degenerate input triangle is itself never
        /// added, only its pieces.
        /// </summary>
        public static void Triangulate(IList<XYZ> vertices, ref IList<IList<XYZ>> xyzs, ref int count)
        {
            count--;
            if (count < 1)
            {
                return;
            }

            var vertex1 = vertices[0];
            var vertex2 = vertices[1];
            var vertex3 = vertices[2];

            // dir1 and dir2 being parallel or opposite means the three points lie on one line.
            var dir1 = (vertex1 - vertex2).Normalize();
            var dir2 = (vertex2 - vertex3).Normalize();

            var isLinear = false;
            if (dir1.IsAlmostEqualTo(dir2) || dir1.IsAlmostEqualTo(dir2.Negate()))
            {
                isLinear = true;
            }

            if (vertices.Count != 3 || isLinear)
            {
                xyzs.Add(vertices);
                return;
            }

            // Any two coincident vertices add the triangle as it is and stop the branch.
            for (int i = 0; i < vertices.Count; i++)
            {
                var ivertex = vertices[i];
                for (int j = i + 1; j < vertices.Count; j++)
                {
                    if (i != j)
                    {
                        var jvertex = vertices[j];
                        if (jvertex.IsAlmostEqualTo(ivertex))
                        {
                            xyzs.Add(vertices);
                            return;
                        }
                    }
                }
            }

            // Two medians, each from a vertex to the midpoint of the opposite side, meet at the
            // centroid; the three children each join one side to that point.
            Line line1 = Line.CreateBound(vertex1, (vertex2 + vertex3) / 2);
            Line line2 = Line.CreateBound(vertex2, (vertex1 + vertex3) / 2);

            Autodesk.Revit.DB.IntersectionResultArray d1;
            // Only an Overlap result with a result array is used; otherwise this triangle adds
            // nothing and the branch ends.
            if (line1.Intersect(line2, out d1) == Autodesk.Revit.DB.SetComparisonResult.Overlap
                && d1 != null)
            {
                var mid = d1[0].XYZPoint;

                IList<XYZ> newXyzs = new List<XYZ>();
                newXyzs.Add(vertex1);
                newXyzs.Add(vertex2);
                newXyzs.Add(mid);

                xyzs.Add(newXyzs);
                // Each child starts from this level's remaining count. Because count is passed by
                // ref, sharing one variable would let the first child's descent use up its
                // siblings' depth.
                var newCount = count;
                Triangulate(newXyzs, ref xyzs, ref newCount);

                newXyzs = new List<XYZ>();
                newXyzs.Add(vertex1);
                newXyzs.Add(vertex3);
                newXyzs.Add(mid);

                xyzs.Add(newXyzs);
                newCount = count;
                Triangulate(newXyzs, ref xyzs, ref newCount);

                newXyzs = new List<XYZ>();
                newXyzs.Add(vertex2);
                newXyzs.Add(vertex3);
                newXyzs.Add(mid);

                xyzs.Add(newXyzs);
                newCount = count;
                Triangulate(newXyzs, ref xyzs, ref newCount);
            }
        }
    }
}
