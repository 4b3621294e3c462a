/*
 * Exports an irregular foundation beam as a solid-geometry object. createElement sets no
 * attributes, so the beam carries only the solid shapes that the inherited createSolidShape
 * builds.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 导出异形基础梁
    /// </summary>
    public class GfcAbnormalFDBeamExporter : GfcObjectExporter<GfcFDBeam, NGfc2SolidShape>
    {
        public GfcAbnormalFDBeamExporter(GfcExporter exporter)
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
