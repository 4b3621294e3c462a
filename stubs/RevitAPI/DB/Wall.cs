namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
    }
}
