namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
    }
}
