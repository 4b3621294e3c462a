// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What the host's UI holds for the session: the ribbon, the dockable panes, the active
    /// document with its open views, and the Idling and ViewActivated events.
    /// </summary>
    internal static class UISession
    {
        public static readonly List<KeyValuePair<string, List<RibbonPanel>>> Tabs = new List<KeyValuePair<string, List<RibbonPanel>>>();
        public static readonly Dictionary<Guid, DockablePane> Panes = new Dictionary<Guid, DockablePane>();
        public static readonly Dictionary<Document, List<ElementId>> OpenViews = new Dictionary<Document, List<ElementId>>();
        public static Document ActiveDocument;

        public static event EventHandler<IdlingEventArgs> Idling;
        public static event EventHandler<ViewActivatedEventArgs> ViewActivated;

        public static List<RibbonPanel> Panels(string tabName)
        {
            foreach (var tab in Tabs)
            {
                if (tab.Key == tabName) return tab.Value;
            }
            throw new Autodesk.Revit.Exceptions.ArgumentException("There is no ribbon tab named " + tabName + ".");
        }

        /// <summary>Makes the view active in its document and raises ViewActivated.</summary>
        public static void Activate(View view)
        {
            Document doc = view.Document;
            View previous = ActiveDocument?.ActiveView;
            ActiveDocument = doc;
            doc.activeViewId = view.Id;
            if (!OpenViews.TryGetValue(doc, out List<ElementId> open)) OpenViews[doc] = open = new List<ElementId>();
            if (!open.Contains(view.Id)) open.Add(view.Id);
            Autodesk.Revit.ApplicationServices.HostEvents.Invoke(ViewActivated, new UIApplication(doc.Application), new ViewActivatedEventArgs(doc, previous, view));
        }

        public static void RaiseIdling()
        {
            Autodesk.Revit.ApplicationServices.HostEvents.Invoke(Idling, new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current), new IdlingEventArgs());
        }
    }
}
