/*
 * Base for Revit external event handlers that carry a page or window. Revit calls
 * Execute(UIApplication), which stores the application, active document, selection and view in
 * protected properties before calling the virtual Execute(). Subclasses should therefore read
 * those only from inside Execute(). Any exception from it is caught there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Revit2GFCControls.ModelCheckReport.Helper
{
    internal class ViewHelperBase : IExternalEventHandler
    {
        public Page PageInstance { get; set; }
        public Window WindowInstance { get; set; }

        protected UIApplication UIApp { get; set; }
        protected UIDocument UIDoc { get; set; }
        protected Document Doc { get; set; }
        protected Selection Sel { get; set; }
        protected View ActiveView { get; set; }

        protected ViewHelperBase(Page frm, Window window)
        {
            PageInstance = frm;
            WindowInstance = window;
        }

        public void Execute(UIApplication app)
        {
            UIApp = app;
            UIDoc = app.ActiveUIDocument;
            Doc = UIDoc.Document;
            Sel = UIDoc.Selection;
            ActiveView = Doc.ActiveView;

            try
            {
                Execute();
            }
            catch (Exception)
            {
            }
        }

        public virtual void Execute()
        {
        }

        /// <summary>
        /// Revit reads this string to label the handler.
        /// </summary>
        public string GetName()
        {
            return "name";
        }

        protected void FocusOnGraphicalView()
        {
        }
    }
}
