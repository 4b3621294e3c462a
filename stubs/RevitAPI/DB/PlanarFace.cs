namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
    }
}
