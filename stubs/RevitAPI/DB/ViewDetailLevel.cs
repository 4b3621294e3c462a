namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Coarse,
        Fine
    }
}
