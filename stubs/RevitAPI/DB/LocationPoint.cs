namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
    }
}
