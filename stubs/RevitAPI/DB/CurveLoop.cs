// Part of the stand-in for the host's API (Autodesk Revit): a chain of curves, usually closed, such as a face's edge loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var c in curves)
                loop.Append(c);
            return loop;
        }

        public void Append(Curve curve) => curves.Add(curve);

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => curves.GetEnumerator();

        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);

        /// <summary>Reverses the loop: the curves in reverse order, each reversed.</summary>
        public void Flip()
        {
            var reversed = curves.Select(c => c.CreateReversed()).Reverse().ToList();
            curves.Clear();
            curves.AddRange(reversed);
        }

        public bool IsCounterclockwise(XYZ normal) => VectorArea(curves).DotProduct(normal) > 0;

        /// <summary>The plane of the loop: through its first point, with the normal about which the loop runs counterclockwise.</summary>
        public Plane GetPlane()
        {
            XYZ n = VectorArea(curves);
            if (n.GetLength() < 1e-12)
                throw new InvalidOperationException("The curve loop is not planar.");
            XYZ origin = curves[0].GetEndPoint(0);
            XYZ x = (curves[0].GetEndPoint(1) - origin).Normalize();
            n = n.Normalize();
            x = (x - n * x.DotProduct(n)).Normalize();
            return new Plane(x, n.CrossProduct(x), origin);
        }

        /// <summary>Half the loop integral of p x dp: for a closed planar loop, its area times the normal about which it
        /// runs counterclockwise.</summary>
        internal static XYZ VectorArea(IEnumerable<Curve> loop)
        {
            XYZ sum = XYZ.Zero;
            XYZ origin = null;
            foreach (var c in loop)
            {
                origin = origin ?? c.GetEndPoint(0);
                if (c is Line)
                {
                    sum += (c.GetEndPoint(0) - origin).CrossProduct(c.GetEndPoint(1) - origin) / 2;
                    continue;
                }
                double s = c.GetEndParameter(0), e = c.GetEndParameter(1);
                const int pieces = 16;
                double h = (e - s) / pieces;
                for (int i = 0; i < pieces; i++)
                {
                    for (int k = 0; k < Curve.GaussNodes.Length; k++)
                    {
                        double t = s + i * h + h / 2 * (1 + Curve.GaussNodes[k]);
                        sum += (c.PointAt(t) - origin).CrossProduct(c.DerivativeAt(t, 1)) * (Curve.GaussWeights[k] * h / 4);
                    }
                }
            }
            return sum;
        }
    }
}
