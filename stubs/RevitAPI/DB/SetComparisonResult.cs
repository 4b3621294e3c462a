// Part of the stand-in for the host's API (Autodesk Revit): how two geometries compare in an intersection; the values
// are the host's flags.
namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult
    {
        Subset = 16,
        Superset = 32,
        Overlap = 64,
        Disjoint = 128,
        Equal = 256
    }
}
