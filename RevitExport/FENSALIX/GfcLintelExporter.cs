/*
 * Two lintel exporters that both write no element data of their own and return solid shapes.
 * GfcLintelExporter works from an element, a floor and a transform, and it passes null as its
 * second base argument. GfcAbnormalLintelExporter is built on a GfcExporter, and its createElement
 * and createShape take no parameters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;

namespace RevitExport.FENSALIX
{
    public class GfcLintelExporter : GfcEntityExporter<ModelWraper.GfcLintel, NGfc2SolidShape>
    {
        public GfcLintelExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {

        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        /// <summary>
        /// Uses createSolidShape with false, the same call the dormer exporter makes.
        /// </summary>
        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }

    
    /// <summary>
    /// Builds on GfcObjectExporter rather than GfcEntityExporter, so its overrides have no element
    /// or transform arguments.
    /// </summary>
    public class GfcAbnormalLintelExporter : GfcObjectExporter<ModelWraper.GfcLintel, NGfc2SolidShape>
    {

        public GfcAbnormalLintelExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement()
        {
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }
    }

}
