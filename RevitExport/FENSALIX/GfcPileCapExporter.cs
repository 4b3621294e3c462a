/*
 * Exports a Revit pile-cap element as a GfcPileCap entity that is described only by solid
 * geometry. createElement and finalize are empty overrides, so neither sets attributes nor does
 * follow-up work. createShape returns the solids that the inherited createSolidShape builds under
 * the given transform.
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
    ///<summary>
    ///导出桩基础
    /// </summary>
    public class GfcPileCapExporter : GfcEntityExporter<GfcPileCap, NGfc2SolidShape>
    {
        public GfcPileCapExporter(GfcModelExporter exporter)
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

        /// <summary>
        /// This empty override replaces the inherited finalize step for pile caps.
        /// </summary>
        protected override void finalize(Element element)
        {
        }
    }
}
