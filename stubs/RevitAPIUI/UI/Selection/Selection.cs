// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        internal Selection()
        {
        }
    }
}
