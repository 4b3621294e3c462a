// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The session as an add-in sees it at start-up: its document events.</summary>
    public class ControlledApplication
    {
        internal ControlledApplication()
        {
        }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged
        {
            add { HostEvents.DocumentChanged += value; }
            remove { HostEvents.DocumentChanged -= value; }
        }

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened
        {
            add { HostEvents.DocumentOpened += value; }
            remove { HostEvents.DocumentOpened -= value; }
        }

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed
        {
            add { HostEvents.DocumentClosed += value; }
            remove { HostEvents.DocumentClosed -= value; }
        }

        public event EventHandler<DocumentSavingEventArgs> DocumentSaving
        {
            add { HostEvents.DocumentSaving += value; }
            remove { HostEvents.DocumentSaving -= value; }
        }

        /// <summary>
        /// HostEvents never raises DocumentSavingAs, so handlers added here never run in this stub,
        /// unlike Revit, which raises it before a save-as.
        /// </summary>
        public event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs
        {
            add { HostEvents.DocumentSavingAs += value; }
            remove { HostEvents.DocumentSavingAs -= value; }
        }
    }
}
