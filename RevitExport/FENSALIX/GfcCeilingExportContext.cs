using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Ceilings are exported from their faces, on their own (no host exporter).
    /// </summary>
    public class GfcCeilingExportContext : GfcExportContext
    {
        public GfcCeilingExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            return new GfcCeilingExporter(m_ModelExporter, null);
        }
    }
}
