/*
 * Exports a ribbon window as a GFC line-shape entity through the GfcEntityExporter base, which
 * calls createElement and createShape.
 */
using braletor.objectbufnet;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class GfcLineRibbonWinExporter : GfcEntityExporter<GfcLineRibbonWin, NGfc2LineShape>
    {
        public GfcLineRibbonWinExporter(GfcModelExporter exporter)
            : base(exporter)
        {
            
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
        }

        /// <summary>
        /// The returned list holds exactly one NGfc2LineShape, with all fields left at their
        /// defaults.
        /// </summary>
        protected override List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            List<NGfc2LineShape> shapeVec = new List<NGfc2LineShape>();

            NGfc2LineShape shape = new NGfc2LineShape();
            shapeVec.Add(shape);
            return shapeVec;
        }
    }
}
