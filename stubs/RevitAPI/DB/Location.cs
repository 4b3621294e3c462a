namespace Autodesk.Revit.DB
{
    public class Location
    {
    }
}
