/*
 * Exports a face-shaped raft foundation as a GfcFaceRaftFD entity. When the element has a sump
 * extension, export runs one inherited export pass for each of the extension's loop sets and
 * stores the current set in m_Loops. createShape then turns m_Loops into the polygon of a face
 * shape. Elements without the extension take the plain inherited export. createElement adds
 * floor-relative top and bottom elevations, the thickness and, when one is found, the concrete
 * grade. Slabs with any oblique top face fall back to the inherited shape built from the first top
 * face.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcFaceRaftFDExporter : GfcSlabExporterBase<GfcFaceRaftFD>
    {
        /// <summary>
        /// Holds the loop set for the current export pass. createShape reads it for the non-oblique
        /// polygon, so it has to be assigned before BaseExport runs.
        /// </summary>
        public List<CurveLoop> m_Loops;

        public GfcFaceRaftFDExporter(GfcModelExporter exporter)
          : base(exporter)
        {
        }

        protected override List<int> export(Element element, GFloor gFloor)
        {
            SumpExtend sumpExtend = SumpExtend.FindSumpExtend(element);
            // Without a sump extension the element goes through the inherited export path
            // unchanged.
            if (sumpExtend == null)
                return base.export(element, gFloor);
            List<int> intList = new List<int>();
            IEnumerator<List<CurveLoop>> enumerator = sumpExtend.Loops.GetEnumerator();
            try
            {
                // Each loop set produces its own export pass. For example, two loop sets give two
                // BaseExport calls, and their ids are appended in that order.
                while (enumerator.MoveNext())
                {
                    m_Loops = enumerator.Current;
                    intList.AddRange(BaseExport(element, gFloor));
                }
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }
            return intList;
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            base.createElement(element, gFloor);
            // Both elevations are stored relative to the floor. For example, a top at 3.2 on a
            // floor at 3.0 is written as 0.2.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_TopElev - m_Floor.Elevation, "层底标高"));
            m_GfcElement.setBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_LowElev - m_Floor.Elevation, "层底标高"));
            m_GfcElement.setThickness(FaceUtils.GetThickness(element, m_LocalTransform, false));
            int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // A result of -1 means no grade was found, and in that case the concrete grade is left
            // unset.
            if (-1 == concGrade)
                return;
            m_GfcElement.setConcGrade(concGrade);
        }

        protected override List<NGfc2FaceShape> createShape(Element element, Transform transform)
        {
            List<Face> topFaces = FaceUtils.GetTopFaces(element, false);
            bool hasObliqueFace = false;
            foreach (Face face in topFaces)
            {
                // Every top face is checked. One oblique face is enough to switch to the inherited
                // shape path.
                if (SlabOperation.IsObliqueSlab(face))
                    hasObliqueFace = true;
            }
            if (hasObliqueFace)
            {
                // The inherited shape builder works from m_Face, and only the first top face is
                // handed to it.
                m_Face = topFaces[0];
                return base.createShape(element, transform);
            }
            NGfc2FaceShape faceShape = new NGfc2FaceShape();
            // The polygon comes from the loop set of the current pass, not from the element's
            // faces.
            faceShape.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer, m_Loops, transform));
            faceShape.setThickness(FaceUtils.GetThickness(element, m_LocalTransform, false));
            return new List<NGfc2FaceShape>
        {
          faceShape
        };
        }

        /// <summary>
        /// Overridden with an empty body, so this exporter does no finalize work.
        /// </summary>
        protected override void finalize(Element element)
        {
        }
    }
}
