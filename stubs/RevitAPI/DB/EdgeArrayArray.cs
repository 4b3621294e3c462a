// Part of the stand-in for the host's API (Autodesk Revit): the edge loops of a face.
namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : APIArray<EdgeArray>
    {
    }
}
