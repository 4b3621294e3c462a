/*
 * Holds a wall profile as edge loops with a transform, plus an origin cache object, a current
 * solid and child profiles. Area and Intersect read only the first edge loop and move its curves
 * by Transform before passing them to GWallConverterHelper. CompareProfile orders profiles by that
 * area.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.CommonEntity;
namespace RevitAnalyzer.RevitConverter.Converter
{
    class GWallProfile
    {
        public GCacheObject Origin { get; set; } = null;
        public Solid Current { get; set; } = null;
        public List<CurveArray> EdgeLoops
        {
            get
            {
                return _edgeLoops;
            }
        }

        private List<CurveArray> _edgeLoops = new List<CurveArray>();
        public Transform Transform { get; set; }
        public List<GWallProfile> Children
        {
            get
            {
                return _children;
            }
            private set { _children = value; }
        }
        private List<GWallProfile> _children = new List<GWallProfile>();
        public double Area()
        {
            try
            {
                // An empty EdgeLoops makes First throw, and the catch turns that, or any helper
                // failure, into an area of 0.
                var loop = EdgeLoops.First();
                IList<Curve> edges = new List<Curve>();
                foreach (Curve edge in loop)
                {
                    edges.Add(edge.CreateTransformed(Transform));
                }
                return GWallConverterHelper.Area(edges);
            }
            catch
            {

            }
            return 0;
        }

        public double Intersect(GWallProfile profile)
        {
            // Unlike Area, nothing is caught here, so a profile with no edge loops throws.
            var edges = EdgeLoops.First();
            var proedges = profile.EdgeLoops.First();
            return GWallConverterHelper.Intersect(generateHorizon(edges), generateHorizon(proedges));
        }

        /// <summary>
        /// Each curve is moved by this instance's Transform, including the other profile's loop
        /// when called from Intersect.
        /// </summary>
        private IList<Curve> generateHorizon(CurveArray edges)
        {
            IList<Curve> result = new List<Curve>();
            foreach (Curve edge in edges)
            {
                result.Add(edge.CreateTransformed(Transform));
            }
            return result;
        }
        public static int CompareProfile(GWallProfile left, GWallProfile right)
        {
            try
            {
                // Area catches its own failures, so this catch only sees a null argument, which
                // yields -1.
                return left.Area().CompareTo(right.Area());
            }
            catch
            {

            }
            return -1;
        }
    }
}
