/*
 * Exports a slab hole as a GfcSlabHole with solid shapes. The base exporter calls createShape,
 * which forwards the element and transform to createSolidShape with the flag false.
 */
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcSlabHoleExporter : GfcEntityExporter<GfcSlabHole, NGfc2SolidShape>
    {
        public GfcSlabHoleExporter(GfcModelExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
