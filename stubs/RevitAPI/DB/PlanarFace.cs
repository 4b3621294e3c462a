// Part of the stand-in for the host's API (Autodesk Revit): a planar face; u and v run along XVector and YVector from
// Origin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        internal PlanarFace(XYZ origin, XYZ faceNormal, XYZ xVector)
        {
            Origin = origin;
            FaceNormal = faceNormal.Normalize();
            XVector = (xVector - FaceNormal * xVector.DotProduct(FaceNormal)).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
        }

        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }

        internal override XYZ PointAt(double u, double v) => Origin + XVector * u + YVector * v;
        internal override XYZ DerivativeU(double u, double v) => XVector;
        internal override XYZ DerivativeV(double u, double v) => YVector;
        internal override XYZ NormalAt(double u, double v) => FaceNormal;

        internal override UV ParametersOf(XYZ point)
        {
            XYZ d = point - Origin;
            return new UV(d.DotProduct(XVector), d.DotProduct(YVector));
        }

        internal override Face TransformedSurface(Transform transform)
        {
            return new PlanarFace(transform.OfPoint(Origin), transform.OfVector(FaceNormal), transform.OfVector(XVector));
        }

        /// <summary>The area enclosed by the loops, computed exactly from the edge curves.</summary>
        public override double Area => CurveLoops().Sum(l => CurveLoop.VectorArea(l).DotProduct(FaceNormal));

        /// <summary>Parameter intervals of an in-plane line that lie inside the face.</summary>
        internal List<double[]> InsideIntervals(Line line)
        {
            var crossings = new List<double>();
            foreach (var loop in CurveLoops())
            {
                var points = loop.SelectMany(c => c.Tessellate().Skip(1)).ToList();
                for (int i = 0; i < points.Count; i++)
                {
                    XYZ a = points[i], b = points[(i + 1) % points.Count];
                    // Crossing of segment ab with the line, within the plane.
                    XYZ side = FaceNormal.CrossProduct(line.Direction);
                    double da = (a - line.basePoint).DotProduct(side), db = (b - line.basePoint).DotProduct(side);
                    if ((da > 0) == (db > 0) || da == db)
                        continue;
                    XYZ p = a + (b - a) * (da / (da - db));
                    crossings.Add(line.ParameterOf(p));
                }
            }
            crossings.Sort();
            var result = new List<double[]>();
            for (int i = 0; i + 1 < crossings.Count; i += 2)
                result.Add(new[] { crossings[i], crossings[i + 1] });
            return result;
        }
    }
}
