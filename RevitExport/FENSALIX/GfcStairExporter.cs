/*
 * Exports stairs. The context always selects GfcStairExporter, which sets no element properties.
 * Its shape comes from createSolidShape with the last flag set to true, unlike GfcSlabExporter,
 * which passes false.
 */
using Autodesk.Revit.DB;
using ZenbeZa;
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 楼梯构件导出上下文
    /// </summary>
    public class GfcStairExportContext : GfcExportContext
    {
        public GfcStairExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            return new GfcStairExporter(m_ModelExporter);
        }
    }

    /// <summary>
    /// 楼梯构件导出器
    /// </summary>
    public class GfcStairExporter : GfcEntityExporter<ModelWraper.GfcStair, NGfc2SolidShape>
    {
        public GfcStairExporter(GfcModelExporter exporter) : base(exporter, null) { }

        /// <summary>
        /// Stairs carry no extra properties, so only their solid geometry is written.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor) { }

        protected override System.Collections.Generic.List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, true);
        }
    }
}
