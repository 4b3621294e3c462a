// Part of the stand-in for the host's API (Autodesk Revit): a straight line, bound (a segment) or unbound. Its raw
// parameter is the distance along Direction from the base point; CreateBound's range is 0 to the length.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>The host's shortest allowed curve: 1/32 inch.</summary>
        internal const double ShortCurveTolerance = 1.0 / 384;

        internal XYZ basePoint;
        private XYZ direction;

        internal Line(XYZ basePoint, XYZ direction, double startParameter, double endParameter, bool bound)
        {
            this.basePoint = basePoint;
            this.direction = direction;
            this.startParameter = startParameter;
            this.endParameter = endParameter;
            isBound = bound;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for the host's tolerance.");
            return new Line(endpoint1, (endpoint2 - endpoint1) / length, 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
                throw new ArgumentException("The direction is zero.");
            return new Line(origin, direction.Normalize(), 0, 0, false);
        }

        /// <summary>The start point of a bound line; the base point of an unbound one.</summary>
        public XYZ Origin => isBound ? PointAt(startParameter) : basePoint;

        public XYZ Direction => direction;

        internal double ParameterOf(XYZ point) => (point - basePoint).DotProduct(direction);

        internal override XYZ PointAt(double t) => basePoint + direction * t;

        internal override XYZ DerivativeAt(double t, int order) => order == 1 ? direction : XYZ.Zero;

        public override double Length
        {
            get
            {
                if (!isBound)
                    throw new InvalidOperationException("The line is unbound.");
                return endParameter - startParameter;
            }
        }

        public override IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };

        internal override List<double> TessellationParameters() => new List<double> { GetEndParameter(0), GetEndParameter(1) };

        public override IntersectionResult Project(XYZ point)
        {
            double t = ParameterOf(point);
            if (isBound)
                t = Math.Max(startParameter, Math.Min(endParameter, t));
            return MakeResult(t, point);
        }

        internal override Curve TransformedBy(Transform transform)
        {
            XYZ d = transform.OfVector(direction);
            double scale = d.GetLength();
            return new Line(transform.OfPoint(basePoint), d / scale, startParameter * scale, endParameter * scale, isBound);
        }

        internal override Curve ReversedCopy() => new Line(GetEndPoint(1), -direction, 0, Length, true);
    }
}
