/*
 * Breaks a face or mesh into smaller triangles by repeatedly splitting each triangle at its
 * centroid into three. The face overload meshes the face and passes the mesh on. The mesh overload
 * sends each mesh triangle to the recursive method with a fresh depth budget, and all results go
 * into one shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class TriangulateUtils
    {
        public static IList<IList<XYZ>> Triangulate(Face face, int count = 10)
        {
            return Triangulate(face.Triangulate(), count);
        }

        /// <summary>
        /// Each mesh triangle gets its own copy of count, which limits the subdivision depth of
        /// that triangle only.
        /// </summary>
        public static IList<IList<XYZ>> Triangulate(Mesh mesh, int count = 10)
        {
            IList<IList<XYZ>> xyzs = new List<IList<XYZ>>();
            for (int i = 0; i < mesh.NumTriangles; i++)
            {
                MeshTriangle meshTriangle = mesh.get_Triangle(i);

                List<XYZ> vertices = new List<XYZ>();
                vertices.Add(meshTriangle.get_Vertex(0));
                vertices.Add(meshTriangle.get_Vertex(1));
                vertices.Add(meshTriangle.get_Vertex(2));

                int tmp = count;
                Triangulate(vertices, ref xyzs, ref tmp);
            }
            return xyzs;
        }

        /// <summary>
        /// Decrements count first and stops without adding anything once count falls below 1. A
        /// triangle with collinear or repeated vertices is added unchanged. Otherwise each
        /// sub-triangle is added and then subdivided, so the output holds triangles from every
        /// level. With the default count of 10, one mesh triangle yields 3 + 9 + … + 3^9 = 29523
        /// triangles. With count 1 it yields none.
        /// </summary>
        public static void Triangulate(IList<XYZ> vertices, ref IList<IList<XYZ>> xyzs, ref int count)
        {
            count -= 1;
            if (count < 1)
            {
                return;
            }
            XYZ p = vertices[0];
            XYZ q = vertices[1];
            XYZ r = vertices[2];
            // Only the directions p−q and q−r are compared. If they are the same or opposite, the
            // three points lie on one line.
            XYZ a = (p - q).Normalize();
            XYZ b = (q - r).Normalize();
            bool b_on_line = false;
            if(a.IsAlmostEqualTo(b) || a.IsAlmostEqualTo(b.Negate()))
            {
                b_on_line = true;
            }
            if (vertices.Count == 3 && !b_on_line)
            {
                for(int i = 0; i < vertices.Count; i++)
                {
                    XYZ point = vertices[i];
                    for(int j = i + 1; j < vertices.Count; j++)
                    {
                        if(i != j)
                        {
                            if(vertices[j].IsAlmostEqualTo(point))
                            {
                                xyzs.Add(vertices);
                                return;
                            }
                        }
                    }
                }
                
                // The medians from p and from q meet at the centroid. If the intersection does not
                // report Overlap, this triangle adds nothing.
                Line lp_r = Line.CreateBound(p, (q + r) / 2);
                Line lq_p = Line.CreateBound(q, (p + r) / 2);
                IntersectionResultArray ira1 = null;
                if (lp_r.Intersect(lq_p, out ira1) == SetComparisonResult.Overlap && ira1 != null)
                {
                    XYZ o = ira1.get_Item(0).XYZPoint;
                    IList<XYZ> ps1 = new List<XYZ>();
                    ps1.Add(p);ps1.Add(q); ps1.Add(o);
                    xyzs.Add(ps1);
                    // Each child gets its own copy of the already decremented count, so siblings
                    // do not use up each other's depth.
                    int tmp1 = count;
                    Triangulate(ps1, ref xyzs, ref tmp1);
                    IList<XYZ> ps2 = new List<XYZ>();
                    ps2.Add(p); ps2.Add(r); ps2.Add(o);
                    xyzs.Add(ps2);
                    int tmp2 = count;
                    Triangulate(ps2, ref xyzs, ref tmp2);
                    IList<XYZ> ps4 = new List<XYZ>();
                    ps4.Add(q); ps4.Add(r); ps4.Add(o);
                    xyzs.Add(ps4);
                    int tmp4 = count;
                    Triangulate(ps4, ref xyzs,ref tmp4);
                }
            }
            else
                xyzs.Add(vertices);
        }
    }
}
