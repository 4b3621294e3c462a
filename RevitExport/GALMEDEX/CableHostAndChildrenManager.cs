/*
 * Exports every conduit and cable tray run through a line exporter of type T. The base manager
 * supplies the curve map and the progress texts. Export walks dicGuid2MEPCurveExtend and creates
 * one fresh T per entry. It attaches that entry's start and end points, then exports its host
 * curve, advancing the progress bar once per entry.
 */
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCControls;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace RevitExport.GALMEDEX
{
    class CableHostAndChildrenManager<T> : HostAndChildrenManager where T : GfcLineEntityExporter, new()
    {
        public CableHostAndChildrenManager(HashSet<MEPCurve> mepCurvesArgu, Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc) : base(null,mepCurvesArgu, dicMepCurvesArgu, doc)
        {
            // Electric fittings come from the shared ConnectorContainer set, so
            // ConnectorContainer.Initialize must run first or this set is empty.
            setFittings = ConnectorContainer.GetElectricFittings();
            ShipFittingTitle = "Processing the relationship of the cable tray fitting and cable tray...";
            ExportHost = "Exporting the conduit and cable tray...";
        }
        protected override bool Export()
        {
            var tipDlg = ExportProgressBar.instanceSingle();
            tipDlg.SetMin(0);
            tipDlg.SetMax(dicGuid2MEPCurveExtend.Count);
            tipDlg.SetTipText(ExportHost);
            int pos = 0;
            foreach (KeyValuePair<string,MEPCurveExtend> pair in dicGuid2MEPCurveExtend)
            {
                tipDlg.SetPos(++pos);
                T lineExporter = new T();
                lineExporter.Attach(pair.Value.Start, pair.Value.End);
                lineExporter.Export(pair.Value.Host);
            }
            return true;
        }
    }
}
