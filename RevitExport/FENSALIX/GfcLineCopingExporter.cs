/*
 * Writes a coping as a section-line element. createElement reads the start and end top elevations
 * from the inherited m_ActualCurve through DORLETORBeamOperation.GetElevation and stores them
 * relative to the floor. It then adds the inherited section and axis offset.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using System;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX {
    public class GfcLineCopingExporter : GfcLineElementExporter< GfcLineCoping, NGfc2SectionLineShape> {
        public GfcLineCopingExporter(GfcModelExporter exporter) : base(exporter) {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor) {
            double startPointElev = 0d; //起端标高
            double endPointElev = 0d; //终端标高
            // Both ends are filled by reference. Ends at 3.6 and 3.9 on a floor at 3.0 export as
            // 0.6 and 0.9.
            bool hasElev = DORLETORBeamOperation.GetElevation(m_ActualCurve, ref startPointElev, ref endPointElev);
            if (hasElev) {
                m_GfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, startPointElev - m_Floor.Elevation, "层底标高"));
                m_GfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, endPointElev - m_Floor.Elevation, "层底标高"));
            } else {
                // A false result aborts the element before the section or axis offset is set.
                throw new Exception("图元无基线信息");
            }
            m_GfcElement.setSection(GetSection(element));
            m_GfcElement.setAxisOffset(m_AxisOffset);
        }
    }
}
