/*
 * Fills the attributes of a canopy exported through the slab base. After the base's createElement,
 * it writes the top elevation and the thickness measured with the inherited m_LocalTransform. It
 * adds the concrete grade only when GetConcGrade returns something other than -1.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX {
    public class GfcFaceCanopyExporter : GfcSlabExporterBase< GfcFaceCanopy> {
        public GfcFaceCanopyExporter(GfcModelExporter exporter) : base(exporter) {
        }
        protected override void createElement(Element element, GFloor gFloor) {
            base.createElement(element, gFloor);
            // The top elevation is stored as text: the number is formatted with ToString and
            // written through ExportString.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, FaceUtils.GetTopElev(element).ToString()));
            m_GfcElement.setThickness(FaceUtils.GetThickness(element, m_LocalTransform));
            int concreteGradeVal = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != concreteGradeVal) {
                m_GfcElement.setConcGrade(concreteGradeVal);
            }
        }
    }
}
