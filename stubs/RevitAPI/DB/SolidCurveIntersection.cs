namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersection
    {
    }
}
