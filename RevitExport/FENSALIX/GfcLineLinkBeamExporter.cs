/*
 * Two exporters write link beams as section-line elements. The first works from a Revit element
 * and its actual curve, reading elevations through DORLETORBeamOperation; the second works from a
 * converted GLinkBeam drawing object. Both store floor-relative start and end top elevations, a
 * section id and an axis offset. Both add a haunching span when the beam has a haunch, and an
 * exception while adding it is swallowed, leaving the beam without that span.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.Beam;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcLineLinkBeamExporter : GfcLineElementExporter<GfcLineLinkBeam, NGfc2SectionLineShape>
    {
        public GfcLineLinkBeamExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// 初始化构件的基线信息
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
            double startElev = 0, endElev = 0;
            // Elevations come from m_ActualCurve rather than from the element and are made
            // floor-relative by subtracting m_Floor.Elevation; when GetElevation reports no data,
            // the exception below ends this element's createElement.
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

        /// <summary>
        /// 设置连梁加腋
        /// </summary>
        protected override void setEdo(Element element, ref GfcLineLinkBeam edo)
        {
            try
            {
                int len = 0;
                int width = 0;
                // IsBeamHaunching must succeed and fill len and width; SetBeamHaunching then
                // writes the haunch along the actual curve, and its returned id becomes a beam
                // span.
                if (!DORLETORBeamOperation.IsBeamHaunching(element, ref len, ref width))
                {
                    return;
                }

                int result = BeamOperation.SetBeamHaunching(m_ModelExporter.Writer,
                                                            this.m_ActualCurve,
                                                            element,
                                                            len,
                                                            width);
                edo.addBeamSpans(result);
            }
            catch (Exception ex)
            {
            }
        }
    }

    public class GfcNormalLinkBeamExporter : GfcNormalLineElementExporter<GfcLineLinkBeam, NGfc2SectionLineShape>
    {
        public GfcNormalLinkBeamExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
            GLinkBeam linkBeam = this.DrawObj as GLinkBeam;
            // Converting to millimeters and dividing by 1000 yields meters; for example a 3500 mm
            // start elevation over a floor at 3.0 m is written as 0.5.
            double elevFromStart = UnitConverter.CovertFromAPI(linkBeam.StartElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            double elevFromEnd = UnitConverter.CovertFromAPI(linkBeam.EndElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevFromStart - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, elevFromEnd - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setSection(this.GetSection(linkBeam.Profile));
            // The axis offset, unlike the elevations, stays in millimeters.
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(linkBeam.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
        }

        protected override void setEdo(ref GfcLineLinkBeam edo)
        {
            try
            {
                GLinkBeam entity = this.DrawObj as GLinkBeam;
                int len = entity.HaunchingLength;
                int width = entity.HaunchingWidth;
                // A zero length or zero width means no haunch, so no span is added.
                if (len == 0 || width == 0)
                {
                    return;
                }

                // Length, width and curve come straight from the GLinkBeam here, not from a test
                // on the Revit element.
                int result = BeamOperation.SetBeamHaunching(_exporter.GfcFileWriter,
                                                            entity.ActualCurve,
                                                            this._curElement,
                                                            len,
                                                            width);
                edo.addBeamSpans(result);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
