/*
 * Both overrides of GfcLineEaveExporter throw NotSupportedException, so any export through it
 * fails. GfcEaveExportContext picks GfcEaveExporter or GfcFaceEaveExporter instead.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;

namespace RevitExport.FENSALIX {
    public class GfcLineEaveExporter : GfcEntityExporter<GfcLineEave, NGfc2SolidShape> {
        public GfcLineEaveExporter(GfcModelExporter exporter) : base(exporter) {
        }

        protected override void createElement(Element element, GFloor gFloor) {
            throw new NotSupportedException();
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform) {
            throw new NotSupportedException();
        }
    }

}
