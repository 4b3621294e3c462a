// Part of the stand-in for the host's API (Autodesk Revit): a list of edges, e.g. one edge loop of a face.
namespace Autodesk.Revit.DB
{
    public class EdgeArray : APIArray<Edge>
    {
    }
}
