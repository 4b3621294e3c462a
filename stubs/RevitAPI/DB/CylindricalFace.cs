namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
    }
}
