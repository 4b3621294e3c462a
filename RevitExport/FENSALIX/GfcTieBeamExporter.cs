/*
 * Solid exporters for tie beams in two forms: one driven by a Revit element and transform through
 * a model exporter, the other driven by a GfcExporter with no arguments. Neither sets element
 * attributes, and both take their shapes from the inherited createSolidShape.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class GfcTieBeamExporter : GfcEntityExporter<GfcTieBeam, NGfc2SolidShape>
    {
        public GfcTieBeamExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // Element and transform pass straight to createSolidShape with its flag set to false.
            return this.createSolidShape(element, transform, false);
        }
    }

    public class GfcAbnormalTieBeamExporter : GfcObjectExporter<GfcTieBeam, NGfc2SolidShape>
    {
        public GfcAbnormalTieBeamExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {

        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return this.createSolidShape();
        }
    }
}
