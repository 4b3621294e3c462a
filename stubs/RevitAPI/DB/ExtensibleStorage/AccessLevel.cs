// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 1
    }
}
