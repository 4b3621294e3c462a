namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Logical,
        Reference
    }
}
