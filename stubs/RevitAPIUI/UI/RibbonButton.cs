// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>A button. Images are WPF image sources, kept as objects so that no WPF type is loaded until a caller uses them.</summary>
    public class RibbonButton : RibbonItem
    {
        private object largeImage;

        internal RibbonButton(ButtonData data)
            : base(data)
        {
        }

        public System.Windows.Media.ImageSource LargeImage
        {
            get { return (System.Windows.Media.ImageSource)largeImage; }
            set { largeImage = value; }
        }
    }
}
