namespace Autodesk.Revit.DB
{
    public class NurbSpline : Curve
    {
    }
}
