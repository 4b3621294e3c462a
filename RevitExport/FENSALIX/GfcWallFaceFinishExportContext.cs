/*
 * Chooses the wall-face-finish exporter: GfcWallFaceFinishExporter when the inherited
 * IsAbnormitySolid check holds, otherwise the line-based exporter.
 */
using Autodesk.Revit.DB;

using RevitExport.FENSALIX;
namespace RevitExport.FENSALIX
{
    public class GfcWallFaceFinishExportContext:GfcExportContext
    {
        public GfcWallFaceFinishExportContext(Element element, GfcModelExporter modelExporter)
            :base(element,modelExporter)
        {
            
        }

        protected override IGfcExporter switchExporter()
        {
            // Each call builds a new exporter bound to m_ModelExporter.
            if (IsAbnormitySolid())
            {
                return new GfcWallFaceFinishExporter(m_ModelExporter);
            }
            else
            {
                return new GfcLineWallFaceFinishExporter(m_ModelExporter);
            }
        }
    }
}
