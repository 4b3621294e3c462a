// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>A button's data. Images are WPF image sources, kept as objects so that no WPF type is loaded until a caller uses them.</summary>
    public class ButtonData : RibbonItemData
    {
        internal object image;

        internal ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

        public System.Windows.Media.ImageSource Image
        {
            get { return (System.Windows.Media.ImageSource)image; }
            set { image = value; }
        }
    }
}
