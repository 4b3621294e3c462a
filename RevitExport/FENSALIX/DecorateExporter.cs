/*
 * Exports three finish categories of one RevitData, in a fixed order, into the shared
 * GfcModelExporter. For each category string it asks FilterElementByGLDType for the elements,
 * wraps each one in its own category-specific GfcExportContext and calls Export on it. The
 * ExportProgressBar singleton is reset to 0..count before every category and advanced per element,
 * so the bar measures only the category in progress. The third category first drops elements that
 * WallRelationShipCenter lists in NoParentElemTable under this document's UniqueID.
 */
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    public class DecorateExporter : ICommonExporter
    {
        public DecorateExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        /// <summary>
        /// Set once by the constructor; every context built in Export receives this same exporter,
        /// so all three categories write into one model.
        /// </summary>
        private GfcModelExporter m_ModelExporter;

        public void Export(RevitData data)
        {
            // Each element is exported in its own try, so a failing element is traced and skipped;
            // the outer try covers the remaining work.
            try
            {
                IList<Element> eleallLstForFilter = null;
                GfcExportContext context = null;
                ExportProgressBar progress = ExportProgressBar.instanceSingle();


                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "吊顶" });
                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    // Pre-increment makes the bar report 1..count and end exactly on the maximum
                    // just set; with 4 elements it reports 1, 2, 3, 4.
                    progress.UpdateProgressBar(++index, "正在导出吊顶...");
                    try
                    {
                        context = new GfcHungCeilingExportContext(element, m_ModelExporter);
                        context.Export();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Export of element " + element.Id.IntegerValue + " failed: " + ex);
                    }
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "楼地面" });

                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                // The counter restarts along with the bar's range, so each category's numbering
                // begins again at 1.
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出楼地面...");
                    try
                    {
                        context = new GfcFloorFinishExportContext(element, m_ModelExporter);
                        context.Export();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Export of element " + element.Id.IntegerValue + " failed: " + ex);
                    }
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "天棚" });

                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出天棚...");
                    // An element whose integer id is listed for this UniqueID is skipped before
                    // any context is made; ContainsKey runs first so the inner lookup is only done
                    // for a key that exists.
                    if (WallRelationShipCenter.Instance().NoParentElemTable.ContainsKey(data.UniqueID.ToString()))
                    {
                        if (WallRelationShipCenter.Instance().NoParentElemTable[data.UniqueID.ToString()].Contains(element.Id.IntegerValue))
                        {
                            continue;
                        }
                    }

                    try
                    {
                        context = new GfcCeilingExportContext(element, m_ModelExporter);
                        context.Export();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Export of element " + element.Id.IntegerValue + " failed: " + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is read here, so anything that escapes the per-element catches
                // ends the categories still to come.
                var p = ex.Message;
            }
        }
    }
}
