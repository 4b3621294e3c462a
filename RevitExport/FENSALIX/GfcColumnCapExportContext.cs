/*
 * Picks the exporter for a column cap element: when ColumnCapOperation.IsAbnormitySolid flags its
 * faces, it uses the solid-shape GfcColumnCapExporter, and otherwise the
 * GfcParametricColumnCapExporter.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Slab;

namespace RevitExport.FENSALIX
{
    public class GfcColumnCapExportContext : GfcExportContext
    {
        public GfcColumnCapExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            // An exception inside that check also returns true, so it selects the solid-shape
            // path.
            if (ColumnCapOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcColumnCapExporter(m_ModelExporter);
            }
            return new GfcParametricColumnCapExporter(m_ModelExporter);
        }
    }
}
