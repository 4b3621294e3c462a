/*
 * Exports a section isolated foundation unit whose element data stays empty and which cannot build
 * its own shape.
 */
using System;
using System.Collections.Generic;

using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class GfcSectionIsolatedFDUnitExporter : GfcEntityExporter<GfcSectionIsolatedFDUnit,NGfc2PointShape>
    {
        public GfcSectionIsolatedFDUnitExporter(GfcModelExporter exporter):base(exporter,null)
        {
        }

        protected override List<NGfc2PointShape> createShape(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.Transform transform)
        {
            // Any attempt to build a point shape through this exporter throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        protected override void createElement(Autodesk.Revit.DB.Element element, GFloor gFloor)
        {
        }
    }
}
