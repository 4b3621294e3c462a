/*
 * Line-element export context that picks GfcPointLintelExporter, built on the model exporter, as
 * the exporter for its element.
 */
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
	public class GfcLintelExportContext:GfcLineElmentContext
	{
		public GfcLintelExportContext(Element element, GfcModelExporter modelExporter)
			: base(element, modelExporter)
		{
		}
        protected override IGfcExporter switchExporter()
        {
            return new GfcPointLintelExporter(m_ModelExporter);
        }
	}
}
