// Part of the stand-in for the host's API (Autodesk Revit): a face on a cone. The stand-in builds solids by extrusion
// only, so no conical face ever exists; the type is here for the callers' type tests.
namespace Autodesk.Revit.DB
{
    public abstract class ConicalFace : Face
    {
        public abstract XYZ Origin { get; }
    }
}
