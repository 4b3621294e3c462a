// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The host's document events, one set for the whole session: Application and ControlledApplication both hand on to them.</summary>
    internal static class HostEvents
    {
        public static event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public static event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public static event EventHandler<DocumentClosedEventArgs> DocumentClosed;
        public static event EventHandler<DocumentSavingEventArgs> DocumentSaving;
        public static event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs;
        public static event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;

        public static void RaiseDocumentChanged(DocumentChangedEventArgs e) => DocumentChanged?.Invoke(Application.Current, e);
        public static void RaiseDocumentOpened(DocumentOpenedEventArgs e) => DocumentOpened?.Invoke(Application.Current, e);
        public static void RaiseDocumentClosed(DocumentClosedEventArgs e) => DocumentClosed?.Invoke(Application.Current, e);
        public static void RaiseDocumentSaving(DocumentSavingEventArgs e) => DocumentSaving?.Invoke(Application.Current, e);
        public static void RaiseDocumentSavingAs(DocumentSavingAsEventArgs e) => DocumentSavingAs?.Invoke(Application.Current, e);
    }
}
