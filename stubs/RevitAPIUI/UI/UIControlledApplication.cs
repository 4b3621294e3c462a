// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;

[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("Revit2GFC.Tests")]

namespace Autodesk.Revit.UI
{
    /// <summary>The session as an add-in's OnStartup sees it: ribbon, dockable panes and events.</summary>
    public class UIControlledApplication
    {
        internal UIControlledApplication()
        {
        }

        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();

        public event EventHandler<IdlingEventArgs> Idling
        {
            add { UISession.Idling += value; }
            remove { UISession.Idling -= value; }
        }

        public event EventHandler<ViewActivatedEventArgs> ViewActivated
        {
            add { UISession.ViewActivated += value; }
            remove { UISession.ViewActivated -= value; }
        }

        public void CreateRibbonTab(string tabName)
        {
            if (UISession.Tabs.Any(t => t.Key == tabName))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A ribbon tab named " + tabName + " already exists.");
            }
            UISession.Tabs.Add(new KeyValuePair<string, List<RibbonPanel>>(tabName, new List<RibbonPanel>()));
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> panels = UISession.Panels(tabName);
            if (panels.Any(p => p.Name == panelName))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab " + tabName + " already has a panel named " + panelName + ".");
            }
            RibbonPanel panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            return new List<RibbonPanel>(UISession.Panels(tabName));
        }

        /// <summary>Registers the pane and lets its provider set it up, as the host does at registration.</summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            if (UISession.Panes.ContainsKey(id.Guid))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A dockable pane with this id is already registered.");
            }
            DockablePaneProviderData data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            // Only the id is kept here: the title and whatever the provider puts into data are
            // dropped, while Revit shows the pane under that title with the content the provider
            // sets.
            UISession.Panes[id.Guid] = new DockablePane();
        }

        public DockablePane GetDockablePane(DockablePaneId id)
        {
            return DockablePane.Find(id);
        }
    }
}
