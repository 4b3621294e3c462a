namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Rectangular,
        Round
    }
}
