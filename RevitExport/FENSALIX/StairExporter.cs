/*
 * Exports the stair category of one RevitData: each element FilterElementByGLDType returns is
 * wrapped in a GfcStairExportContext bound to the shared GfcModelExporter.
 */
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Exports stairs with the shared progress bar. A failing stair is reported by
    /// ExportOrReport and the export goes on with the next.
    /// </summary>
    public class StairExporter : ICommonExporter
    {
        public StairExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        /// <summary>
        /// Set by the constructor and handed to every GfcStairExportContext.
        /// </summary>
        private GfcModelExporter m_ModelExporter;

        public void Export(RevitData data)
        {
            try
            {
                IList<Element> eleallLstForFilter = null;
                GfcExportContext context = null;
                ExportProgressBar progress = ExportProgressBar.instanceSingle();

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "楼梯" });

                // The bar's range is 0..count; with no stairs the maximum is 0 and the loop does
                // not run.
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出楼梯...");
                    context = new GfcStairExportContext(element, m_ModelExporter);
                    context.ExportOrReport("楼梯");
                }
            }
            catch (Exception ex)
            {
                // Only the message is read, so a failure in filtering or the progress bar ends the
                // export without a trace.
                var p = ex.Message;
            }
        }
    }
}
