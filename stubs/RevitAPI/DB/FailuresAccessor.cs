namespace Autodesk.Revit.DB
{
    public class FailuresAccessor
    {
    }
}
