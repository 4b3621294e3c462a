// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        internal ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }
}
