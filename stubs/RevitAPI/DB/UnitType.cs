namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Length
    }
}
