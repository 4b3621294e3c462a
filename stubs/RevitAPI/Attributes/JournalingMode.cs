namespace Autodesk.Revit.Attributes
{
    public enum JournalingMode
    {
        NoCommandData,
        UsingCommandData
    }
}
