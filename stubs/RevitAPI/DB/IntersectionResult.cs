namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
    }
}
