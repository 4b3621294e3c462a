/*
 * Exports a column cap only as solid shapes: createElement is empty, and createShape passes the
 * element and transform to createSolidShape with false.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcColumnCapExporter : GfcEntityExporter<ModelWraper.GfcColumnCap, NGfc2SolidShape>
    {
        public GfcColumnCapExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        /// <summary>
        /// This body is empty, so this exporter builds no element data of its own.
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }
}
