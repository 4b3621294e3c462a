/*
 * Exports a Revit pile element as a GfcPile entity that carries solid geometry only. createElement
 * sets no attributes, and createShape delegates to the inherited createSolidShape with the given
 * transform.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    ///<summary>
    ///导出桩
    ///</summary>
    public class GfcPileExporter : GfcEntityExporter<GfcPile, NGfc2SolidShape>
    {
        public GfcPileExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {

        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override System.Collections.Generic.List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
