/*
 * Chooses how a floor-finish element is exported: the solid-based GfcFloorFinishExporter when
 * SlabOperation.IsAbnormitySolid holds for the element, otherwise the face-based exporter.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX;
namespace RevitExport.FENSALIX
{
    public class GfcFloorFinishExportContext:GfcExportContext
    {
        public GfcFloorFinishExportContext(Element element, GfcModelExporter modelExporter)
            :base(element,modelExporter)
        {
            
        }

        protected override IGfcExporter switchExporter()
        {
            if (SlabOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcFloorFinishExporter(m_ModelExporter);
            }
            else
            {
                // The face-based exporter is given null as its second argument.
                return new GfcFaceFloorFinishExporter(m_ModelExporter, null);
            }
        }
    }
}
