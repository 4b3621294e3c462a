/*
 * Exports a Revit foundation-beam element as a GfcFDBeam entity that is described only by solid
 * geometry. createElement is left empty, so no beam-specific attributes are set. createShape
 * returns the solids that the inherited createSolidShape builds for the element under the given
 * transform.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 导出基础梁
    /// </summary>
    public class GfcFDBeamExporter : GfcEntityExporter<GfcFDBeam, NGfc2SolidShape>
    {
        public GfcFDBeamExporter(GfcModelExporter exporter)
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
