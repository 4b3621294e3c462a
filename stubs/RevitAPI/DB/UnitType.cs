// Part of the stand-in for the host's API (Autodesk Revit): the kind of quantity a value measures.
namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Length
    }
}
