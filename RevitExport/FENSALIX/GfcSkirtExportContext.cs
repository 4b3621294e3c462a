/*
 * Chooses the skirt exporter: GfcSkirtExporter when the inherited IsAbnormitySolid check holds,
 * otherwise the line-based GfcLineSkirtExporter.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX;
namespace RevitExport.FENSALIX
{
    public class GfcSkirtExportContext:GfcExportContext
    {
        public GfcSkirtExportContext(Element element, GfcModelExporter modelExporter)
            :base(element,modelExporter)
        {
            
        }

        protected override IGfcExporter switchExporter()
        {
            // Unlike the slab-based contexts, this test uses the base class's own
            // IsAbnormitySolid, not SlabOperation.
            if (IsAbnormitySolid())
            {
                return new GfcSkirtExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineSkirtExporter(m_ModelExporter);
            }
        }
    }
}
