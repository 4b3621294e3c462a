namespace Autodesk.Revit.DB
{
    public class CurveArray
    {
    }
}
