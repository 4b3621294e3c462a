/*
 * Sends every handrail element to GfcLineHandrailExporter. Unlike the slab-like contexts, there is
 * no irregular-solid branch, so railings are always written as section lines.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcHandrailExportContext : GfcExportContext
    {

        public GfcHandrailExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }
        protected override IGfcExporter switchExporter()
        {
            return new GfcLineHandrailExporter(m_ModelExporter);
        }
    }
}
