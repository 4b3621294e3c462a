namespace Autodesk.Revit.DB
{
    public class RoofType : HostObjAttributes
    {
    }
}
