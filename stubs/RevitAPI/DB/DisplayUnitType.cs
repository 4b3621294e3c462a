namespace Autodesk.Revit.DB
{
    public enum DisplayUnitType
    {
        DUT_DECIMAL_FEET,
        DUT_METERS,
        DUT_MILLIMETERS
    }
}
