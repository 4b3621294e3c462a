/*
 * Binds the generic pipe manager for ventilation water pipes: runs export as
 * GfcVentilationWaterPipeExporter, both flanges and other accessories as
 * GfcVentWaterPipePartsExporter, and other hosted elements as GfcWindOtherEntsExporter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

namespace RevitExport.GALMEDEX
{
    class HVACPipeHostAndChildrenManager : PipeHostAndChildrenManager<GfcVentilationWaterPipeExporter, GfcVentWaterPipePartsExporter, GfcVentWaterPipePartsExporter, GfcWindOtherEntsExporter>
    {
        public HVACPipeHostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc)
            : base(othersArgu, mepCurvesArgu, dicMepCurvesArgu, doc)
        {
        }
    }
}
