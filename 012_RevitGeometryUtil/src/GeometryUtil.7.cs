/*
 * Picks up to four extreme points from a 2D point set, rebuilds a chain of curves so that
 * consecutive pieces run head to tail with collinear pieces merged, and models a plane by its
 * equation so points can be measured against it and projected onto it. GetOutPoints and AsLoop are
 * independent static methods. GPlanFace has its four coefficients set once by a constructor and
 * then read by its distance and projection methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary>
        /// Returns a new list, which is a copy of the input when there are four or fewer points.
        /// Otherwise the first four points become candidate corners, and each later point outside
        /// their bounding box replaces the candidate it is strictly nearest to. Example: with
        /// (0,0),(1,0),(1,1),(0,1),(3,0), the point (3,0) lies outside and its distances are 3, 2,
        /// about 2.24 and about 3.16. It replaces (1,0), giving (0,0),(1,1),(0,1),(3,0).
        /// </summary>
        public static List<UV> GetOutPoints(List<UV> points)
        {
            List<UV> outPoints = new List<UV>();
            if (points.Count <= 4)
            {
                outPoints.AddRange(points);
            }
            else
            {
                UV point1 = points[0];
                UV point2 = points[1];
                UV point3 = points[2];
                UV point4 = points[3];
                // The box comes from the four seed points only and is not grown when a candidate
                // is replaced.
                Outline outline = new Outline(new XYZ(point1.U, point1.V, 0), new XYZ(point1.U, point1.V, 0));
                outline.AddPoint(new XYZ(point2.U, point2.V, 0));
                outline.AddPoint(new XYZ(point3.U, point3.V, 0));
                outline.AddPoint(new XYZ(point4.U, point4.V, 0));
                for (int i = 4; i < points.Count; i++)
                {
                    UV point = points[i];
                    if (!outline.Contains(new XYZ(point.U, point.V, 0), 0.001))
                    {
                        double s1 = point1.DistanceTo(point);
                        double s2 = point2.DistanceTo(point);
                        double s3 = point3.DistanceTo(point);
                        double s4 = point4.DistanceTo(point);
                        // When two distances tie for the smallest, no branch matches and the point
                        // is not taken.
                        if (s1 < s2 && s1 < s3 && s1 < s4)
                        {
                            point1 = point;
                        }
                        else if (s2 < s1 && s2 < s3 && s2 < s4)
                        {
                            point2 = point;
                        }
                        else if (s3 < s1 && s3 < s2 && s3 < s4)
                        {
                            point3 = point;
                        }
                        else if (s4 < s1 && s4 < s2 && s4 < s3)
                        {
                            point4 = point;
                        }
                    }
                }
                // Results are taken from the input in input order, and every point within
                // tolerance of a candidate is kept, so repeated points appear more than once.
                foreach (UV point in points)
                {
                    if (point.IsAlmostEqualTo(point1)
                        || point.IsAlmostEqualTo(point2)
                        || point.IsAlmostEqualTo(point3)
                        || point.IsAlmostEqualTo(point4))
                    {
                        outPoints.Add(point);
                    }
                }
            }
            return outPoints;
        }

        // make each curve is the same direction
        public static bool AsLoop(ref List<Curve> oCurves)
        {
            List<Curve> curves = new List<Curve>();
            curves.Add(oCurves[0]);
            for (int i = 0; i < oCurves.Count - 1; i++)
            {
                Curve a = curves[curves.Count - 1];
                Curve b = oCurves[i + 1];
                XYZ aPt1 = (a as Curve).GetEndPoint(0);
                XYZ aPt2 = (a as Curve).GetEndPoint(1);
                XYZ bPt1 = (b as Curve).GetEndPoint(0);
                XYZ bPt2 = (b as Curve).GetEndPoint(1);
                // A piece shorter than 0.01 is folded into its predecessor whatever its type.
                bool ifSameCurve = b.Length < 0.01;

                if ((a as Curve) is Line && (b as Curve) is Line)
                {
                    Line lineA = (a as Curve) as Line;
                    Line lineB = (b as Curve) as Line;
                    XYZ dirA = lineA.Direction.Normalize();
                    XYZ dirB = lineB.Direction.Normalize();
                    try
                    {
                        // Once the flag is true it stays true. Otherwise lines with the same or
                        // opposite direction become merge candidates. An exception here leaves the
                        // flag as it was.
                        ifSameCurve = ifSameCurve ? ifSameCurve : dirA.IsAlmostEqualTo(dirB);
                        ifSameCurve = ifSameCurve ? ifSameCurve : dirA.IsAlmostEqualTo(dirB * -1);
                    }
                    catch (Exception e)
                    {
                        string msg = e.Message;
                    }
                }

                // The merged span runs between the two far endpoints. The default assumes b starts
                // where a ends, and the branches cover the other ways the ends can touch.
                if (ifSameCurve)
                {
                    XYZ start = aPt1;
                    XYZ end = bPt2;
                    if (bPt1.IsAlmostEqualTo(aPt1))
                    {
                        start = bPt2;
                        end = aPt2;
                    }
                    else if (bPt2.IsAlmostEqualTo(aPt1))
                    {
                        start = bPt1;
                        end = aPt2;
                    }
                    else if (bPt2.IsAlmostEqualTo(aPt2))
                    {
                        end = bPt1;
                    }

                    // A line is rebuilt as a line. An arc is rebuilt through a's tessellation
                    // midpoint only when b is an arc. Otherwise a stays unchanged.
                    if ((a as Curve) is Line)
                    {
                        a = Line.CreateBound(start, end);
                    }
                    else if ((b as Curve) is Arc)
                    {
                        IList<XYZ> pts = a.Tessellate();
                        XYZ middlePt = pts[(int)(pts.Count / 2)];
                        a = Arc.Create(start, end, middlePt);
                    }
                    curves[curves.Count - 1] = a;
                    continue;
                }

                // A piece touching its predecessor end to end or start to start is reversed so
                // that it runs on from the previous curve.
                if (bPt2.IsAlmostEqualTo(aPt2) || bPt1.IsAlmostEqualTo(aPt1))
                {
                    if ((b as Curve) is Line)
                    {
                        b = Line.CreateBound(bPt2, bPt1);
                    }
                    else if ((b as Curve) is Arc)
                    {
                        IList<XYZ> pts = b.Tessellate();
                        XYZ middlePt = pts[(int)(pts.Count / 2)];
                        b = Arc.Create(bPt2, bPt1, middlePt);
                    }
                }
                curves.Add(b);
            }
            oCurves = curves;
            return oCurves.Count > 1;
        }
    }

    class GPlanFace
    {
        private double _A;
        private double _B;
        private double _C;
        private double _D;

        /// <summary>
        /// A, B and C are the cross product of (p2−p1) and (p3−p1), a normal that follows the point
        /// order, and D puts p1 on the plane. Example: (0,0,0), (1,0,0), (0,1,0) give 0, 0, 1, 0,
        /// the plane z=0. Collinear points give a zero normal.
        /// </summary>
        public GPlanFace(XYZ oPoint1, XYZ oPoint2, XYZ oPoint3)
        {
            double a = (oPoint2.Y - oPoint1.Y) * (oPoint3.Z - oPoint1.Z) - (oPoint2.Z - oPoint1.Z) * (oPoint3.Y - oPoint1.Y);
            double b = (oPoint2.Z - oPoint1.Z) * (oPoint3.X - oPoint1.X) - (oPoint2.X - oPoint1.X) * (oPoint3.Z - oPoint1.Z);
            double c = (oPoint2.X - oPoint1.X) * (oPoint3.Y - oPoint1.Y) - (oPoint2.Y - oPoint1.Y) * (oPoint3.X - oPoint1.X);
            double d = 0 - (a * oPoint1.X + b * oPoint1.Y + c * oPoint1.Z);
            init(a, b, c, d);
        }

        public GPlanFace(double A, double B, double C, double D)
        {
            init(A, B, C, D);
        }

        private void init(double A, double B, double C, double D)
        {
            _A = A;
            _B = B;
            _C = C;
            _D = D;
        }

        /// <summary>
        /// Signed distance, positive on the side the normal points to. For z=0, the point (2,3,5)
        /// gives 5.
        /// </summary>
        public double getDis(XYZ pt)
        {
            double val = (_A * pt.X + _B * pt.Y + _C * pt.Z + _D) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
            return val;
        }

        /// <summary>
        /// Moves the point against the normal by its signed distance, so (2,3,5) projects to
        /// (2,3,0) on z=0.
        /// </summary>
        public XYZ getPtPjt(XYZ pt)
        {
            double dis = getDis(pt);

            double k = -1 * dis / Math.Sqrt(_A * _A + _B * _B + _C * _C);
            double projx = pt.X + k * _A;
            double projy = pt.Y + k * _B;
            double projz = pt.Z + k * _C;

            return new XYZ(projx, projy, projz);
        }
    }
}
