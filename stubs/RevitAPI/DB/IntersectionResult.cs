// Part of the stand-in for the host's API (Autodesk Revit): one result of a projection or an intersection.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult : APIObject
    {
        /// <summary>The point found.</summary>
        public XYZ XYZPoint { get; internal set; }

        /// <summary>On a face, the point's UV; for two curves, U is the parameter on the first and V on the second.</summary>
        public UV UVPoint { get; internal set; }

        /// <summary>The parameter of the point on the curve.</summary>
        public double Parameter { get; internal set; }

        /// <summary>The distance from the projected point.</summary>
        public double Distance { get; internal set; }
    }
}
