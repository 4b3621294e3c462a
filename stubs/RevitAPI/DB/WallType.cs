namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
    }
}
