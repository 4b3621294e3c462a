using Autodesk.Revit.DB;
using Revit2GFCControls;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Exports hung ceilings, floor finishes and ceilings, in that order, and shares one progress
    /// bar.
    /// </summary>
    public class DecorateExporter : ICommonExporter
    {
        public DecorateExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        private GfcModelExporter m_ModelExporter;

        public void Export(RevitData data)
        {
            // One try covers all three categories; the first exception skips everything after it,
            // and no error is reported.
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
                    progress.UpdateProgressBar(++index, "正在导出吊顶...");
                    context = new GfcHungCeilingExportContext(element, m_ModelExporter);
                    context.Export();
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "楼地面" });

                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出楼地面...");
                    context = new GfcFloorFinishExportContext(element, m_ModelExporter);
                    context.Export();
                }

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "天棚" });

                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    progress.UpdateProgressBar(++index, "正在导出天棚...");
                    // The table is keyed by this document's UniqueID. Ceilings whose element id
                    // appears in it are skipped here, but the bar still advances for them.
                    if (WallRelationShipCenter.Instance().NoParentElemTable.ContainsKey(data.UniqueID.ToString()))
                    {
                        if (WallRelationShipCenter.Instance().NoParentElemTable[data.UniqueID.ToString()].Contains(element.Id.IntegerValue))
                        {
                            continue;
                        }
                    }

                    context = new GfcCeilingExportContext(element, m_ModelExporter);
                    context.Export();
                }
            }
            catch (Exception ex)
            {
                var p = ex.Message;
            }
        }
    }
}
