// Part of the stand-in for the host's API (Autodesk Revit): a face swept by revolving a curve. The stand-in builds
// solids by extrusion only, so no revolved face ever exists; the type is here for the callers' type tests.
namespace Autodesk.Revit.DB
{
    public abstract class RevolvedFace : Face
    {
    }
}
