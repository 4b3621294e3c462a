// Part of the stand-in for the host's API (Autodesk Revit): one triangle of a Mesh.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MeshTriangle : APIObject
    {
        private readonly List<XYZ> vertices;
        private readonly List<int> indices;
        private readonly int triangle;

        internal MeshTriangle(List<XYZ> vertices, List<int> indices, int triangle)
        {
            this.vertices = vertices;
            this.indices = indices;
            this.triangle = triangle;
        }

        /// <summary>The index, in the mesh's Vertices, of corner 0, 1 or 2.</summary>
        public uint get_Index(int idx)
        {
            if (idx < 0 || idx > 2)
                throw new ArgumentOutOfRangeException(nameof(idx));
            return (uint)indices[triangle * 3 + idx];
        }

        public XYZ get_Vertex(int idx) => vertices[(int)get_Index(idx)];
    }
}
