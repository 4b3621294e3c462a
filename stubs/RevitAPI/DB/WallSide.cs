namespace Autodesk.Revit.DB
{
    public enum WallSide
    {
        Exterior
    }
}
