namespace Autodesk.Revit.DB
{
    public enum WallKind
    {
        Basic,
        Curtain,
        Stacked
    }
}
