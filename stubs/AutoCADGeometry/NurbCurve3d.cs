// Stand-in for Autodesk.AutoCAD.Geometry.NurbCurve3d (AutoCAD geometry library): a NURBS curve
// from its degree, knots, control points and optional weights.
using System.Linq;

namespace Autodesk.AutoCAD.Geometry
{
    public class NurbCurve3d : Curve3d
    {
        private readonly double[] m_knots;
        private readonly Point3d[] m_controlPoints;
        private readonly double[] m_weights;

        /// <summary>
        /// This stub ignores isPeriodic and builds every curve as non-periodic, whereas AutoCAD's
        /// NurbCurve3d uses the flag to make a periodic curve when it is true.
        /// </summary>
        public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, DoubleCollection weights, bool isPeriodic)
        {
            Degree = degree;
            m_knots = knots.ToArray();
            m_controlPoints = controlPoints.ToArray();
            m_weights = weights.ToArray();
        }

        public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, bool isPeriodic)
            : this(degree, knots, controlPoints, new DoubleCollection(), isPeriodic)
        {
        }

        public int Degree { get; }

        public int NumberOfControlPoints
        {
            get { return m_controlPoints.Length; }
        }

        public int NumWeights
        {
            get { return m_weights.Length; }
        }

        public int NumberOfKnots
        {
            get { return m_knots.Length; }
        }

        /// <summary>
        /// Rational when weights were given and they are not all the same.
        /// </summary>
        public bool IsRational
        {
            get { return m_weights.Any(w => w != m_weights[0]); }
        }

        public Point3d ControlPointAt(int index)
        {
            return m_controlPoints[index];
        }

        public double GetWeightAt(int index)
        {
            return m_weights[index];
        }

        public double KnotAt(int index)
        {
            return m_knots[index];
        }

        /// <summary>
        /// The curve ends where it starts.
        /// </summary>
        public bool IsClosed()
        {
            int last = m_controlPoints.Length - 1;
            return PointAt(m_knots[Degree]).IsEqualTo(PointAt(m_knots[last + 1]), Tolerance.Global);
        }

        // de Boor's algorithm on the weighted control points.
        private Point3d PointAt(double u)
        {
            int p = Degree;
            int span = p;
            while (span < m_controlPoints.Length - 1 && u >= m_knots[span + 1])
                span++;

            double[][] d = new double[p + 1][];
            for (int j = 0; j <= p; j++)
            {
                Point3d pt = m_controlPoints[j + span - p];
                double w = m_weights.Length > 0 ? m_weights[j + span - p] : 1.0;
                d[j] = new[] { pt.X * w, pt.Y * w, pt.Z * w, w };
            }
            for (int r = 1; r <= p; r++)
            {
                for (int j = p; j >= r; j--)
                {
                    double left = m_knots[j + span - p];
                    double right = m_knots[j + 1 + span - r];
                    double alpha = right > left ? (u - left) / (right - left) : 0;
                    for (int c = 0; c < 4; c++)
                        d[j][c] = (1 - alpha) * d[j - 1][c] + alpha * d[j][c];
                }
            }
            return new Point3d(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }
    }
}
