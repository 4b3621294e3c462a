namespace Autodesk.Revit.DB
{
    public class Ellipse : Curve
    {
    }
}
