/*
 * Fills the attributes of an eave exported through the slab base. After the base's createElement,
 * it writes the top elevation as exported text and the thickness from FaceUtils.GetThickness with
 * m_LocalTransform. The concrete grade is set only when GetConcGrade does not return -1.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX {
    public class GfcFaceEaveExporter : GfcSlabExporterBase<GfcFaceEave> {
        public GfcFaceEaveExporter(GfcModelExporter exporter) : base(exporter) {
        }
        protected override void createElement(Element element, GFloor gFloor) {
            base.createElement(element, gFloor);
            // FaceUtils.GetTopElev gives a number, and its ToString text is what gets exported.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, FaceUtils.GetTopElev(element).ToString()));
            m_GfcElement.setThickness(FaceUtils.GetThickness(element, m_LocalTransform));
            int concreteGradeVal = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != concreteGradeVal) {
                m_GfcElement.setConcGrade(concreteGradeVal);
            }
        }
    }
}
