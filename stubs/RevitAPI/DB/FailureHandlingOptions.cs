namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
    }
}
