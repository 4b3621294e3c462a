using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SurfaceInfo
    {
        public string Name { get; set; }
        public SurfaceType Style { get; set; }
        public Curve Location; //only for surface
        public double Thickness { get; set; }

        /// <summary>
        /// Returns false for a thickness under 0.001 and true otherwise. The name reads the other
        /// way, so callers must go by this result.
        /// </summary>
        public bool Invalid()
        {
            if (Thickness < 0.001)
            {
                return false;
            }
            return true;
        }
    }
}
