namespace Autodesk.Revit.DB
{
    public class ConicalFace : Face
    {
    }
}
