namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
    }
}
