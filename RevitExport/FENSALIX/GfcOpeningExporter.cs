/*
 * Exports an opening as a GfcOpening with solid shapes. The GfcEntityExporter base calls
 * createShape, which hands the element and its transform to the base createSolidShape with the
 * flag false.
 */
using braletor.objectbufnet;
using Revit2GFCCore;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcOpeningExporter : GfcEntityExporter<GfcOpening, NGfc2SolidShape>
    {
        public GfcOpeningExporter(GfcModelExporter exporter)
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
