/*
 * Export context for slab holes. It hands the element and model exporter to GfcExportContext, and
 * its switchExporter returns null, so it supplies no exporter object.
 */
using braletor.objectbufnet;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using Autodesk.Revit.DB;
using Floor = Autodesk.Revit.DB.Floor;

namespace RevitExport.FENSALIX
{
    public class GfcSlabHoleExportContext : GfcExportContext
    {
        public GfcSlabHoleExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {

        }
        protected override IGfcExporter switchExporter()
        {
            return null;
        }
    }
}
