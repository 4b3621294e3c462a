/*
 * Holds a surface's location curve, name, style and thickness, with a thickness check.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SurfaceInfo
    {
        public Curve Location;
        public string Name { get; set; }
        public SurfaceType Style { get; set; }
        public double Thickness { get; set; }

        /// <summary>
        /// Returns false when Thickness is under 0.001, which covers zero and negative values, and
        /// true otherwise.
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
