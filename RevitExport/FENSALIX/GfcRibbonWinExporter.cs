/*
 * Exports a ribbon window as a GfcRibbonWin with solid shapes. The base exporter calls
 * createShape, which passes the element and its transform to createSolidShape with the flag false.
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
    public class GfcRibbonWinExporter : GfcEntityExporter<GfcRibbonWin, NGfc2SolidShape>
    {
        public GfcRibbonWinExporter(GfcModelExporter exporter)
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
