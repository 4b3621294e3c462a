/*
 * Export context that picks GfcDormerExporter, built on the context's model exporter, as the
 * exporter for its element.
 */
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
	public class GfcDormerExportContext:GfcExportContext
	{
		public GfcDormerExportContext(Element element, GfcModelExporter modelExporter)
			: base(element, modelExporter)
		{
		}
		
		protected override IGfcExporter switchExporter()
		{
			return new GfcDormerExporter(m_ModelExporter);
		}
	}
}
