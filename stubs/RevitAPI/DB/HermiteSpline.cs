namespace Autodesk.Revit.DB
{
    public class HermiteSpline : Curve
    {
    }
}
