/*
 * Exports each element that the model data classes as a custom point. Each element goes to
 * GfcExportContext.ExportOrReport, which runs a new GfcCustomPointExporter over the shared model
 * exporter. The singleton progress bar meanwhile counts from 1 up to the number of filtered
 * elements.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Exports the elements classed as custom points, as solids.
    /// </summary>
    public class CustomExporter : ICommonExporter
    {
        public CustomExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        private GfcModelExporter m_ModelExporter;

        public void Export(RevitData data)
        {
            try
            {
                IList<Element> eleallLstForFilter = data.FilterElementByGLDType(new string[] { "自定义点" });
                ExportProgressBar progress = ExportProgressBar.instanceSingle();
                progress.SetMin(0);
                // The maximum is the element count, so the pre-incremented index reaches it on the
                // last element.
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出自定义点...");
                    GfcExportContext.ExportOrReport(element, "自定义点", () => new GfcCustomPointExporter(m_ModelExporter).Export(element));
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the loop ends the export of the remaining custom points
                // and is not rethrown.
                var p = ex.Message;
            }
        }
    }
}
