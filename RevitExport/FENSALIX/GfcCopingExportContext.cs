/*
 * Picks the coping exporter. When the inherited IsAbnormitySolid() check holds, GfcCopingExporter
 * writes the element as a solid; otherwise GfcLineCopingExporter writes it as a section-line
 * element.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.Other.Coping;

namespace RevitExport.FENSALIX
{
    public class GfcCopingExportContext : GfcLineElmentContext
    {
        
        public GfcCopingExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcCopingExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineCopingExporter(m_ModelExporter);
            }
        }
    }
}
