/*
 * Exports a slab as a solid. The element receives only the SlabType assigned from outside. The
 * shape comes from createSolidShape with its last flag set to false.
 */
using Autodesk.Revit.DB;
using ZenbeZa;
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 楼板导出器
    /// </summary>
    public class GfcSlabExporter : GfcEntityExporter<ModelWraper.GfcSlab, NGfc2SolidShape>
    {
        public GfcSlabExporter(GfcModelExporter exporter) : base(exporter, null){}

        protected override void createElement(Element element, GFloor gFloor)
        {
            // SlabType has to be assigned before export, as GfcSlabExportContext does, or its
            // default value is written.
            m_GfcElement.setSlabType(SlabType);
        }

        protected override System.Collections.Generic.List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }

        public NGfc2SlabType SlabType { get; set; }
    }
}
