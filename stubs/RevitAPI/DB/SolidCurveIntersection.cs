// Part of the stand-in for the host's API (Autodesk Revit): the pieces of a curve inside (or outside) a solid.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersection : APIObject
    {
        private readonly List<Curve> segments;

        internal SolidCurveIntersection(List<Curve> segments)
        {
            this.segments = segments;
        }

        public int SegmentCount => segments.Count;
    }
}
