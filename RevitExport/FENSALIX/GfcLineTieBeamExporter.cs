/*
 * Two exporters write tie beams as section-line elements: one from a Revit element and its actual
 * curve, the other from a converted GTieBeam drawing object. Both set floor-relative start and end
 * top elevations, the section and the axis offset.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcLineTieBeamExporter : GfcLineElementExporter<GfcLineTieBeam, NGfc2SectionLineShape>
    {
        public GfcLineTieBeamExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// 初始化构件的基线信息
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            double startElev = 0, endElev = 0;
            // Elevations are read from m_ActualCurve and reduced by m_Floor.Elevation; an element
            // without elevation data throws before its section or axis offset is set.
            bool hasElevInfo = DORLETORBeamOperation.GetElevation(m_ActualCurve, ref startElev, ref endElev);
            if (hasElevInfo)
            {
                m_GfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                    startElev - m_Floor.Elevation, "层底标高"));
                m_GfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                    endElev - m_Floor.Elevation, "层底标高"));
            }
            else
            {
                throw new Exception("图元无基线信息");
            }
            m_GfcElement.setSection(this.GetSection(element));

            m_GfcElement.setAxisOffset(m_AxisOffset);
        }
    }

    public class GfcNormalTieBeamExporter : GfcNormalLineElementExporter<GfcLineTieBeam, NGfc2SectionLineShape>
    {
        public GfcNormalTieBeamExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
            GTieBeam tieBeam = this.DrawObj as GTieBeam;
            // Millimeter values divided by 1000 give meters before the floor elevation is
            // subtracted; for example 2800 mm over a floor at 0.0 m is written as 2.8.
            double elevFromStart = UnitConverter.CovertFromAPI(tieBeam.StartElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            double elevFromEnd = UnitConverter.CovertFromAPI(tieBeam.EndElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevFromStart - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevFromEnd - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setSection(this.GetSection(tieBeam.Profile));
            // The axis offset is left in millimeters while the elevations are in meters.
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(tieBeam.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
        }
    }
}
