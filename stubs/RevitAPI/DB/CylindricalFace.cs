// Part of the stand-in for the host's API (Autodesk Revit): a face on a circular cylinder, such as the side of an
// extruded arc: Origin + Radius[0] cos u + Radius[1] sin u + Axis v.
using System;
using System.Linq;
using Clipper2Lib;

namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        private readonly XYZ radiusX;
        private readonly XYZ radiusY;
        private readonly bool outward;
        private readonly double uStart;

        /// <param name="outward">Whether the face's normal points away from the axis.</param>
        /// <param name="uStart">The smallest angle of the face; angles are read within [uStart, uStart + 2 pi).</param>
        internal CylindricalFace(XYZ origin, XYZ axis, XYZ radiusX, XYZ radiusY, bool outward, double uStart)
        {
            Origin = origin;
            Axis = axis.Normalize();
            this.radiusX = radiusX;
            this.radiusY = radiusY;
            this.outward = outward;
            this.uStart = uStart;
        }

        public XYZ Origin { get; }
        public XYZ Axis { get; }

        /// <summary>The radius vectors: 0 along the angle 0, 1 along the angle pi/2.</summary>
        public XYZ get_Radius(int index) => index == 0 ? radiusX : index == 1 ? radiusY : throw new ArgumentOutOfRangeException(nameof(index));

        internal override XYZ PointAt(double u, double v) => Origin + radiusX * Math.Cos(u) + radiusY * Math.Sin(u) + Axis * v;
        internal override XYZ DerivativeU(double u, double v) => radiusY * Math.Cos(u) - radiusX * Math.Sin(u);
        internal override XYZ DerivativeV(double u, double v) => Axis;

        internal override XYZ NormalAt(double u, double v)
        {
            XYZ radial = (radiusX * Math.Cos(u) + radiusY * Math.Sin(u)).Normalize();
            return outward ? radial : radial.Negate();
        }

        internal override UV ParametersOf(XYZ point)
        {
            XYZ d = point - Origin;
            double u = Math.Atan2(d.DotProduct(radiusY) / radiusY.DotProduct(radiusY), d.DotProduct(radiusX) / radiusX.DotProduct(radiusX));
            double from = uStart - 1e-9;
            while (u < from) u += 2 * Math.PI;
            while (u >= from + 2 * Math.PI) u -= 2 * Math.PI;
            return new UV(u, d.DotProduct(Axis));
        }

        internal override Face TransformedSurface(Transform transform)
        {
            return new CylindricalFace(transform.OfPoint(Origin), transform.OfVector(Axis), transform.OfVector(radiusX), transform.OfVector(radiusY), outward, uStart);
        }

        /// <summary>The radius times the area of the face's parameter domain.</summary>
        public override double Area => radiusX.GetLength() * Math.Abs(DomainPaths().Sum(p => Clipper.Area(p)));
    }
}
