/*
 * Exports ramps as solid geometry. GfcRampExportContext selects GfcRampExporter through
 * switchExporter, and that exporter sets no element attributes, building its shape with the base
 * createSolidShape.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class GfcRampExportContext : GfcExportContext
    {
        public GfcRampExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            // Each call creates a new exporter that shares the context's model exporter.
            return new GfcRampExporter(m_ModelExporter);
        }
    }
    public class GfcRampExporter : GfcEntityExporter<GfcRamp, NGfc2SolidShape>
    {
        public GfcRampExporter(GfcModelExporter exporter)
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
