namespace Autodesk.Revit.DB
{
    public class FaceArray
    {
    }
}
