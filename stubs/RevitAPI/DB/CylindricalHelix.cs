namespace Autodesk.Revit.DB
{
    public class CylindricalHelix : Curve
    {
    }
}
