// Part of the stand-in for the host's API (Autodesk Revit): an elliptical arc; its raw parameter is the angle t of
// Center + RadiusX cos t XDirection + RadiusY sin t YDirection.
using System;

namespace Autodesk.Revit.DB
{
    public class Ellipse : Curve
    {
        private Ellipse(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double startParameter, double endParameter)
        {
            if (radiusX <= 0 || radiusY <= 0 || endParameter <= startParameter)
                throw new ArgumentException("The radii must be positive and the end parameter greater than the start.");
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            // The axes are normalised but never checked to be perpendicular here, whereas Revit's
            // ellipse creation rejects axes that are not orthogonal.
            XDirection = xDirection.Normalize();
            YDirection = yDirection.Normalize();
            this.startParameter = startParameter;
            this.endParameter = endParameter;
            isBound = endParameter - startParameter < 2 * Math.PI - 1e-9;
            if (!isBound)
                this.endParameter = startParameter + 2 * Math.PI;
        }

        public static Ellipse Create(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
        {
            return new Ellipse(center, xRadius, yRadius, xAxis, yAxis, startParameter, endParameter);
        }

        public XYZ Center { get; }
        public double RadiusX { get; }
        public double RadiusY { get; }
        public XYZ XDirection { get; }
        public XYZ YDirection { get; }
        public XYZ Normal => XDirection.CrossProduct(YDirection).Normalize();

        internal override double PeriodLength => 2 * Math.PI;

        internal override XYZ PointAt(double t) => Center + XDirection * (RadiusX * Math.Cos(t)) + YDirection * (RadiusY * Math.Sin(t));

        internal override XYZ DerivativeAt(double t, int order)
        {
            return order == 1
                ? YDirection * (RadiusY * Math.Cos(t)) - XDirection * (RadiusX * Math.Sin(t))
                : (XDirection * (RadiusX * Math.Cos(t)) + YDirection * (RadiusY * Math.Sin(t))).Negate();
        }

        internal override Curve TransformedBy(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection * RadiusX), y = transform.OfVector(YDirection * RadiusY);
            return new Ellipse(transform.OfPoint(Center), x.GetLength(), y.GetLength(), x, y, startParameter, endParameter);
        }

        internal override Curve ReversedCopy()
        {
            return new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection.Negate(), -endParameter, -startParameter);
        }
    }
}
