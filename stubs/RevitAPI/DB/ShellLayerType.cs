namespace Autodesk.Revit.DB
{
    public enum ShellLayerType
    {
        Exterior,
        Interior
    }
}
