namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Intersect
    }
}
