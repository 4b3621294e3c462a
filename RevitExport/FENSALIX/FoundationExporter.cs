/*
 * Exports the isolated foundations of one model's data, then its strip foundations, in two passes
 * that share one progress bar. Each pass resets the bar's range to its own element count. It then
 * wraps every element in a kind-specific export context whose ExportOrReport writes it. An
 * exception in either pass ends all remaining work without being rethrown.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Exports isolated and strip foundations; raft foundations, pile caps, sumps and bedding go
    /// through the analysed objects (GfcExporterFactory).
    /// </summary>
    public class FoundationExporter : ICommonExporter
    {
        public FoundationExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        private GfcModelExporter m_ModelExporter;

        public void Export(RevitData data)
        {
            try
            {
                IList<Element> eleallLstForFilter = null;
                GfcExportContext context = null;
                ExportProgressBar progress = ExportProgressBar.instanceSingle();

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "独立基础" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出独立基础...");
                    // A new context is built for each element; the variable only holds the current
                    // one.
                    context = new GfcIsolatedFDExportContext(element, m_ModelExporter);
                    context.ExportOrReport("独立基础");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "条形基础" });
                // The range is reset because the strip count replaces the isolated count as the
                // maximum, and the index restarts at 0.
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出条形基础...");
                    context = new GfcStripFDExportContext(element, m_ModelExporter);
                    context.ExportOrReport("条形基础");
                }
            }
            catch (Exception ex)
            {
                var p = ex.Message;
            }
        }
    }
}
