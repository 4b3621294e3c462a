// Part of the stand-in for the host's API (Autodesk Revit): a triangle mesh, such as a face's triangulation.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        private readonly List<XYZ> vertices;
        private readonly List<int> indices;

        internal Mesh(List<XYZ> vertices, List<int> indices)
        {
            this.vertices = vertices;
            this.indices = indices;
        }

        public IList<XYZ> Vertices => vertices.AsReadOnly();

        public int NumTriangles => indices.Count / 3;

        public MeshTriangle get_Triangle(int index) => new MeshTriangle(vertices, indices, index);

        internal Mesh TransformedBy(Transform transform) => new Mesh(vertices.Select(transform.OfPoint).ToList(), indices);
    }
}
