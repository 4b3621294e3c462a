namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : Autodesk.Revit.DB.MEPCurve
    {
    }
}
