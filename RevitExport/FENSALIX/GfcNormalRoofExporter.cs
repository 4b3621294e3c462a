/*
 * Exports a roof slab taken from DrawObj through the shared normal-slab exporter, choosing its
 * floor and top elevation. getGFloor first tries the floor cached for the parent id. Failing that,
 * it assigns _curGSlab and _lowElev and looks up the floor by the slab's lowest bottom elevation
 * in metres. createElement then writes the top elevation, the auto-roof flag, the thickness and,
 * for GRoof objects, the decorate name, reading _curGSlab.
 */
using System;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using Revit2GFCOperation;
using Revit2GFCCore;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    public class GfcNormalRoofExporter : GfcNormalSlabCommonExporter<GfcNormalRoof>
    {
        public GfcNormalRoofExporter(GfcExporter exporter):base(exporter)
        {
        }

        protected override GFloor getGFloor()
        {
            // The parent id must be non-empty and present in ExportCacheManager's ObjectIdToFloor
            // for the cached floor to be used.
            if (!string.IsNullOrEmpty(DrawObj.Parent) && ExportCacheManager.GetInstance().ObjectIdToFloor.ContainsKey(DrawObj.Parent))
            {
                return ExportCacheManager.GetInstance().ObjectIdToFloor[DrawObj.Parent];
            }
            else
            {
                _curGSlab = DrawObj as GSlab;
                // Millimetres are divided by 1000 to give metres; for example, 3000 mm becomes 3.
                _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                return GFloorManager.Instance().FindGFloor(_lowElev);
            }
        }

        protected override void createElement()
        {
            base.createElement();
            // Other geometry types keep the lowest bottom face, in metres, as their top elevation.
            double topElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            // Flat and oblique roofs use the highest top face; other shapes keep the lowest
            // bottom face as their top elevation.
            switch (_curGSlab.GeoType)
            {
                case SlabGeoType.eFlatSlab:
                case SlabGeoType.eObliqueSlab:
                    topElev = UnitConverter.CovertFromAPI(_curGSlab.TopFaceMaxElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                    break;
            }
            // The elevation goes out as text via double.ToString, so it uses the current culture's
            // number format.
            _gfcElement.setTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, topElev.ToString()));
            _gfcElement.setRoofAuto(1);
            // Thickness stays in millimetres, unlike the elevations, which are in metres.
            _gfcElement.setAutoSlabThickness(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS));
            GRoof curGRoof = _curGSlab as GRoof;
            // Only GRoof carries DecorateName; for other slabs the name set by the base
            // createElement is left as it is.
            if (curGRoof != null)
            {
                _gfcElement.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, curGRoof.DecorateName));
            }
        }
    }
}
