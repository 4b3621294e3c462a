/*
 * Exports the column categories of the Revit data in a fixed sequence: frame columns,
 * frame-supported columns, hidden columns, end columns, constructional columns and masonry
 * columns. For each category it filters elements by GLD type name and restarts the shared progress
 * bar. It then wraps each element in an export context that picks and runs an exporter. The first
 * four categories share one context class and differ only in the column type passed to it. The
 * last two have their own context classes, and all contexts share the model exporter given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCControls;

namespace RevitExport.FENSALIX
{
    public class ColumnExporter : ICommonExporter
    {
        #region 私有成员变量
        /// <summary>
        /// Model exporter passed unchanged to every context created in Export.
        /// </summary>
        private GfcModelExporter m_ModelExporter;
        #endregion

        #region constructor
        public ColumnExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }
        #endregion

        #region ICommonExporter
        /// <summary>
        /// Each category is filtered separately by its exact GLD type name, so an element whose
        /// type matches none of the six names is not exported here.
        /// </summary>
        public void Export(RevitData data)
        {
            try
            {
                IList<Element> elements = null;
                GfcExportContext context = null;
                // A single bar instance serves all six categories, so each category resets its
                // range instead of creating a new bar.
                ExportProgressBar export = ExportProgressBar.instanceSingle();

                //框架柱
                elements = data.FilterElementByGLDType(new string[] { "框架柱" });
                // The range is reset to 0..Count for each category; with 4 frame columns the bar
                // receives 1, 2, 3 and 4 and ends at its maximum before the next category sets a
                // new range.
                export.SetMin(0);
                export.SetMax(elements.Count);
                // The counter restarts per category and is pre-incremented, so the first update
                // reports 1 and the last equals elements.Count.
                int i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出框架柱...");
                    // Frame columns are tagged EN_COLUMNTYPE_COLUMN, and the context hands this
                    // type to the exporter it selected; every category passes the same "柱" label
                    // to ExportOrReport.
                    context = new GfcColumnExportContext(element, NGfc2ColumnType.EN_COLUMNTYPE_COLUMN, m_ModelExporter);

                    context.ExportOrReport("柱");
                }
                //框支柱
                elements = data.FilterElementByGLDType(new string[] { "框支柱" });
                export.SetMin(0);
                export.SetMax(elements.Count);
                i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出框支柱...");
                    // Frame-supported columns reuse the same context with EN_COLUMNTYPE_STIRRUP,
                    // so the choice between solid and point export follows the same test as for
                    // frame columns.
                    context = new GfcColumnExportContext(element, NGfc2ColumnType.EN_COLUMNTYPE_STIRRUP, m_ModelExporter);
                    context.ExportOrReport("柱");
                }
                //暗柱
                elements = data.FilterElementByGLDType(new string[] { "暗柱" });
                export.SetMin(0);
                export.SetMax(elements.Count);
                i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出暗柱...");
                    context = new GfcColumnExportContext(element, NGfc2ColumnType.EN_COLUMNTYPE_HIDDEN, m_ModelExporter);
                    context.ExportOrReport("柱");
                }
                //端柱
                elements = data.FilterElementByGLDType(new string[] { "端柱" });
                export.SetMin(0);
                export.SetMax(elements.Count);
                i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出端柱...");
                    context = new GfcColumnExportContext(element, NGfc2ColumnType.EN_COLUMNTYPE_SIDE, m_ModelExporter);
                    context.ExportOrReport("柱");
                }
                //构造柱
                elements = data.FilterElementByGLDType(new string[] { "构造柱" });
                export.SetMin(0);
                export.SetMax(elements.Count);
                i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出构造柱...");
                    // Constructional columns use a dedicated context that takes no column type.
                    context = new GfcTieColumnContext(element, m_ModelExporter);
                    context.ExportOrReport("柱");
                }
                //砌体柱
                elements = data.FilterElementByGLDType(new string[] { "砌体柱" });
                export.SetMin(0);
                export.SetMax(elements.Count);
                i = 0;
                foreach (var element in elements)
                {
                    export.UpdateProgressBar(++i, "正在导出砌体柱...");
                    // Masonry columns likewise use their own context with no column type argument.
                    context = new GfcMasonryColumnContext(element, m_ModelExporter);
                    context.ExportOrReport("柱");
                }
            }
            catch (Exception ex)
            {
                // A failing column is reported by ExportOrReport and the export goes on; what
                // lands here ends the remaining column export.
                string str = ex.Message;
            }
        }
        #endregion
    }
}
