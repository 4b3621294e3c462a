/*
 * Exports an ordinary slab. After the base setup, it sets the thickness from the slab's API value
 * converted to millimetres and rounded. It also sets the top elevation relative to the owning
 * floor and the slab type from the element type.
 */
namespace RevitExport.FENSALIX
{
    using Autodesk.Revit.DB;
    using ExportFoundation;
    using Revit2GFCModel.Floor;
    using RevitGeometryUtil;
    using Revit2GFCOperation;
    using RevitExport.FENSALIX.Slab;

    /// <summary>
    /// 楼板导出器
    /// </summary>
    public class GfcNormalSlabExporter : GfcNormalSlabCommonExporter<ModelWraper.GfcFaceSlab>
    {
        public GfcNormalSlabExporter(GfcExporter exporter) : base(exporter)
        {
        }

        protected override void createElement()
        {
            base.createElement();
            // Rounding is to whole millimetres, so a converted 120.4 is written as 120.
            _gfcElement.setThickness(System.Math.Round(UnitConverter.CovertFromAPI(_curGSlab.Thickness, DisplayUnitType.DUT_MILLIMETERS)));
            _gfcElement.setTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter, _topElev - _belongFloor.Elevation, "层底标高"));
            var type = SlabOperation.GetGfcSlabType(DrawObj.ElementType);
            _gfcElement.setSlabType(type);
        }
    }
}
