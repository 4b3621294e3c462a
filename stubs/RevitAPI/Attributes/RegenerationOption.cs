// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual
    }
}
