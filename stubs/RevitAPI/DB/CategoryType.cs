namespace Autodesk.Revit.DB
{
    public enum CategoryType
    {
        AnalyticalModel,
        Annotation,
        Model
    }
}
