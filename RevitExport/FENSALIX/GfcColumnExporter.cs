/*
 * Exports a column as solid geometry, adding no element attributes of its own and building its
 * shapes through the inherited solid-shape routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IFC2Gfc.SDAI;
using GFC.Revit.Support;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCModel.Wall;
using Revit2GFCOperation;
using Revit2GFCControls;
using RevitExport.FENSALIX.Geometry;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using GFC.Model;
using RevitExport.FENSALIX.UniteResult;

namespace RevitExport.FENSALIX
{
    public class GfcColumnExporter : GfcEntityExporter<GfcColumn, NGfc2SolidShape>
    {
        public GfcColumnExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// Left empty, so the column carries only what the base exporter sets.
        /// </summary>
        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // Element and transform pass straight to createSolidShape with its flag set to false.
            return this.createSolidShape(element, transform, false);
        }
    }
}
