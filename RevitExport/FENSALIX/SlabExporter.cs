/*
 * Exports the column-cap category of one RevitData: FilterElementByGLDType supplies the elements,
 * each is wrapped in a GfcColumnCapExportContext on the shared GfcModelExporter and exported with
 * ExportOrReport, while the ExportProgressBar singleton counts from 1 up to the number of
 * elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitGeometryUtil;
using Revit2GFCControls;
using Revit2GFCModel;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCWriter;

namespace RevitExport.FENSALIX
{
    public class SlabExporter : ICommonExporter
    {
        public SlabExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
            // Maps six NGfc2SlabType values to their display text; the collection initializer
            // calls Add, so a repeated key would throw while the exporter is being constructed.
            slabTypeTable = new Dictionary<NGfc2SlabType, string>
            {
                { NGfc2SlabType.kBeam, "有梁板" },
                { NGfc2SlabType.kNoBeam, "无梁板" },
                { NGfc2SlabType.kFlat, "平板" },
                { NGfc2SlabType.kArch, "拱板" },
                { NGfc2SlabType.kCantilever, "悬挑板" },
                { NGfc2SlabType.kAirCondition, "空调板" }
            };
        }

        private GfcModelExporter m_ModelExporter;

        /// <summary>
        /// 板类型枚举编号与文本映射码表
        /// </summary>
        private Dictionary<NGfc2SlabType, String> slabTypeTable = null;

        public void Export(RevitData data)
        {
            // A failing column cap is reported by ExportOrReport and the export goes on with the
            // next.
            try
            {
                IList<Element> eleallLstForFilter = null;
                GfcExportContext context = null;
                ExportProgressBar progress = ExportProgressBar.instanceSingle();

                eleallLstForFilter = data.FilterElementByGLDType(new string[] { "柱帽" });

                progress.SetMin(0);
                progress.SetMax(eleallLstForFilter.Count);
                int index = 0;
                foreach (Element element in eleallLstForFilter)
                {
                    // Pre-increment makes the bar end exactly on its maximum; 2 caps report 1 then
                    // 2.
                    progress.UpdateProgressBar(++index, "正在导出柱帽...");
                    context = new GfcColumnCapExportContext(element, m_ModelExporter);
                    context.ExportOrReport("柱帽");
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
