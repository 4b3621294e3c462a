// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural = 0,
        Beam = 1,
        Column = 3
    }
}
