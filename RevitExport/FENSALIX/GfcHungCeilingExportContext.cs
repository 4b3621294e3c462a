/*
 * Chooses the hung-ceiling exporter: GfcHungCeilingExporter when SlabOperation.IsAbnormitySolid
 * holds for the element, otherwise GfcFaceHungCeilingExporter.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX;
namespace RevitExport.FENSALIX
{
    public class GfcHungCeilingExportContext:GfcExportContext
    {
        public GfcHungCeilingExportContext(Element element,GfcModelExporter modelExporter)
            :base(element,modelExporter)
        {
            
        }
        protected override IGfcExporter switchExporter()
        {
            // Each call builds a new exporter bound to m_ModelExporter.
            if(SlabOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcHungCeilingExporter(m_ModelExporter);
            }
            else
            {
                return new GfcFaceHungCeilingExporter(m_ModelExporter);
            }
        }
    }
}
