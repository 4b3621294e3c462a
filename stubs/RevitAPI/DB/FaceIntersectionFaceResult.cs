namespace Autodesk.Revit.DB
{
    public enum FaceIntersectionFaceResult
    {
        Intersecting
    }
}
