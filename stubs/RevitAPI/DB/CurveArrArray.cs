namespace Autodesk.Revit.DB
{
    public class CurveArrArray
    {
    }
}
