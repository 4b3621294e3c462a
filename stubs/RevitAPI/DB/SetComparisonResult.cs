namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult
    {
        Disjoint,
        Equal,
        Overlap,
        Subset,
        Superset
    }
}
