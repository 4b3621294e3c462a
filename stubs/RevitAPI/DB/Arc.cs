// Part of the stand-in for the host's API (Autodesk Revit): a circular arc, or a full circle when unbound. Its raw
// parameter is the angle from XDirection towards YDirection; the arc runs counterclockwise about Normal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private XYZ center;
        private double radius;
        private XYZ xDirection;
        private XYZ yDirection;

        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double startAngle, double endAngle)
        {
            if (radius <= 0)
                throw new ArgumentException("The radius must be positive.");
            if (endAngle <= startAngle)
                throw new ArgumentException("The end angle must be greater than the start angle.");
            this.center = center;
            this.radius = radius;
            this.xDirection = xDirection.Normalize();
            this.yDirection = yDirection.Normalize();
            startParameter = startAngle;
            endParameter = endAngle;
            isBound = endAngle - startAngle < 2 * Math.PI - 1e-9;
            if (!isBound)
                endParameter = startAngle + 2 * Math.PI;
        }

        /// <summary>The arc from <paramref name="end0"/> to <paramref name="end1"/> through <paramref name="pointOnArc"/>.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = pointOnArc - end0, b = end1 - pointOnArc;
            XYZ n = a.CrossProduct(b);
            if (n.GetLength() < 1e-12 || end0.DistanceTo(end1) < Line.ShortCurveTolerance)
                throw new ArgumentException("The points do not make an arc.");
            n = n.Normalize();
            // Circumcentre of the triangle end0, pointOnArc, end1.
            XYZ u = pointOnArc - end0, v = end1 - end0, w = u.CrossProduct(v);
            XYZ c = end0 + (v.CrossProduct(w) * u.DotProduct(u) + w.CrossProduct(u) * v.DotProduct(v)) / (2 * w.DotProduct(w));
            XYZ x = (end0 - c).Normalize();
            XYZ y = n.CrossProduct(x);
            double r = end0.DistanceTo(c);
            double endAngle = Math.Atan2((end1 - c).DotProduct(y), (end1 - c).DotProduct(x));
            if (endAngle <= 0)
                endAngle += 2 * Math.PI;
            return new Arc(c, r, x, y, 0, endAngle);
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            return new Arc(plane.Origin, radius, plane.XVec, plane.YVec, startAngle, endAngle);
        }

        /// <summary>
        /// This stub normalizes both axes and does not check that they are at right angles, whereas
        /// Revit throws when either axis is not of unit length or the two are not orthogonal.
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            return new Arc(center, radius, xAxis, yAxis, startAngle, endAngle);
        }

        public XYZ Center => center;
        public double Radius => radius;
        public XYZ XDirection => xDirection;
        public XYZ YDirection => yDirection;
        public XYZ Normal => xDirection.CrossProduct(yDirection).Normalize();

        internal override double PeriodLength => 2 * Math.PI;

        /// <summary>The angle of the point (projected onto the arc's plane), within [start, start + 2 pi).</summary>
        internal double ParameterOf(XYZ point)
        {
            XYZ v = point - center;
            return NormalizeParameter(Math.Atan2(v.DotProduct(yDirection), v.DotProduct(xDirection)));
        }

        internal override XYZ PointAt(double t) => center + (xDirection * Math.Cos(t) + yDirection * Math.Sin(t)) * radius;

        internal override XYZ DerivativeAt(double t, int order)
        {
            return order == 1
                ? (yDirection * Math.Cos(t) - xDirection * Math.Sin(t)) * radius
                : (xDirection * Math.Cos(t) + yDirection * Math.Sin(t)) * -radius;
        }

        public override double Length => radius * (GetEndParameter(1) - GetEndParameter(0));

        internal override List<double> TessellationParameters()
        {
            double s = GetEndParameter(0), e = GetEndParameter(1);
            double step = 2 * Math.Acos(Math.Max(0, 1 - ChordTolerance / radius));
            int n = Math.Max(2, (int)Math.Ceiling((e - s) / Math.Min(step, Math.PI / 4)));
            return Enumerable.Range(0, n + 1).Select(i => s + (e - s) * i / n).ToList();
        }

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point - center;
            XYZ inPlane = v - Normal * v.DotProduct(Normal);
            double t = inPlane.GetLength() < 1e-12 ? startParameter : ParameterOf(point);
            if (isBound && !IsInside(t))
                t = PointAt(startParameter).DistanceTo(point) <= PointAt(endParameter).DistanceTo(point) ? startParameter : endParameter;
            return MakeResult(t, point);
        }

        internal override Curve TransformedBy(Transform transform)
        {
            XYZ x = transform.OfVector(xDirection), y = transform.OfVector(yDirection);
            double scale = x.GetLength();
            return new Arc(transform.OfPoint(center), radius * scale, x, y, startParameter, endParameter);
        }

        internal override Curve ReversedCopy() => new Arc(center, radius, xDirection, -yDirection, -endParameter, -startParameter);
    }
}
