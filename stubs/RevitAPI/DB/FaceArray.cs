// Part of the stand-in for the host's API (Autodesk Revit): a list of faces.
namespace Autodesk.Revit.DB
{
    public class FaceArray : APIArray<Face>
    {
    }
}
