/*
 * Exports a parapet as solid geometry only. createElement sets no attributes, and createShape
 * passes the element and transform to the base createSolidShape with false.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class GfcParapetExporter : GfcEntityExporter<GfcParapet, NGfc2SolidShape>
    {
        public GfcParapetExporter(GfcModelExporter exporter)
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
