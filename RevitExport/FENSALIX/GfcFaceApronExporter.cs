/*
 * Fills the attributes of an apron exported through the slab base rather than as a solid. After
 * the base's createElement, it writes the thickness from FaceUtils.GetThickness using the
 * inherited m_LocalTransform, an empty material, and the concrete grade when one is found.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX {
    public class GfcFaceApronExporter : GfcSlabExporterBase<GfcFaceApron> {
        public GfcFaceApronExporter(GfcModelExporter exporter) : base(exporter) {
        }

        protected override void createElement(Element element, GFloor gFloor) {
            base.createElement(element, gFloor);
            m_GfcElement.setThickness(Revit2GFCOperation.FaceUtils.GetThickness(element, m_LocalTransform));
            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(m_ModelExporter.Writer, ""));

            int concreteGradeVal = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            // -1 from GetConcGrade means no grade, and the attribute then stays unset.
            if (-1!= concreteGradeVal) {
                m_GfcElement.setConcGrade(concreteGradeVal);
            }
        }
    }
}
