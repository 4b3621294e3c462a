/*
 * Exports three window kinds from one RevitData, in a fixed order. For each GLD type label, the
 * matching elements are wrapped in that kind's export context and passed to ExportOrReport under
 * the same label. Before each group the shared progress-bar singleton is reset to the range 0 to
 * count, and it is advanced once per element.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitExport.FENSALIX
{
    public class OpeningExporter: ICommonExporter
    {
        private GfcModelExporter m_ModelExporter;
        /// <summary>
        /// The exporter is held so that every context created in Export receives it.
        /// </summary>
        public OpeningExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        public void Export(Revit2GFCModel.RevitData data)
        {
            // A single try covers all three loops, so an exception that escapes ends the later
            // groups as well.
            try
            {
                IList<Element> classes = null;
                GfcExportContext context = null;
                Revit2GFCControls.ExportProgressBar progressBar = Revit2GFCControls.ExportProgressBar.instanceSingle();

                classes = data.FilterElementByGLDType("带形窗");
                progressBar.SetMin(0);
                // An empty group sets the maximum to 0, and its loop body never runs.
                progressBar.SetMax(classes.Count);
                int pIndex = 0;
                foreach (Element element in classes)
                {
                    // The pre-increment makes progress run from 1 to Count, so the bar reaches its
                    // maximum on the last element of the group.
                    progressBar.UpdateProgressBar(++pIndex, "正在导出带形窗...");
                    context = new GfcRibbonWinExportContext(element, m_ModelExporter);
                    context.ExportOrReport("带形窗");
                }

                classes = data.FilterElementByGLDType("飘窗");
                progressBar.SetMin(0);
                progressBar.SetMax(classes.Count);
                pIndex = 0;
                foreach (Element element in classes)
                {
                    progressBar.UpdateProgressBar(++pIndex, "正在导出飘窗...");
                    context = new GfcSwingWinExportContext(element, m_ModelExporter);
                    context.ExportOrReport("飘窗");
                }

                classes = data.FilterElementByGLDType("老虎窗");
                progressBar.SetMin(0);
                progressBar.SetMax(classes.Count);
                pIndex = 0;
                foreach (Element element in classes)
                {
                    progressBar.UpdateProgressBar(++pIndex, "正在导出老虎窗...");
                    context = new GfcDormerExportContext(element, m_ModelExporter);
                    context.ExportOrReport("老虎窗");
                }
            }
            catch (Exception e)
            {
                // A failing window is reported by ExportOrReport and the export goes on; what
                // lands here ends the remaining window export.
                string err = e.Message;
            }
        }
    }
}
