/*
 * Picks the exporter for a slab element. Irregular solids go to GfcSlabExporter and all others to
 * GfcFaceSlabExporter. The constructor then hands the given slab type to whichever of these two
 * was chosen.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Slab;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 楼板导出上下文
    /// </summary>
    public class GfcSlabExportContext : GfcExportContext
    {
        public GfcSlabExportContext(Element element, NGfc2SlabType slabType, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
            // m_Exporter is read after the base constructor has run. If it is any other exporter
            // type, the slab type is not passed on.
            if (m_Exporter is GfcSlabExporter)
            {
                (m_Exporter as GfcSlabExporter).SlabType = slabType;
            }
            else if (m_Exporter is GfcFaceSlabExporter)
            {
                (m_Exporter as GfcFaceSlabExporter).SlabType = slabType;
            }
        }

        protected override IGfcExporter switchExporter()
        {
            if (SlabOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcSlabExporter(m_ModelExporter);
            }
            return new GfcFaceSlabExporter(m_ModelExporter);
        }
    }
}
