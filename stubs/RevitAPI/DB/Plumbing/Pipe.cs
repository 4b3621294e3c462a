namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : Autodesk.Revit.DB.MEPCurve
    {
    }
}
