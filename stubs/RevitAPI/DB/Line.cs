namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
    }
}
