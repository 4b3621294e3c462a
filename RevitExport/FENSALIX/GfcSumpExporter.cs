/*
 * Exports a sump as a solid built from the Revit element and parent transform; it adds no section
 * or parameter data because createElement is empty.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class GfcSumpExporter:GfcEntityExporter<GfcSump,NGfc2SolidShape>
    {
        public GfcSumpExporter(GfcModelExporter exporter)
            : base(exporter, null)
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
