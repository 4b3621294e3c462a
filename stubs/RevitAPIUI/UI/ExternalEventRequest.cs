// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    public enum ExternalEventRequest
    {
        Accepted = 0
    }
}
