/*
 * Exports a footstep that GfcFootStepExportContext judged an irregular solid. createElement sets
 * no attributes, and createShape takes its geometry from the inherited createSolidShape with false
 * as the third argument.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX {
    public class GfcFootStepExporter : GfcEntityExporter<GfcFootStep, NGfc2SolidShape> {
        public GfcFootStepExporter(GfcModelExporter exporter) : base(exporter) {
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor) {
        }

        /// <summary>
        /// 创建图形
        /// </summary>
        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform) {
            return createSolidShape(element, transform, false);
        }
    }
}
