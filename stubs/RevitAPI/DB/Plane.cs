namespace Autodesk.Revit.DB
{
    public class Plane
    {
    }
}
