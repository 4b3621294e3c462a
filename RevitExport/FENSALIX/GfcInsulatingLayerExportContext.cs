/*
 * Chooses the insulating-layer exporter. When the inherited IsAbnormitySolid() check holds,
 * GfcInsulatingLayerExporter writes the element as a solid; otherwise
 * GfcLineInsulatingLayerExporter handles it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.Other;

namespace RevitExport.FENSALIX
{
    public class GfcInsulatingLayerExportContext : GfcExportContext
    {
        public GfcInsulatingLayerExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcInsulatingLayerExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineInsulatingLayerExporter(m_ModelExporter);
            }
        }
    }
}
