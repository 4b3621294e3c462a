/*
 * Exports a slab with irregular geometry as a solid. Its slab type comes from the drawn object's
 * element type. Its shapes come from the base class's createSolidShape.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ExportFoundation;
using ZenbeZa;
using RevitExport.FENSALIX.Slab;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 异型楼板导出器
    /// </summary>
    public class GfcAbnormalSlabExporter : GfcObjectExporter<ModelWraper.GfcSlab, NGfc2SolidShape>
    {
        public GfcAbnormalSlabExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
            // The slab type is derived here, not assigned from outside as it is for
            // GfcSlabExporter.
            var type = SlabOperation.GetGfcSlabType(DrawObj.ElementType);
            _gfcElement.setSlabType(type);
        }

        protected override System.Collections.Generic.List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }
    }
}
