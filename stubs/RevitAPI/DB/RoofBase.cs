namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
    }
}
