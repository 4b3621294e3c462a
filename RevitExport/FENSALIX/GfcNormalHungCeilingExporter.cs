/*
 * Exports hung ceilings from a drawing-object slab as zero-thickness face shapes, storing their
 * height above the floor found from the slab's lowest bottom elevation.
 */
using System;
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;
using Autodesk.Revit.DB;
using Revit2GFCControls;
namespace RevitExport.FENSALIX
{
    public class GfcNormalHungCeilingExporter : GfcNormalSlabCommonExporter<GfcFaceHungCeiling>
    {
        public GfcNormalHungCeilingExporter(GfcExporter exporter) :
        base(exporter) { }
        protected override GFloor getGFloor()
        {
            _curGSlab = this.DrawObj as GSlab;
            _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            return GFloorManager.Instance().FindGFloor(_lowElev, false, 0);
        }
        protected override void createElement()
        {
            // The base step runs first so that _curGSlab and _topElev are set.
            base.createElement();
            // Bottom elevation in millimetres minus floor elevation times 1000, rounded: 3200 on a
            // floor at 3.0 gives 200.
            double height = Math.Round(UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, 
                DisplayUnitType.DUT_MILLIMETERS) - _belongFloor.Elevation * 1000);
            _gfcElement.setAboveFloorHeight(height);
        }

        protected override List<NGfc2FaceShape> createShape()
        {
            List<NGfc2FaceShape> shapes = base.createShape();
            foreach (NGfc2FaceShape shape in shapes)
            {
                shape.setThickness(0);
            }
            return shapes;
        }
    }
}
