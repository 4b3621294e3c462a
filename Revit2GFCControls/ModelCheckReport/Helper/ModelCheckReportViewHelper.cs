/*
 * Runs the report-window action the user picked, as the Execute override of ViewHelperBase. The
 * caller sets CurrentResult and EventIdentify, then triggers Execute. Execute dispatches on the
 * flag to the matching command on the report view's shared view model and passes the selected
 * result and the Revit UI document, UI application or document as each command takes. Every
 * handled action first focuses the graphical view and afterwards returns focus to the report page.
 * Any exception from an action stops Execute without propagating.
 */
using ModelCheck;
using Revit2GFCControls.ModelCheckReport.Views;
using System;

namespace Revit2GFCControls.ModelCheckReport.Helper
{
    internal class ModelCheckReportViewHelper : ViewHelperBase
    {
        /// <summary>
        /// 当前所选CheckResult实例
        /// </summary>
        public CheckResult CurrentResult { get; set; }

        /// <summary>
        /// 鼠标点击事件标识字段
        /// </summary>
        public EventFlag EventIdentify { get; set; }

        /// <summary>
        /// Binds the helper to the report view; the base constructor's second argument is passed as
        /// null.
        /// </summary>
        public ModelCheckReportViewHelper(ModelCheckReportView frm)
            : base(frm, null)
        {

        }

        /// <summary>
        /// 执行事件处理
        /// </summary>
        public override void Execute()
        {
            try
            {
                // All eight flags have a case; a value outside them matches nothing and Execute
                // does nothing.
                switch (EventIdentify)
                {
                    case EventFlag.eLocate:
                        FocusOnGraphicalView();
                        // The four single-result actions act on CurrentResult, so it has to be set
                        // before Execute; otherwise they act on whichever result was set last.
                        ModelCheckReportView.MCReportMainViewModel.LocateErrorModelCommandExecute(CurrentResult, UIDoc);
                        PageInstance.Focus();
                        break;
                    case EventFlag.eRefresh:
                        FocusOnGraphicalView();
                        ModelCheckReportView.MCReportMainViewModel.RefreshErrorModelCommandExecute(CurrentResult, UIDoc);
                        PageInstance.Focus();
                        break;
                    case EventFlag.eIgnore:
                        FocusOnGraphicalView();
                        ModelCheckReportView.MCReportMainViewModel.IgnoreErrorModelCommandExecute(CurrentResult, UIDoc);
                        PageInstance.Focus();
                        break;
                    case EventFlag.eAutoCorrect:
                        FocusOnGraphicalView();
                        ModelCheckReportView.MCReportMainViewModel.AutoCorrectModelCommandExecute(CurrentResult, UIDoc);
                        PageInstance.Focus();
                        break;

                    // The batch actions receive only the UI document and do not read
                    // CurrentResult.
                    case EventFlag.eBatchRefresh:
                        FocusOnGraphicalView();
                        ModelCheckReportView.MCReportMainViewModel.BatchRefreshCommandExecute(UIDoc);
                        PageInstance.Focus();
                        break;

                    case EventFlag.eBatchCorrect:
                        FocusOnGraphicalView();
                        ModelCheckReportView.MCReportMainViewModel.BatchCorrectCommandExecute(UIDoc);
                        PageInstance.Focus();
                        break;

                    case EventFlag.eReModelCheck:
                        FocusOnGraphicalView();
                        // Re-checking receives the UI application rather than the UI document.
                        ModelCheckReportView.MCReportMainViewModel.ReModelCheckCommandExecute(UIApp);
                        PageInstance.Focus();
                        break;

                    case EventFlag.eExportToExcel:
                        FocusOnGraphicalView();
                        // Export is the only action that receives the database Document, together
                        // with a fixed first argument of 0.
                        ModelCheckReportView.MCReportMainViewModel.ExportToExcelCommandExecute(0, Doc);
                        PageInstance.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 事件标识枚举类
        /// </summary>
        public enum EventFlag
        {
            /// <summary>
            /// 定位选择状态标识
            /// </summary>
            eLocate,
            /// <summary>
            /// 更新状态标识
            /// </summary>
            eRefresh,
            /// <summary>
            /// 忽略类型标识
            /// </summary>
            eIgnore,
            /// <summary>
            /// 自动修正标识
            /// </summary>
            eAutoCorrect,
            /// <summary>
            /// 批量更新标识
            /// </summary>
            eBatchRefresh,
            /// <summary>
            /// 批量修正标识
            /// </summary>
            eBatchCorrect,
            /// <summary>
            /// 重新检查标识
            /// </summary>
            eReModelCheck,
            /// <summary>
            /// 导出excel标识
            /// </summary>
            eExportToExcel
        }

    }
}
