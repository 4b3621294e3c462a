/*
 * Exports an isolated-foundation unit as a GfcIsolatedFDUnit entity that is described only by
 * solid geometry. createElement adds no attributes, and createShape delegates to the inherited
 * createSolidShape with the element and transform it receives.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    ///<summary>
    ///导出独立基础单元
    /// </summary>
    public class GfcIsolatedFDUnitExporter : GfcEntityExporter<GfcIsolatedFDUnit, NGfc2SolidShape>
    {
        public GfcIsolatedFDUnitExporter(GfcModelExporter exporter)
          : base(exporter, null)
        {

        }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
        }

        protected override System.Collections.Generic.List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
