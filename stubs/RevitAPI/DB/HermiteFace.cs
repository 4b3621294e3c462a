// Part of the stand-in for the host's API (Autodesk Revit): a face on a Hermite surface. The stand-in builds solids by
// extrusion only, so no Hermite face ever exists; the type is here for the callers' type tests.
namespace Autodesk.Revit.DB
{
    public abstract class HermiteFace : Face
    {
        /// <summary>The parameters of the surface's grid in u (0) or v (1).</summary>
        public abstract DoubleArray get_Params(int index);
    }
}
