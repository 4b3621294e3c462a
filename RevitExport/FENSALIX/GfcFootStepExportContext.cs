/*
 * Routes a footstep to GfcFootStepExporter, which writes a solid, when
 * SlabOperation.IsAbnormitySolid accepts it. Otherwise it goes to GfcFaceFootStepExporter, which
 * writes step attributes through the slab base.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.Other;

namespace RevitExport.FENSALIX {
    public class GfcFootStepExportContext : GfcExportContext {
        public GfcFootStepExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter) {
        }

        protected override IGfcExporter switchExporter() {
            if (SlabOperation.IsAbnormitySolid(m_Element)) {
                return new GfcFootStepExporter(m_ModelExporter);
            } else {
                return new GfcFaceFootStepExporter(m_ModelExporter);
            }
        }
    }
}
