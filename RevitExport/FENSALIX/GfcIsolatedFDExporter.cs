/*
 * Exports a Revit isolated-foundation element as a GfcIsolatedFD entity that carries solid
 * geometry only. The empty createElement sets no attributes. createShape returns the solids that
 * the inherited createSolidShape builds for the element under the given transform.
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
    /// 导出独立基础
    /// </summary>
    public class GfcIsolatedFDExporter : GfcEntityExporter<GfcIsolatedFD, NGfc2SolidShape>
    {
        public GfcIsolatedFDExporter(GfcModelExporter exporter)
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
