// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A closed profile on a plane: the loops of its owner's shape.</summary>
    public class Sketch : Element
    {
        internal Sketch(CurveArrArray profile, Plane plane)
        {
            Profile = profile;
            SketchPlane = new SketchPlane(plane);
        }

        public CurveArrArray Profile { get; }

        public SketchPlane SketchPlane { get; }
    }
}
