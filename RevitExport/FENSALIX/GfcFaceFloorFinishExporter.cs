/*
 * Exports floor finish slabs, either via the slab base path or, after SetFace, via BaseExport,
 * setting the top elevation relative to the floor and the finish thickness.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;


namespace RevitExport.FENSALIX
{
    public class GfcFaceFloorFinishExporter : GfcSlabExporterBase<GfcFaceFloorFinish>
    {
        public GfcFaceFloorFinishExporter(GfcModelExporter exporter, IGfcExporter hostExporter) : base(exporter, hostExporter) { }

        protected override List<int> export(Element element, GFloor gFloor)
        {
            if (null == m_Face)
            {
                return base.export(element, gFloor);
            }

            return BaseExport(element,gFloor);
        }

        public void SetFace(Face face)
        {
            m_Face = face;
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            base.createElement(element, gFloor);
            // Runs after the base step and stores the top elevation above the floor's elevation;
            // for example, m_TopElev 3.6 on a floor at 3.0 gives 0.6 before ExportElev.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_TopElev - m_Floor.Elevation, "层底标高"));

            if (null == m_HostExporter)
            {
                m_Thickness = FaceUtils.GetThickness(element, null, false);
            }
            else
            {
                // With a host exporter, the first surface info supplies the thickness, scaled by
                // MMSCALE, and the name. The false flag here differs from the ceiling exporter,
                // which passes true.
                List<SurfaceInfo> surfaceInfos = new List<SurfaceInfo>();
                surfaceInfos.AddRange(SlabOperation.GetFloorSurfaceInfo(element, false));
                if (0 != surfaceInfos.Count)
                {
                    m_Thickness = surfaceInfos[0].Thickness * ExportUtils.MMSCALE;
                    m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, surfaceInfos[0].Name));
                }
            }

            m_GfcElement.setThickness(m_Thickness);
            m_GfcElement.setFloorThickness(m_Thickness);
        }
    }
}
