// Part of the stand-in for the host's API (Autodesk Revit): a helix on a cylinder; its raw parameter is the angle t of
// BasePoint + Radius (cos t XVector + sin t YVector) + Pitch t / (2 pi) ZVector.
using System;

namespace Autodesk.Revit.DB
{
    public class CylindricalHelix : Curve
    {
        private CylindricalHelix(XYZ basePoint, double radius, XYZ xVector, XYZ zVector, double pitch, double startAngle, double endAngle)
        {
            if (radius <= 0 || endAngle <= startAngle)
                throw new ArgumentException("The radius must be positive and the end angle greater than the start.");
            BasePoint = basePoint;
            Radius = radius;
            XVector = xVector.Normalize();
            ZVector = zVector.Normalize();
            Pitch = pitch;
            startParameter = startAngle;
            endParameter = endAngle;
        }

        public static CylindricalHelix Create(XYZ basePoint, double radius, XYZ xVector, XYZ zVector, double pitch, double startAngle, double endAngle)
        {
            return new CylindricalHelix(basePoint, radius, xVector, zVector, pitch, startAngle, endAngle);
        }

        public XYZ BasePoint { get; }
        public double Radius { get; }
        public XYZ XVector { get; }
        public XYZ ZVector { get; }
        public XYZ YVector => ZVector.CrossProduct(XVector);
        public double Pitch { get; }
        public double Height => Math.Abs(Pitch) * (endParameter - startParameter) / (2 * Math.PI);
        public bool IsRightHanded => Pitch >= 0;

        internal override XYZ PointAt(double t)
        {
            return BasePoint + (XVector * Math.Cos(t) + YVector * Math.Sin(t)) * Radius + ZVector * (Pitch * t / (2 * Math.PI));
        }

        internal override XYZ DerivativeAt(double t, int order)
        {
            return order == 1
                ? (YVector * Math.Cos(t) - XVector * Math.Sin(t)) * Radius + ZVector * (Pitch / (2 * Math.PI))
                : (XVector * Math.Cos(t) + YVector * Math.Sin(t)) * -Radius;
        }

        internal override Curve TransformedBy(Transform transform)
        {
            XYZ x = transform.OfVector(XVector), z = transform.OfVector(ZVector);
            double scale = x.GetLength();
            return new CylindricalHelix(transform.OfPoint(BasePoint), Radius * scale, x, z, Pitch * scale, startParameter, endParameter);
        }

        internal override Curve ReversedCopy()
        {
            // The same points walked backwards: t -> -t with the Y vector mirrored and the pitch negated.
            return new CylindricalHelix(BasePoint, Radius, XVector, ZVector.Negate(), Pitch, -endParameter, -startParameter);
        }
    }
}
