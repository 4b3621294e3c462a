// Part of the stand-in for the host's API (Autodesk Revit): the results of an intersection.
namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray : APIArray<IntersectionResult>
    {
    }
}
