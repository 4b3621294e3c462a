namespace Autodesk.Revit.DB
{
    public class CurveLoop
    {
    }
}
