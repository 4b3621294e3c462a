/*
 * Exports floor finishes from a drawing-object slab, taking the host's cached floor when possible
 * and writing top elevation, thicknesses and name.
 */
using System;
using RevitExport.FENSALIX.ModelWraper;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;
using Autodesk.Revit.DB;
using Revit2GFCControls;
namespace RevitExport.FENSALIX
{
    public class GfcNormalFloorFinishExporter : GfcNormalSlabCommonExporter<GfcFaceFloorFinish>
    {
        public GfcNormalFloorFinishExporter(GfcExporter exporter) :
        base(exporter)
        {
        }
        protected override GFloor getGFloor()
        {
            // A host found in ObjectIdToFloor gives the floor directly. Otherwise the floor is
            // looked up from the slab's lowest bottom elevation, converted to millimetres and
            // divided by 1000, so 3500 becomes 3.5.
            if (!string.IsNullOrEmpty(DrawObj.Parent) && ExportCacheManager.GetInstance().ObjectIdToFloor.ContainsKey(DrawObj.Parent))
            {
                return ExportCacheManager.GetInstance().ObjectIdToFloor[DrawObj.Parent];
            }
            else
            {
                _curGSlab = this.DrawObj as GSlab;
                _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                return GFloorManager.Instance().FindGFloor(_lowElev, false);
            }
        }
        protected override void createElement()
        {
            // The base step must come first because it sets _curGSlab and _topElev, which the
            // cached-floor branch of getGFloor leaves unset.
            base.createElement();
            _gfcElement.setTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, _topElev - _belongFloor.Elevation
                , "层底标高"));
            // Thickness and floor thickness both get the slab thickness in millimetres, rounded.
            _gfcElement.setThickness(Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));
            _gfcElement.setFloorThickness(Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));

            GFloorFinish fnish = _curGSlab as GFloorFinish;
            if (fnish != null)
            {
                _gfcElement.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, fnish.DecorateName));
            }
        }
    }
}
