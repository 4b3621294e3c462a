namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV
    {
    }
}
