namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersectionOptions
    {
    }
}
