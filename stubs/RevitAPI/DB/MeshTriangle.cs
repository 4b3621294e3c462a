namespace Autodesk.Revit.DB
{
    public class MeshTriangle
    {
    }
}
