namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
    }
}
