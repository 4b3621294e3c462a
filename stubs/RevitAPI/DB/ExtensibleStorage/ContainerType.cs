// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum ContainerType
    {
        Simple,
        Array,
        Map
    }
}
