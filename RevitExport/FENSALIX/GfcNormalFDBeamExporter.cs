/*
 * Exports a foundation beam from an analyzed GFDBeam drawing object as a GfcLineFDBeam. It
 * converts the start and end elevations to metres relative to the owning floor. It also sets the
 * section from the beam profile, the axis offset in millimetres and, when nonzero, the varying
 * section height.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcNormalFDBeamExporter : GfcNormalLineElementExporter<GfcLineFDBeam, NGfc2SectionLineShape>
    {
        public global::NGfc2BeamType m_BeamType;

        public GfcNormalFDBeamExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
            var fdBeam = DrawObj as GFDBeam;
            //根据图元信息设置条形基础信息
            var startElevation = UnitConverter.CovertFromAPI(fdBeam.StartElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            var endELevation = UnitConverter.CovertFromAPI(fdBeam.EndElevation, DisplayUnitType.DUT_MILLIMETERS) / 1000;

            // Both elevations are stored relative to the owning floor's elevation.
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, startElevation - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, endELevation - _belongFloor.Elevation, "层底标高"));
            _gfcElement.setSection(GetSection(fdBeam.Profile));
            // The axis offset stays in millimetres and is not divided by 1000, unlike the
            // elevations.
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(fdBeam.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
            // A zero varying section height is skipped. Any other value is written without unit
            // conversion.
            if (!fdBeam.VaryingSectionHeight.Equals(0))
            {
                _gfcElement.setVaryingSectionHeight(fdBeam.VaryingSectionHeight);
            }
        }
    }
}
