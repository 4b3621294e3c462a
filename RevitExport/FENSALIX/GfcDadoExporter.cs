/*
 * Defines two dado exporters. The element-based one writes only a solid shape with no extra
 * attributes. The drawing-object one throws InvalidOperationException from both its element and
 * shape steps, so that path cannot export a dado.
 */
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;


namespace RevitExport.FENSALIX
{
    

    public class GfcDadoExporter : GfcEntityExporter<GfcDado,NGfc2SolidShape>
    {
        public GfcDadoExporter(GfcModelExporter exporter) : base(exporter, null) { }

        /// <summary>
        /// Nothing is set on the element; only the shape below is exported.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform,false);
        }
    }
    public class NGfcDadoExporter:GfcObjectExporter<GfcDado,NGfc2SolidShape>
    {
        public NGfcDadoExporter(GfcExporter exporter)
            : base(exporter)
        {}
        protected override void createElement()
        {
            throw new System.InvalidOperationException("墙裙没有父图元");
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            throw new System.InvalidOperationException("墙裙没有父图元");
        }
    }

   
}
