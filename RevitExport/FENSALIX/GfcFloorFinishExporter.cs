/*
 * Provides two floor finish exporters, one per Revit element and one per drawing object. Both
 * write only a solid shape and set no attributes in createElement.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;

namespace RevitExport.FENSALIX
{
    public class GfcFloorFinishExporter : GfcEntityExporter<GfcFloorFinish,NGfc2SolidShape>
    {
        public GfcFloorFinishExporter(GfcModelExporter exporter) : base(exporter, null) { }

        protected override void createElement(Element element, GFloor gFloor)
        {
            //前面的 Export操作 不再做

          
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform,false);
        }
    }

    /// <summary>
    /// Drawing-object variant, built from a GfcExporter rather than a GfcModelExporter.
    /// </summary>
    public class GfcAbnormalFloorFinishExporter : GfcObjectExporter<GfcFloorFinish,NGfc2SolidShape>
    {
         
        public GfcAbnormalFloorFinishExporter(GfcExporter exporter)
            : base(exporter) { }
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
