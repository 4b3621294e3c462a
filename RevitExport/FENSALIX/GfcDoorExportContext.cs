/*
 * Export context for a door element that supplies a GfcPointDoorExporter, built on the context's
 * model exporter.
 */
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
	public class GfcDoorExportContext:GfcExportContext
	{
		public GfcDoorExportContext(Element element, GfcModelExporter modelExporter)
			: base(element, modelExporter)
		{
		}
		
		protected override IGfcExporter switchExporter()
		{
			return new GfcPointDoorExporter(m_ModelExporter);
		}
	}
}
