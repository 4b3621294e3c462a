namespace Autodesk.Revit.DB
{
    public class CeilingAndFloor : HostObject
    {
    }
}
