// Part of the stand-in for the host's API (Autodesk Revit): creation of solids; the stand-in makes extrusions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>The solid swept by the planar profile loops along <paramref name="extrusionDir"/> over
        /// <paramref name="extrusionDist"/>.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (extrusionDist <= 0)
                throw new ArgumentException("The extrusion distance must be positive.");
            return new Solid(new List<Prism> { new Prism(profileLoops.Select(l => l.AsEnumerable()), extrusionDir.Normalize() * extrusionDist) });
        }
    }
}
