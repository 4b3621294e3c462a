/*
 * Export context for swing windows. switchExporter returns a new GfcSwingWinExporter on the
 * context's model exporter each time it is called, so exporter instances are not shared between
 * calls.
 */
using braletor.objectbufnet;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using Autodesk.Revit.DB;
using Floor = Autodesk.Revit.DB.Floor;

namespace RevitExport.FENSALIX
{
    public class GfcSwingWinExportContext : GfcExportContext
    {
        public GfcSwingWinExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {

        }

        protected override IGfcExporter switchExporter()
        {
            return new GfcSwingWinExporter(m_ModelExporter);
        }


    }
}
