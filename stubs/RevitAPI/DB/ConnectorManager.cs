namespace Autodesk.Revit.DB
{
    public class ConnectorManager : APIObject
    {
    }
}
