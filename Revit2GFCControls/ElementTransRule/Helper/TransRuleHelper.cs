/*
 * Acts as the external event handler for an ElementTransRule window: the caller sets EventIdentify
 * before raising the event, then the base Execute(UIApplication) calls Execute here, which runs
 * FocusOnGraphicalView for either flag and, for eImport only, also focuses the window.
 */
using System;
using Revit2GFCControls.ModelCheckReport.Helper;
using Revit2GFCControls.ElementTransRule.Views;

namespace Revit2GFCControls.ElementTransRule.Helper
{
    internal class TransRuleHelper : ViewHelperBase
    {
        /// <summary>
        /// No page is passed, so only WindowInstance is set.
        /// </summary>
        public TransRuleHelper(ElementTransRule.Views.ElementTransRule frm) : base(null, frm)
        {
        }

        public enum EventFlag
        {
            eImport = 0,
            eExport
        }

        public EventFlag EventIdentify { get; set; }

        public override void Execute()
        {
            try
            {
                switch (EventIdentify)
                {
                    case EventFlag.eImport:
                        FocusOnGraphicalView();
                        WindowInstance.Focus();
                        break;
                    case EventFlag.eExport:
                        FocusOnGraphicalView();
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
