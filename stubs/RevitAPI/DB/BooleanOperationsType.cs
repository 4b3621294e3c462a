// Part of the stand-in for the host's API (Autodesk Revit): the kind of a Boolean operation on solids.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union,
        Difference,
        Intersect
    }
}
