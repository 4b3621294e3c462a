/*
 * Chooses the raft exporter for an element. Elements that SlabOperation.IsAbnormitySolid accepts
 * go to GfcRaftFDExporter, and all others go to the face-based GfcFaceRaftFDExporter.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using RevitExport.FENSALIX;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 筏板上下文
    /// </summary>
    public class GfcRaftFDExportContext : GfcExportContext
    {
        public GfcRaftFDExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            if (SlabOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcRaftFDExporter(m_ModelExporter);
            }
            else
            {
                return new GfcFaceRaftFDExporter(m_ModelExporter);
            }
        }
    }
}
