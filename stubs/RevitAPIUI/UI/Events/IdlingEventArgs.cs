// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : System.EventArgs
    {
        internal IdlingEventArgs()
        {
        }
    }
}
