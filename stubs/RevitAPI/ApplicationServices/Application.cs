// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

[assembly: InternalsVisibleTo("RevitAPIUI")]
[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("Revit2GFC.Tests")]

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The host session. OpenDocumentFile opens a model file (format in ModelFile.cs). The host
    /// example and the tests reach the session through Application.Current.
    /// </summary>
    public class Application
    {
        internal static readonly Application Current = new Application();

        private Application()
        {
        }

        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing
        {
            add { HostEvents.FailuresProcessing += value; }
            remove { HostEvents.FailuresProcessing -= value; }
        }

        public Document OpenDocumentFile(string modelPathName)
        {
            Document doc = ModelFile.Load(modelPathName);
            HostEvents.RaiseDocumentOpened(new DocumentOpenedEventArgs(doc));
            return doc;
        }
    }
}
