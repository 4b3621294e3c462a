namespace Autodesk.Revit.DB
{
    public class Connector : APIObject
    {
    }
}
