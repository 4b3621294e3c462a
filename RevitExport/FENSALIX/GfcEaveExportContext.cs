/*
 * Routes an eave to GfcEaveExporter when SlabOperation.IsAbnormitySolid accepts it, and otherwise
 * to the slab-based GfcFaceEaveExporter. The eave is therefore written either as a solid or with
 * face-derived thickness and top elevation.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.Other;

namespace RevitExport.FENSALIX {
    public class GfcEaveExportContext : GfcExportContext {
        public GfcEaveExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter) {
        }
        protected override IGfcExporter switchExporter() {
            if (SlabOperation.IsAbnormitySolid(m_Element)) {
                return new GfcEaveExporter(m_ModelExporter);
            } else {
                return new GfcFaceEaveExporter(m_ModelExporter);
            }
        }
    }
}
