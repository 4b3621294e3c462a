namespace Autodesk.Revit.DB
{
    public enum DisplayStyle
    {
        FlatColors,
        Realistic,
        RealisticWithEdges,
        Shading
    }
}
