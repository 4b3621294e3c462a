namespace Autodesk.Revit.DB
{
    public class MEPCurve : HostObject
    {
    }
}
