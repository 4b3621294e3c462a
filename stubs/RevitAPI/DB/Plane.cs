// Part of the stand-in for the host's API (Autodesk Revit): a plane with an origin and an orthonormal frame.
using System;

namespace Autodesk.Revit.DB
{
    public class Plane : APIObject
    {
        /// <summary>The plane through <paramref name="origin"/> with the given normal; its X and Y vectors are chosen by
        /// the host's arbitrary-axis rule.</summary>
        public Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
            XVec = ArbitraryXAxis(Normal);
            YVec = Normal.CrossProduct(XVec);
        }

        public Plane(XYZ xVec, XYZ yVec, XYZ origin)
        {
            XVec = xVec.Normalize();
            YVec = yVec.Normalize();
            Normal = XVec.CrossProduct(YVec).Normalize();
            Origin = origin;
        }

        public XYZ Origin { get; }
        public XYZ Normal { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        /// <summary>A unit vector perpendicular to <paramref name="normal"/>, the same for the same normal.</summary>
        internal static XYZ ArbitraryXAxis(XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ x = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? XYZ.BasisY.CrossProduct(n) : XYZ.BasisZ.CrossProduct(n);
            return x.Normalize();
        }
    }
}
