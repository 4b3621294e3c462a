/*
 * Exports eight ancillary categories of one RevitData into the shared GfcModelExporter, in a fixed
 * order. For each category string it asks FilterElementByGLDType for the elements, wraps each in
 * the matching category-specific GfcExportContext and calls ExportOrReport with that same string.
 * The ExportProgressBar singleton is reset to 0..count per category and advanced per element, so
 * the bar and its message reflect only the category in progress. All categories share one context
 * variable and one counter, which are reassigned and reset before each loop.
 */
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    public class OtherExporter : ICommonExporter
    {
        public OtherExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        /// <summary>
        /// Assigned by the constructor and passed to every context, so all eight categories write
        /// into the same model.
        /// </summary>
        private GfcModelExporter m_ModelExporter;

        /// <summary>
        /// A failing element is reported by ExportOrReport and the export goes on; one try wraps
        /// every category, so what lands there ends the remaining categories.
        /// </summary>
        public void Export(RevitData data)
        {
            try
            {
                IList<Element> eleallLstForFilter = null;
                GfcExportContext context = null;
                ExportProgressBar progress = ExportProgressBar.instanceSingle();
                // The same string serves as the filter key here and as the label for
                // ExportOrReport below; keep the two in step when renaming a category.
                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "栏杆扶手" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    // Pre-increment reports 1..count, so the last element lands exactly on the
                    // maximum set above; with 3 elements the bar shows 1, 2, 3.
                    progress.UpdateProgressBar(++index, "正在导出栏杆扶手...");
                    context = new GfcHandrailExportContext(element, m_ModelExporter);
                    context.ExportOrReport("栏杆扶手");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "散水" });
                // Each category resets the bar's range to its own count, so a category with no
                // elements sets the maximum to 0 and its loop never runs.
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出散水...");
                    context = new GfcApronExportContext(element, m_ModelExporter);
                    context.ExportOrReport("散水");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "台阶" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出台阶...");
                    context = new GfcFootStepExportContext(element, m_ModelExporter);
                    context.ExportOrReport("台阶");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "挑檐" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出挑檐...");
                    context = new GfcEaveExportContext(element, m_ModelExporter);
                    context.ExportOrReport("挑檐");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "栏板" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出栏板...");
                    context = new GfcParapetExportContext(element, m_ModelExporter);
                    context.ExportOrReport("栏板");
                }

                // This category key is also used verbatim in the progress message and the
                // ExportOrReport label below.
                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "雨蓬" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出雨蓬...");
                    context = new GfcCanopyExportContext(element, m_ModelExporter);
                    context.ExportOrReport("雨蓬");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "压顶" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出压顶...");
                    context = new GfcCopingExportContext(element, m_ModelExporter);
                    context.ExportOrReport("压顶");
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "坡道" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出坡道...");
                    // The last category; once its loop ends the method returns without touching
                    // the bar again.
                    context = new GfcRampExportContext(element, m_ModelExporter);
                    context.ExportOrReport("坡道");
                }
            }
            catch (Exception ex)
            {
                // Only the message is read; nothing is logged or rethrown.
                var p = ex.Message;
            }
        }
    }
}
