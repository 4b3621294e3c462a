/*
 * Exports a raft foundation from an analyzed GSlab drawing object as a GfcFaceRaftFD. getGFloor
 * selects the owning floor from the slab's lowest bottom elevation and stores the slab and that
 * elevation in fields. createElement extends the inherited attributes with the rounded thickness
 * and floor-relative top and bottom elevations.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;
using System;

namespace RevitExport.FENSALIX
{
    public class GfcNormalRaftFDExporter : GfcNormalSlabCommonExporter<GfcFaceRaftFD>
    {
        public GfcNormalRaftFDExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override GFloor getGFloor()
        {
            // The _curGSlab and _lowElev set here are later read by createElement, so getGFloor
            // has to run first.
            _curGSlab = DrawObj as GSlab;
            _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            return GFloorManager.Instance().FindGFloor(_lowElev, false, 0.0, false, 0.5);
        }

        protected override void createElement()
        {
            base.createElement();
            // Thickness is rounded to whole millimetres. For example, 249.6 becomes 250.
            _gfcElement.setThickness(Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));
            var topELe = _topElev - _belongFloor.Elevation;
            _gfcElement.setTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, topELe, "层底标高"));
            // The bottom elevation is converted again from BottomFaceMinElev, in metres, minus the
            // floor elevation.
            _gfcElement.setBottomElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000 - _belongFloor.Elevation, "层底标高"));
        }
    }
}
