/*
 * Exports a line-based foundation beam as a GfcLineFDBeam with a section-line shape. createElement
 * reads the start and end top elevations from m_ActualCurve and stores them relative to the floor,
 * then sets the section, the axis offset and, when nonzero, the varying section height.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCWriter;
using System;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 导出基础线梁
    /// </summary>
    public class GfcLineFDBeamExporter : GfcLineElementExporter<GfcLineFDBeam, NGfc2SectionLineShape>
    {
        public GfcLineFDBeamExporter(GfcModelExporter exporter)
          : base(exporter, null)
        {
        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            //根据图元信息设置条形基础信息
            Double startElevation = 0;
            Double endELevation = 0;
            // If no elevations can be read from the curve, the export of this element stops with
            // an exception.
            if (Revit2GFCOperation.DORLETORBeamOperation.GetElevation(m_ActualCurve, ref startElevation, ref endELevation))
            {
                m_GfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, startElevation - m_Floor.Elevation, "层底标高"));
                m_GfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, endELevation - m_Floor.Elevation, "层底标高"));
            }
            else
            {
                throw new Exception("图元无基线信息");
            }

            m_GfcElement.setSection(GetSection(element));

            m_GfcElement.setAxisOffset(m_AxisOffset);
            // A zero varying section height is treated as absent, and the attribute is not
            // written.
            if (!m_VaryingSectionHeight.Equals(0))
            {
                m_GfcElement.setVaryingSectionHeight(m_VaryingSectionHeight);
            }
        }
    }
}
