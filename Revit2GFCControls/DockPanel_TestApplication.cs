/*
 * Registers a dockable pane and a ribbon button when Revit starts, and hooks three document events
 * on the controlled application. OnStartup creates the pane, tab, panel, button and handlers. The
 * pane id is kept in a static field so other code can find this pane later.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using System.Windows.Threading;
using Revit2GFCControls.ElementVisibility;
namespace Revit2GFCControls
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DockPanel_TestApplication : IExternalApplication
    {
        public static DockablePaneId m_PaneId = null;
        /// <summary>
        /// A fixed GUID makes the pane id identical in every session, so any DockablePaneId built
        /// from sGuid refers to this pane.
        /// </summary>
        public static Guid sGuid = new Guid("696C947A-A553-49A8-AD81-31D175B98D4D");
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            ElementVisibilityPage visibilityPage = ElementVisibilityPage.Current();
            m_PaneId = new Autodesk.Revit.UI.DockablePaneId(sGuid);
            // The singleton page from ElementVisibilityPage.Current() is registered as the pane's
            // content, so showing the pane always displays that one instance.
            application.RegisterDockablePane(m_PaneId, "构件显隐", visibilityPage);

            application.CreateRibbonTab("DockPage Test");

            // The panel is created inside the tab named on the line above, so that tab has to
            // exist first.
            RibbonPanel panel = application.CreateRibbonPanel("DockPage Test", "DockPage Test");

            // The button runs ExternalCommandShowPage from this assembly; typeof keeps the class
            // name in step with any rename.
            PushButtonData pbd = new PushButtonData("显示", "显示", Assembly.GetExecutingAssembly().Location, typeof(ExternalCommandShowPage).FullName);

            panel.AddItem(pbd);

            application.ControlledApplication.DocumentChanged += new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ControlledApplication_DocumentChanged);
            application.ControlledApplication.DocumentSaving += new EventHandler<Autodesk.Revit.DB.Events.DocumentSavingEventArgs>(ControlledApplication_DocumentSaving);
            application.ControlledApplication.DocumentClosed += new EventHandler<Autodesk.Revit.DB.Events.DocumentClosedEventArgs>(ControlledApplication_DocumentClosed);
            return Result.Succeeded;
        }

        protected void ControlledApplication_DocumentChanged(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs e)
        {
            ICollection<ElementId> elementIds = e.GetAddedElementIds();
        }

        protected void ControlledApplication_DocumentSaving(object sender, Autodesk.Revit.DB.Events.DocumentSavingEventArgs e)
        {

        }

        protected void ControlledApplication_DocumentClosed(object sender, Autodesk.Revit.DB.Events.DocumentClosedEventArgs e)
        {
        }
    }

}
