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

        public static void RaiseDocumentChanged(DocumentChangedEventArgs e) => Invoke(DocumentChanged, Application.Current, e);
        public static void RaiseDocumentOpened(DocumentOpenedEventArgs e) => Invoke(DocumentOpened, Application.Current, e);
        public static void RaiseDocumentClosed(DocumentClosedEventArgs e) => Invoke(DocumentClosed, Application.Current, e);
        public static void RaiseDocumentSaving(DocumentSavingEventArgs e) => Invoke(DocumentSaving, Application.Current, e);

        /// <summary>Calls each handler in turn. As the host does, a handler that throws is reported and the others still run.</summary>
        public static void Invoke<T>(EventHandler<T> handlers, object sender, T e)
        {
            if (handlers == null) return;
            foreach (EventHandler<T> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("An add-in's " + typeof(T).Name + " handler failed: " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }
    }
}
