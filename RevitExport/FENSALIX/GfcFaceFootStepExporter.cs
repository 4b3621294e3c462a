/*
 * Fills the attributes of a footstep exported through the slab base. After the base's
 * createElement, it writes a floor-relative top elevation and uses the slab thickness as the step
 * height. It always declares a single step and adds the concrete grade when one is found.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX {
    public class GfcFaceFootStepExporter : GfcSlabExporterBase<GfcFaceFootStep> {
        public GfcFaceFootStepExporter(GfcModelExporter exporter) : base(exporter) {
        }
        protected override void createElement(Element element, GFloor gFloor) {
            base.createElement(element, gFloor);
            // The value is relative to the floor: m_TopElev 3.45 on a floor at 3.00 is written as
            // 0.45.
            m_GfcElement.setTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_TopElev - m_Floor.Elevation, "层底标高"));
            m_GfcElement.setHeight(FaceUtils.GetThickness(element, m_LocalTransform));
            m_GfcElement.setStepCount(1);
            int concreteGradeVal = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != concreteGradeVal) {
                m_GfcElement.setConcGrade(concreteGradeVal);
            }
        }
    }
}
