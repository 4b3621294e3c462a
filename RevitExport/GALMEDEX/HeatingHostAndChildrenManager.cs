/*
 * Binds the generic pipe manager for heating: runs export as GfcHeatingPipeExporter, flanges as
 * GfcHeatingValveExporter, other accessories as GfcHeatingPipeAttachmentExporter and other hosted
 * elements as GfcHeatOtherEntsExporter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Revit2GFCControls;

namespace RevitExport.GALMEDEX
{
    internal class HeatingHostAndChildrenManager : PipeHostAndChildrenManager<GfcHeatingPipeExporter, GfcHeatingValveExporter, GfcHeatingPipeAttachmentExporter, GfcHeatOtherEntsExporter>
    {
        public HeatingHostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu,Document doc)
            : base(othersArgu, mepCurvesArgu, dicMepCurvesArgu,doc)
        {
        }
    }
}
