namespace Autodesk.Revit.DB
{
    public class DetailCurve : CurveElement
    {
    }
}
