namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        Error,
        Warning
    }
}
