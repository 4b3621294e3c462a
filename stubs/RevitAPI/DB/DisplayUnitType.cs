// Part of the stand-in for the host's API (Autodesk Revit): the units a value is shown in.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnitType
    {
        DUT_DECIMAL_FEET,
        DUT_METERS,
        DUT_MILLIMETERS
    }
}
