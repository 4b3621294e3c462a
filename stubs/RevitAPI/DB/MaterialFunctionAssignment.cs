// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment
    {
        Structure = 1,
        Insulation = 3,
        Finish1 = 4,
        Finish2 = 5
    }
}
