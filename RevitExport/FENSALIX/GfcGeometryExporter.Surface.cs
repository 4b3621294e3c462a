using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCWriter;

namespace RevitExport.FENSALIX
{
    public partial class GfcGeometryExporter
    {
        /// <summary>
        /// Writes the surface a face lies on; faces of other kinds are not supported.
        /// </summary>
        public static int ExportSurface(GfcWriter pWriter, Face pSrc)
        {
            if (pSrc is PlanarFace)
                return ExportPlane(pWriter, pSrc as PlanarFace);
            if (pSrc is CylindricalFace)
                return ExportCylinder(pWriter, pSrc as CylindricalFace);
            if (pSrc is ConicalFace)
                return ExportBevel(pWriter, pSrc as ConicalFace);
            if (pSrc is RuledFace)
                return ExportRuledSurface(pWriter, pSrc as RuledFace);
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the solids as one boundary-representation body, as ExportBrepBody does for
        /// elements.
        /// </summary>
        public static int ExportBrepBody(GfcWriter pWriter, List<Solid> solids)
        {
            NGfc2BrepBody brepBody = new NGfc2BrepBody();
            Dictionary<Edge, List<int>> dictFace = new Dictionary<Edge, List<int>>();
            Dictionary<Edge, List<int>> dictLoop = new Dictionary<Edge, List<int>>();
            Dictionary<Edge, List<int>> dictCoedge = new Dictionary<Edge, List<int>>();
            foreach (Solid item in solids)
            {
                for (int i = 0; i < item.Faces.Size; i++)
                {
                    brepBody.addFaces(exportFace(pWriter, item.Faces[i], i, dictFace, dictLoop, dictCoedge));
                }
                for (int i = 0; i < item.Edges.Size; i++)
                {
                    brepBody.addEdges(exportEdge(pWriter, item.Edges[i], dictFace, dictLoop, dictCoedge));
                }
            }
            return pWriter.WriteEntity(brepBody);
        }
    }

    /// <summary>
    /// Bodies of the solids an exporter collected.
    /// </summary>
    public static class BrepGeometry
    {
        /// <summary>
        /// Returns -1 when the solids cannot be written as a body, e.g. a face of an unsupported
        /// kind or an edge not shared by two faces.
        /// </summary>
        public static int GetBrepBody(GfcWriter writer, List<Solid> solids)
        {
            try
            {
                return GfcGeometryExporter.ExportBrepBody(writer, solids);
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
