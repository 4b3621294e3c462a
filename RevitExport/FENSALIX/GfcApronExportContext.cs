/*
 * Chooses how an apron element is exported and supplies the solid exporter for one branch.
 * GfcApronExportContext.switchExporter asks SlabOperation.IsAbnormitySolid about the element.
 * Irregular solids go to GfcApronExporter, which writes geometry only and sets no attributes. All
 * other aprons go to GfcFaceApronExporter.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.Other;
using System.Collections.Generic;

namespace RevitExport.FENSALIX {
    public class GfcApronExportContext : GfcExportContext {
        public GfcApronExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter) {
        }
        protected override IGfcExporter switchExporter() {
            if (SlabOperation.IsAbnormitySolid(m_Element)) {
                return new GfcApronExporter(m_ModelExporter);
            } else {
                return new GfcFaceApronExporter(m_ModelExporter);
            }
        }
    }

    public class GfcApronExporter : GfcEntityExporter<GfcApron, NGfc2SolidShape> {
        public GfcApronExporter(GfcModelExporter exporter) : base(exporter) {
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
            // All geometry comes from the inherited createSolidShape, with false as its third
            // argument.
            return createSolidShape(element, transform, false);
        }
    }
}
