namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
    }
}
