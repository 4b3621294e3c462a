namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
    }
}
