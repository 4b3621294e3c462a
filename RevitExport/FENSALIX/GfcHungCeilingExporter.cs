/*
 * Provides two hung ceiling exporters, one per Revit element and one per drawing object. Each
 * writes only a solid shape and leaves createElement empty.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;


namespace RevitExport.FENSALIX
{
    public class GfcHungCeilingExporter : GfcEntityExporter<GfcHungCeiling,NGfc2SolidShape>
    {
        public GfcHungCeilingExporter(GfcModelExporter exporter) : base(exporter, null) { }

        protected override void createElement(Element element, GFloor gFloor)
        {
            //前面的 Export操作 不再做

            
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }

    /// <summary>
    /// Drawing-object variant, built from a GfcExporter instead of a GfcModelExporter.
    /// </summary>
    public class GfcAbnormalHungCeilingExporter : GfcObjectExporter<GfcHungCeiling,NGfc2SolidShape>
    {
         
        public GfcAbnormalHungCeilingExporter(GfcExporter exporter) : base(exporter) { }
        protected override void createElement()
        {
            // 这里不再做了
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }
    }
}
