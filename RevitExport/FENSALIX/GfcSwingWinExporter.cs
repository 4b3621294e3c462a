/*
 * Exports a swing window as a GfcSwingWin with solid shapes. The base exporter calls createShape,
 * which passes the element and transform to createSolidShape with the flag false.
 */
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcSwingWinExporter : GfcEntityExporter<GfcSwingWin, NGfc2SolidShape>
    {
        public GfcSwingWinExporter(GfcModelExporter exporter)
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
