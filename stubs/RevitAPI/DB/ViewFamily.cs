namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        ThreeDimensional
    }
}
