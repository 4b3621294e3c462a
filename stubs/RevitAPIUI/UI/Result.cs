// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded = 0,
        Failed = -1
    }
}
