// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class SketchPlane
    {
        private readonly Plane plane;

        internal SketchPlane(Plane plane)
        {
            this.plane = plane;
        }

        public Plane GetPlane()
        {
            return plane;
        }
    }
}
