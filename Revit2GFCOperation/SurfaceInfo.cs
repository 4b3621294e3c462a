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
        /// Returns false for a thickness under 0.001 and true otherwise.
        /// </summary>
        public bool HasThickness()
        {
            if (Thickness < 0.001)
            {
                return false;
            }
            return true;
        }
    }
}
