/*
 * Exports hung ceilings as slabs and adds their height above the floor.
 */
using System;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCControls;
namespace RevitExport.FENSALIX
{
    public class GfcFaceHungCeilingExporter : GfcSlabExporterBase<GfcFaceHungCeiling>
    {
        public GfcFaceHungCeilingExporter(GfcModelExporter exporter) :
        base(exporter)
        {
        }
        protected override void createElement(Element element, GFloor gFloor)
        {
            base.createElement(element, gFloor);
            // The elevation difference is multiplied by 1000 and rounded: m_LowElev 3.25 on a
            // floor at 0.5 gives 2750.
            m_GfcElement.setAboveFloorHeight(Math.Round((m_LowElev - gFloor.Elevation)*1000));
            m_Thickness = 0;
        }
    }
}
