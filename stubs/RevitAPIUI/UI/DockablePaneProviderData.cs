// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>What a pane provider fills in at registration. The WPF element is kept as an object, so that no WPF type is loaded until a caller asks for it.</summary>
    public class DockablePaneProviderData
    {
        private object frameworkElement;

        public System.Windows.FrameworkElement FrameworkElement
        {
            get { return (System.Windows.FrameworkElement)frameworkElement; }
            set { frameworkElement = value; }
        }

        public DockablePaneState InitialState { get; set; }
    }
}
