/*
 * Runs the report window's Revit work inside Revit's external-event context. The window sets
 * CurrentResult and EventIdentify and then raises its ExternalEvent. When Revit later calls
 * Execute, it reads those two properties and passes them to the static view model's locate or
 * Excel-export command, then gives focus back to the report.
 */
using System;
using ModelCheck;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using Revit2GFCControls.ModelCheckReport.Views;

namespace Revit2GFCControls.ModelCheckReport.Helper
{
    class ExportReportViewHelper : ViewHelperBase
    {
        #region Constructor

        public ExportReportViewHelper(ExportReportView frm)
            : base(null, frm)
        {

        }

        #endregion

        /// <summary>
        /// The window sets this before it raises the event, and Execute reads it only in the locate
        /// case. Because Execute runs later, the value from the most recent click is the one used.
        /// </summary>
        public CheckResult CurrentResult { get; set; }

        public EventFlag EventIdentify { get; set; }


        /// <summary>
        /// 由外部事件调用执行该类，执行相对应的具体方法
        /// </summary>
        public override void Execute()
        {
            try
            {
                switch (EventIdentify)
                {
                    // The graphical view gets focus first so the located element can be shown.
                    // Focus then returns to the report window.
                    case EventFlag.eLocate:
                        FocusOnGraphicalView();
                        ExportReportView.ExportReportMainViewModel.LocateErrorModelCommandExecute(CurrentResult, UIDoc);
                        // 定位后回到模型检查客户端
                        WindowInstance.Focus();
                        break;
                    case EventFlag.eExportToExcel:
                        FocusOnGraphicalView();
                        ExportReportView.ExportReportMainViewModel.ExportToExcelCommandExecute(1, Doc);
                        PageInstance.Focus();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Execute switches on these values. Any other value falls to the default branch and does
        /// nothing.
        /// </summary>
        public enum EventFlag
        {
            eLocate = 0,
            eExportToExcel = 1,
        }
    }
}
