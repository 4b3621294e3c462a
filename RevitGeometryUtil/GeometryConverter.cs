/*
 * Converts geometry both ways between Revit's Autodesk.Revit.DB types and AutoCAD's geometry types
 * as extension methods, and also parses a point from text. It covers points, vectors, planes,
 * transforms, bounding boxes and curves. The simple types map coordinate by coordinate. The curve
 * methods dispatch on the runtime type name and rebuild lines, arcs and NURBS curves from their
 * defining data, returning null for anything they do not handle. The larger conversions reuse the
 * point and vector helpers, so each direction shares one coordinate mapping.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;


namespace RevitGeometryUtil
{
    public static class GeometryConverter
    {
        /// <summary>
        /// U and V map to X and Y and back; the 3D versions map X, Y and Z one to one.
        /// </summary>
        public static Point2d ToCadPoint2d(this Autodesk.Revit.DB.UV rvtPoint)
        {
            return new Point2d(rvtPoint.U, rvtPoint.V);
        }

        public static Autodesk.Revit.DB.UV ToRvtPoint2d(this Point2d cadPoint)
        {
            return new Autodesk.Revit.DB.UV(cadPoint.X, cadPoint.Y);
        }

        public static Point3d ToCadPoint3d(this Autodesk.Revit.DB.XYZ rvtPoint)
        {
            return new Point3d(rvtPoint.X, rvtPoint.Y, rvtPoint.Z);
        }

        public static Autodesk.Revit.DB.XYZ ToRvtPoint3d(this Point3d cadPoint)
        {
            return new Autodesk.Revit.DB.XYZ(cadPoint.X, cadPoint.Y, cadPoint.Z);
        }

        public static Point3dCollection ToCadPoint3dCollection(this IList<Autodesk.Revit.DB.XYZ> rvtPoints)
        {
            Point3dCollection cadPoints = null;
            // A null or empty input yields null rather than an empty collection, so callers must
            // check for null.
            if (rvtPoints == null || rvtPoints.Count==0)
                return cadPoints;

            cadPoints = new Point3dCollection();
            foreach (Autodesk.Revit.DB.XYZ pt in rvtPoints)
            {
                cadPoints.Add(ToCadPoint3d(pt));
            }

            return cadPoints;
        }

        public static Vector2d ToCadVector2d(this Autodesk.Revit.DB.UV rvtVec2d)
        {
            return new Vector2d(rvtVec2d.U, rvtVec2d.V);
        }

        public static Autodesk.Revit.DB.UV ToRvtVector2d(this Vector2d cadVec2d)
        {
            return new Autodesk.Revit.DB.UV(cadVec2d.X, cadVec2d.Y);
        }

        public static Vector3d ToCadVector3d(this Autodesk.Revit.DB.XYZ rvtVec3d)
        {
            return new Vector3d(rvtVec3d.X, rvtVec3d.Y, rvtVec3d.Z);
        }

        public static Autodesk.Revit.DB.XYZ ToRvtVector3d(this Vector3d cadVec3d)
        {
            return new Autodesk.Revit.DB.XYZ(cadVec3d.X, cadVec3d.Y, cadVec3d.Z);
        }

        public static Plane ToCadPlane(this Autodesk.Revit.DB.Plane rvtPlane)
        {
            return new Plane(ToCadPoint3d(rvtPlane.Origin),ToCadVector3d(rvtPlane.Normal) );
        }

        public static Autodesk.Revit.DB.Plane ToRvtPlane(this Plane cadPlane)
        {
            // The Revit Plane constructor used here takes the normal first and the origin second,
            // the reverse of the AutoCAD order above.
            return new Autodesk.Revit.DB.Plane(ToRvtVector3d(cadPlane.Normal), ToRvtPoint3d(cadPlane.PointOnPlane));
        }

        public static Matrix3d ToCadMatrix3d(this Autodesk.Revit.DB.Transform rvtMat3d)
        {
            // A null transform maps to the identity matrix instead of throwing.
            if (rvtMat3d == null)
                return Matrix3d.Identity;
            Autodesk.Revit.DB.XYZ vx = rvtMat3d.BasisX;
            Autodesk.Revit.DB.XYZ vy = rvtMat3d.BasisY;
            Autodesk.Revit.DB.XYZ vz = rvtMat3d.BasisZ;
            Autodesk.Revit.DB.XYZ ot = rvtMat3d.Origin;
            // The array is a row-major 4x4 matrix. Each row holds the X, Y or Z components of the
            // three basis vectors and then the origin, so the columns are BasisX, BasisY, BasisZ
            // and the translation. For example, an identity basis with origin (5,0,0) gives a
            // first row of 1, 0, 0, 5.
            double[] values = { vx[0], vy[0], vz[0], ot[0], vx[1], vy[1], vz[1], ot[1], vx[2], vy[2], vz[2], ot[2], 0.0, 0.0, 0.0, 1.0 };
            return new Matrix3d(values);
        }

        public static Autodesk.Revit.DB.Transform ToRvtMatrix3d(this Matrix3d cadMat3d)
        {
            // Starts from identity and overwrites all four parts, reading matrix columns 0 to 3
            // back as BasisX, BasisY, BasisZ and Origin, the inverse of the layout in
            // ToCadMatrix3d.
            Autodesk.Revit.DB.Transform rvtMat3d = Autodesk.Revit.DB.Transform.Identity;
            rvtMat3d.BasisX = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 0], cadMat3d[1, 0], cadMat3d[2, 0]);
            rvtMat3d.BasisY = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 1], cadMat3d[1, 1], cadMat3d[2, 1]);
            rvtMat3d.BasisZ = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 2], cadMat3d[1, 2], cadMat3d[2, 2]);
            rvtMat3d.Origin = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 3], cadMat3d[1, 3], cadMat3d[2, 3]);
            return rvtMat3d;
        }

        public static Extents3d ToCadBoundingBox(this Autodesk.Revit.DB.BoundingBoxXYZ rvtExtent)
        {
            Extents3d cadExtent=new Extents3d();
            // A null box yields a default Extents3d with no points added.
            if (rvtExtent == null)
                return cadExtent;
            cadExtent.AddPoint(ToCadPoint3d(rvtExtent.Min));
            cadExtent.AddPoint(ToCadPoint3d(rvtExtent.Max));

            return cadExtent;
        }

        public static Autodesk.AutoCAD.Geometry.Curve3d ToCadCurve3d(this Autodesk.Revit.DB.Curve rvtCurve)
        {
            Autodesk.AutoCAD.Geometry.Curve3d cadCurve = null;
            // Matching is on the exact runtime class name, so subclasses and other curve types
            // fall through and return null.
            string type = rvtCurve.GetType().Name;
            if (type.Equals("Line"))
            {
                Autodesk.Revit.DB.Line line = rvtCurve as Autodesk.Revit.DB.Line;
                // Only bound lines convert; an unbound line leaves the result null.
                if (line.IsBound)
                {
                    Point3d st = ToCadPoint3d(rvtCurve.GetEndPoint(0));
                    Point3d ed = ToCadPoint3d(rvtCurve.GetEndPoint(1));
                    cadCurve = new LineSegment3d(st, ed);
                }
            }
            else if (type.Equals("Arc"))
            {
                Autodesk.Revit.DB.Arc arc = rvtCurve as Autodesk.Revit.DB.Arc;
                // An unbound arc is a full circle and is rebuilt from its center, normal and
                // radius; a bound arc is rebuilt through three points.
                if (!arc.IsBound)
                {
                    Point3d center = ToCadPoint3d(arc.Center);
                    Vector3d normal = ToCadVector3d(arc.Normal);
                    double radius = arc.Radius;
                    cadCurve = new CircularArc3d(center, normal, radius);
                }
                else
                { 
                    Point3d st = ToCadPoint3d(rvtCurve.GetEndPoint(0));
                    Point3d ed = ToCadPoint3d(rvtCurve.GetEndPoint(1));
                    // The third point comes from the midpoint of the raw parameter range; for
                    // example, end parameters 0 and π give π/2. Evaluate is called with normalized
                    // false, so that value is read as a raw parameter.
                    double param = (arc.GetEndParameter(0) + arc.GetEndParameter(1))/2;
                    Autodesk.Revit.DB.XYZ pt = arc.Evaluate(param,false);
                    Point3d middle = ToCadPoint3d(pt);
                    cadCurve = new CircularArc3d(st,middle, ed);
                }
            }
            else if (type.Equals("NurbSpline"))
            {
                Autodesk.Revit.DB.NurbSpline nurb = rvtCurve as Autodesk.Revit.DB.NurbSpline;

                IList<Autodesk.Revit.DB.XYZ> controlPoints = nurb.CtrlPoints;
                int degree = nurb.Degree;
                Autodesk.Revit.DB.DoubleArray knots = nurb.Knots;
                Autodesk.Revit.DB.DoubleArray weights = nurb.Weights;
                bool rational = nurb.isRational;
                bool closed = nurb.isClosed;

                DoubleCollection cDoubleCol = new DoubleCollection();
                KnotCollection kncol = new KnotCollection();
                // Knots, control points and weights are copied element by element into AutoCAD
                // collections, keeping their order.
                foreach (double dou in knots)
                {
                    kncol.Add(dou);
                    cDoubleCol.Add(dou);
                }
                Point3dCollection cadCtrPoints = new Point3dCollection();
                foreach (Autodesk.Revit.DB.XYZ xyz in controlPoints)
                {
                    cadCtrPoints.Add(ToCadPoint3d(xyz));
                }
                DoubleCollection cadWeights = new DoubleCollection();
                foreach (double dou in weights)
                {
                    cadWeights.Add(dou);
                }
                // Rational splines pass the weights explicitly; non-rational ones use the overload
                // without weights.
                if (rational)

                    cadCurve = new NurbCurve3d(degree, kncol, cadCtrPoints, cadWeights, false);
                else
                    cadCurve = new NurbCurve3d(degree, kncol, cadCtrPoints, rational);

            }
            else if (type.Equals("Ellipse "))
            {
                Autodesk.Revit.DB.Ellipse ellipse = rvtCurve as Autodesk.Revit.DB.Ellipse;

                Autodesk.Revit.DB.XYZ center = ellipse.Center;
                Autodesk.Revit.DB.XYZ xDirection = ellipse.XDirection;
                double radiusX = ellipse.RadiusX;
                double radiusY = ellipse.RadiusY;
                bool isBound = ellipse.IsBound;

            }
            
            return cadCurve;
        }

        public static Autodesk.Revit.DB.Curve ToRvtCurve3d(this Autodesk.AutoCAD.Geometry.Curve3d cadCurve)
        {
            Autodesk.Revit.DB.Curve rvtCurve = null;
            string type = cadCurve.GetType().Name;
            // Dispatches on the exact class name, as ToCadCurve3d does; unmatched types return
            // null.
            if (type.Equals("LineSegment3d"))
            {
                Autodesk.AutoCAD.Geometry.LineSegment3d cadLine = cadCurve as Autodesk.AutoCAD.Geometry.LineSegment3d;
                rvtCurve = Autodesk.Revit.DB.Line.CreateBound(ToRvtPoint3d(cadLine.StartPoint), ToRvtPoint3d(cadLine.EndPoint));
            }
            else if (type.Equals("CircularArc3d"))
            {
                Autodesk.AutoCAD.Geometry.CircularArc3d cadArc = cadCurve as Autodesk.AutoCAD.Geometry.CircularArc3d;

                // The arc's plane is built from its normal and center, and the AutoCAD start and
                // end angles are passed unchanged as the Revit arc's angles on that plane.
                Autodesk.Revit.DB.Plane plane = new Autodesk.Revit.DB.Plane(ToRvtVector3d(cadArc.Normal), ToRvtPoint3d(cadArc.Center));
                rvtCurve = Autodesk.Revit.DB.Arc.Create(plane, cadArc.Radius, cadArc.StartAngle, cadArc.EndAngle);
            }
            else if (type.Equals("NurbCurve3d"))
            {
                Autodesk.AutoCAD.Geometry.NurbCurve3d spline = cadCurve as Autodesk.AutoCAD.Geometry.NurbCurve3d;

                int degree = spline.Degree;
                // Only splines of degree 3 or higher are converted; lower degrees return null.
                if (degree >= 3)
                {
                    List<Autodesk.Revit.DB.XYZ> controlPoints = new List<Autodesk.Revit.DB.XYZ>();
                    for (int i = 0; i < spline.NumberOfControlPoints; i++)
                    {
                        controlPoints.Add(ToRvtPoint3d(spline.ControlPointAt(i)));
                    }
                    List<double> weights = new List<double>();
                    for (int i = 0; i < spline.NumWeights; i++)
                    {
                        weights.Add(spline.GetWeightAt(i));
                    }
                    List<double> knots = new List<double>();
                    for (int i = 0; i < spline.NumberOfKnots; i++)
                    {
                        knots.Add(spline.KnotAt(i));
                    }
                    bool closed = spline.IsClosed();
                    bool rational = spline.IsRational;

                    // Control points, weights and knots are passed in the same index order they
                    // were read, together with the source spline's closed and rational flags.
                    rvtCurve = Autodesk.Revit.DB.NurbSpline.Create(controlPoints, weights, knots, degree, closed, rational);
                }
            }
            return rvtCurve;
        }

        /// <summary>
        /// Parses a point by dropping the first character and the last two, then splitting the rest
        /// on commas; for example, "(1,2,3) " with a trailing space becomes "1,2,3". Values beyond
        /// the third are ignored. A null string, one shorter than two characters, fewer than three
        /// parts or a non-number throws inside the try, and the method returns null.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ ToRvtPoint3d(this string str)
        {
            Autodesk.Revit.DB.XYZ pt = null;
            try
            {
                str = str.Remove(str.Length - 2);
                str = str.Remove(0, 1);
                string[] arrPt = str.Split(',');

                pt = new Autodesk.Revit.DB.XYZ(double.Parse(arrPt[0]), double.Parse(arrPt[1]), double.Parse(arrPt[2]));
            }
            catch (Exception)
            { }
            return pt;
        }

    }
}
