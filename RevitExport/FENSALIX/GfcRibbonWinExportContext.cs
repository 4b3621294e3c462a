/*
 * Chooses the exporter for a ribbon window. switchExporter builds a GfcRibbonWinExporter with
 * solid shapes when IsAbnormitySolid holds, and a GfcLineRibbonWinExporter otherwise. Because
 * IsAbnormitySolid here returns true, the solid exporter is the one returned.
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
    public class GfcRibbonWinExportContext : GfcExportContext
    {
        public GfcRibbonWinExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {

        }

        protected override IGfcExporter switchExporter()
        {
            if (IsAbnormitySolid())
            {
                return new GfcRibbonWinExporter(m_ModelExporter);  
            }
            else
            {
                return new GfcLineRibbonWinExporter(m_ModelExporter);  
            }
        }

        protected override bool IsAbnormitySolid()
        {
            // Returning true sends every ribbon window of this context to the solid-shape
            // exporter.
            return true;
        }
    }
}
