namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
    }
}
