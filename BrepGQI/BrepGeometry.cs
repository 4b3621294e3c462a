/*
 * Turns a list of solids into one polyhedron body entity for the GFC writer. Each face is
 * triangulated, and each facet becomes a loop of edges whose ends index into one shared vertex
 * list, with the facet's plane written beside it. vertexIndex merges points that are almost equal,
 * so a corner shared by several facets is written once. Every entity is written before the entity
 * that refers to it, because WriteEntity returns the id that the parent stores.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCWriterGQI;
using RevitGeometryUtil;

namespace BrepGQI
{
    /// <summary>
    /// 族实例的几何体：实体各面三角化后合并的多面体（毫米），写入GfcWriter
    /// </summary>
    public static class BrepGeometry
    {
        /// <summary>
        /// 没有可输出的面时返回-1
        /// </summary>
        public static int GetBrepBody(GfcWriter writer, List<Solid> solids)
        {
            NGfc2PolyhedronBody body = new NGfc2PolyhedronBody();
            List<XYZ> vertexes = new List<XYZ>();
            foreach (Solid solid in solids)
            {
                foreach (Face face in solid.Faces)
                {
                    Mesh mesh = face.Triangulate();
                    foreach (LinkedList<int> facet in GeometryUtil.GetFacets(mesh))
                    {
                        // Facet indices point into this face's own mesh, and the points are scaled
                        // by MathUtil.LinearScale before they are merged or written.
                        List<XYZ> pts = facet.Select(i => mesh.Vertices[i] * MathUtil.LinearScale).ToList();
                        NGfc2PolyhedralLoop loop = new NGfc2PolyhedralLoop();
                        for (int i = 0; i < pts.Count; i++)
                        {
                            NGfc2PolyhedralEdge edge = new NGfc2PolyhedralEdge();
                            edge.setStartVertexIndex(vertexIndex(vertexes, pts[i]));
                            // The modulo closes the loop: for three points the edges run 0→1, 1→2
                            // and 2→0.
                            edge.setEndVertexIndex(vertexIndex(vertexes, pts[(i + 1) % pts.Count]));
                            loop.addEdges(writer.WriteEntity(edge));
                        }
                        // 平面 Ax+By+Cz+D=0
                        XYZ normal = (pts[1] - pts[0]).CrossProduct(pts[2] - pts[0]);
                        // D is set so that the first point lies on the plane. For (0,0,0), (1,0,0)
                        // and (0,1,0) the normal is (0,0,1) and D is 0, and the normal is not
                        // scaled to unit length.
                        NGfc2PlaneCoef plane = new NGfc2PlaneCoef();
                        plane.setA(normal.X);
                        plane.setB(normal.Y);
                        plane.setC(normal.Z);
                        plane.setD(-normal.DotProduct(pts[0]));
                        NGfc2PolyhedralFace polyFace = new NGfc2PolyhedralFace();
                        polyFace.addLoops(writer.WriteEntity(loop));
                        polyFace.setPlane(writer.WriteEntity(plane));
                        body.addFaces(writer.WriteEntity(polyFace));
                    }
                }
            }
            if (vertexes.Count == 0)
                return -1;
            // Vertices go in the order vertexIndex gave them, so the edge indices written above
            // match their positions in the body.
            foreach (XYZ pt in vertexes)
            {
                NGfc2Vector3d vector = new NGfc2Vector3d();
                vector.setX(pt.X);
                vector.setY(pt.Y);
                vector.setZ(pt.Z);
                body.addVertexes(writer.WriteEntity(vector));
            }
            return writer.WriteEntity(body);
        }

        private static int vertexIndex(List<XYZ> vertexes, XYZ pt)
        {
            int index = vertexes.FindIndex(v => v.IsAlmostEqualTo(pt));
            if (index < 0)
            {
                vertexes.Add(pt);
                index = vertexes.Count - 1;
            }
            return index;
        }
    }
}
