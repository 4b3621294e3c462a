/*
 * Base class for the discipline exporters: it holds the model data, its document, and the pipe
 * set, map and new-extend set that subclass steps fill and read during Export.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.Generic;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    abstract class GQIExporter
    {
        /// <summary>
        /// A single static comparer serves every instance, so setMEPCurves and dicMEPCurves judge
        /// curve equality by the same rule.
        /// </summary>
        protected static MEPCurveComparer curveComparer = new MEPCurveComparer();
        public static XYZComparer xyzComparer = new XYZComparer();
        protected RevitData curData;
        protected Document m_doc = null;
        protected HashSet<MEPCurve> setMEPCurves = new HashSet<MEPCurve>(curveComparer);
        protected Dictionary<MEPCurve, MEPCurveExtend> dicMEPCurves = new Dictionary<MEPCurve, MEPCurveExtend>(curveComparer);
        protected HashSet<MEPCurveExtend> setNewExtend = new HashSet<MEPCurveExtend>(MEPCurveExtendComparer.Comparer);
        public GQIExporter(RevitData RevitData)
        {
            curData = RevitData;
            m_doc = RevitData.Document;
        }

        public virtual void Export()
        {

        }
        protected virtual void initialize()
        {

        }
    }

}
