/*
 * Exports an irregular pile cap as a GfcPileCap solid object. createElement adds no attributes, so
 * the object carries only the solids returned by the inherited createSolidShape.
 */
using Autodesk.Revit.DB;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 元素-承台
    /// </summary>
    public class NGfcAbnormalPileCapExporter : GfcObjectExporter<GfcPileCap, NGfc2SolidShape>
    {
        public NGfcAbnormalPileCapExporter(GfcExporter exporter)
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
