/*
 * Exports a slab hole as a GfcPointSlabHole through GfcEntityExporter. createShape returns an
 * empty list, so the element gets no section-point shape.
 */
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcPointSlabHoleExporter : GfcEntityExporter<GfcPointSlabHole, NGfc2SectionPointShape>
    {
        public GfcPointSlabHoleExporter(GfcModelExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SectionPointShape> createShape(Element element, Transform transform)
        {
            return new List<NGfc2SectionPointShape>();
        }
    }
}
