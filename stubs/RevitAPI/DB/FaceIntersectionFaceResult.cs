// Part of the stand-in for the host's API (Autodesk Revit): the result of intersecting two faces.
namespace Autodesk.Revit.DB
{
    public enum FaceIntersectionFaceResult
    {
        NonIntersecting,
        Intersecting,
        Failure
    }
}
