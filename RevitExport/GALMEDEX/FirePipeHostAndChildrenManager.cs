/*
 * Binds the generic pipe host-and-children manager to the fire-service exporters for pipes,
 * valves, attachments and other entities, passing every constructor argument through unchanged.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
namespace RevitExport.GALMEDEX
{
    class FirePipeHostAndChildrenManager : PipeHostAndChildrenManager<GfcFireServicePipeExporter,GfcFireValveExporter,GfcFireAttachmentExporter,FireOtherEntsExporter>
    {
        public FirePipeHostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc) : base(othersArgu, mepCurvesArgu, dicMepCurvesArgu, doc)
        {
        }
    }
}
