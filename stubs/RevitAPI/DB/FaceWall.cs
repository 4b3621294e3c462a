namespace Autodesk.Revit.DB
{
    public class FaceWall : HostObject
    {
    }
}
