// Part of the stand-in for the host's API (Autodesk Revit).
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>The host's WPF view preview. It shows nothing here; being a WPF control, it only loads where WPF runs.</summary>
    public class PreviewControl : System.Windows.Controls.UserControl, IDisposable
    {
        public PreviewControl(Document document, ElementId viewId)
        {
        }

        public void Dispose()
        {
        }
    }
}
