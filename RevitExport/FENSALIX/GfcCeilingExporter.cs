/*
 * Exports ceiling slabs, either through the slab base path or, once SetFace has supplied a face,
 * through BaseExport, and fills in the ceiling's thickness and name.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;


namespace RevitExport.FENSALIX
{
    public class GfcCeilingExporter : GfcSlabExporterBase<GfcCeiling>
    {
        public GfcCeilingExporter(GfcModelExporter exporter, IGfcExporter hostExporter) : base(exporter, hostExporter) 
        {
        }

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

            if (null == m_HostExporter)
            {
                m_Thickness = FaceUtils.GetThickness(element, null, false);
            }
            else
            {
                // With a host exporter, thickness and name come from the first surface info, with
                // thickness scaled by MMSCALE. If no info is found, m_Thickness keeps whatever
                // value it held.
                List<SurfaceInfo> surfaceInfos = new List<SurfaceInfo>();
                surfaceInfos.AddRange(SlabOperation.GetFloorSurfaceInfo(element, true));
                if (0 != surfaceInfos.Count)
                {
                    m_Thickness = surfaceInfos[0].Thickness * ExportUtils.MMSCALE;
                    m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, surfaceInfos[0].Name));
                }
            }

            m_GfcElement.setThickness(m_Thickness);
            // Cleared after use so the next element does not inherit this thickness.
            m_Thickness = 0;
        }
    }

}
