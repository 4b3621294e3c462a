namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual
    }
}
