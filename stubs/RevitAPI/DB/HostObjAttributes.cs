namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
    }
}
