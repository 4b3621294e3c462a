/*
 * Chooses how a canopy element is exported and supplies the solid exporter for one branch. When
 * SlabOperation.IsAbnormitySolid accepts the element, GfcCanopyExporter writes it as a solid built
 * by the inherited createSolidShape and sets no attributes. Otherwise GfcFaceCanopyExporter
 * handles it through the slab base.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.Other;
using System.Collections.Generic;

namespace RevitExport.FENSALIX {
    public class GfcCanopyExportContext : GfcExportContext {

        public GfcCanopyExportContext(Element element, GfcModelExporter modelExporter) : base(element, modelExporter) {
        }
        protected override IGfcExporter switchExporter() {
            if (SlabOperation.IsAbnormitySolid(m_Element)) {
                return new GfcCanopyExporter(m_ModelExporter);
            } else {
                return new GfcFaceCanopyExporter(m_ModelExporter);
            }
        }
    }

    public class GfcCanopyExporter : GfcEntityExporter<GfcCanopy, NGfc2SolidShape> {
        public GfcCanopyExporter(GfcModelExporter exporter) : base(exporter) {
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
            // The third argument to createSolidShape is false, the same as for the other slab-like
            // solid exporters.
            return createSolidShape(element, transform, false);
        }
    }
}
