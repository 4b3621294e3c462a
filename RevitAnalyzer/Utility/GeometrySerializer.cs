/*
 * Turns Revit geometry into text and back: points, point lists, transforms, bounding boxes,
 * curves, curve loops and lists of either. A point is written with XYZ.ToString and read back by
 * splitting on commas. Every composite value is a JSON array of strings built with
 * JavaScriptSerializer, and its elements are themselves serialized parts, so a list of curve loops
 * nests curve field arrays inside loop arrays inside the list array. Each Serialize method returns
 * an empty string for null input, and each Deserialize method returns null for null or empty text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Web.Script.Serialization;
using System.Collections;

namespace RevitAnalyzer.Utility
{
    public class GeometrySerializer
    {
        /// <summary>
        /// The output must stay in the parenthesised, comma-separated form that DeserializePoint
        /// splits apart, because every other method here stores points through this one.
        /// </summary>
        public static string SerializePoint(XYZ pt)
        {
            if (pt == null)
                return string.Empty;
            return pt.ToString();
        }

        /// <summary>
        /// Returns null unless the text splits into exactly three comma-separated parts and each
        /// part parses as a double.
        /// </summary>
        public static XYZ DeserializePoint(string pointDesc)
        {
            if (!string.IsNullOrEmpty(pointDesc))
            {
                //"(600, 3500, 0)"
                var values = pointDesc.Split(',');
                // For "(600, 3500, 0)" the parts are "(600", " 3500" and " 0)". Trimming '(' from
                // the first part and ')' from the last leaves text that Double.TryParse accepts,
                // because it ignores surrounding whitespace.
                if (values.Count() == 3)
                {
                    char[] charsToTrim = { '(', ')' };
                    double x = 0;
                    if (!Double.TryParse(values[0].TrimStart(charsToTrim), out x))
                        return null;
                    double y = 0;
                    if (!Double.TryParse(values[1], out y))
                        return null;
                    double z = 0;
                    if (!Double.TryParse(values[2].TrimEnd(charsToTrim), out z))
                        return null;
                    return new XYZ(x, y, z);
                }
            }
            return null;
        }

        /// <summary>
        /// Each point becomes its own string inside a JSON array; a null point is written as an
        /// empty string element.
        /// </summary>
        public static string SerializePoints(IList<XYZ> points)
        {
            if (points == null)
                return string.Empty;

            // The serializer quotes and escapes each point string, so the commas inside a point do
            // not split the outer array.
            JavaScriptSerializer ser = new JavaScriptSerializer();
            List<string> pntStrings = new List<string>();
            foreach (var pt in points)
            {
                pntStrings.Add(SerializePoint(pt));
            }
            return ser.Serialize(pntStrings);
        }

        /// <summary>
        /// Elements that fail to parse become null entries instead of being dropped, so the result
        /// keeps the input's count and order, and callers may receive nulls.
        /// </summary>
        public static IList<XYZ> DeserializePoints(string pointDesc)
        {
            if (!string.IsNullOrEmpty(pointDesc))
            {
                var ser = new JavaScriptSerializer();
                var values = ser.Deserialize<List<string>>(pointDesc);
                IList<XYZ> result = new List<XYZ>();
                foreach (var val in values)
                {
                    result.Add(DeserializePoint(val));
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// The four vectors are stored in the fixed order BasisX, BasisY, BasisZ, Origin.
        /// DeserializeTransform reads them back by index 0 to 3, so this order must not change.
        /// </summary>
        public static string SerializeTransform(Transform mat)
        {
            if (mat == null)
                return string.Empty;

            #region serialize the basis
            //the basis
            string basisX = SerializePoint(mat.BasisX);
            string basisY = SerializePoint(mat.BasisY);
            string basisZ = SerializePoint(mat.BasisZ);
            string origin = SerializePoint(mat.Origin);
            #endregion

            #region return the serialized string
            var values = new List<string>(4);
            values.Add(basisX);
            values.Add(basisY);
            values.Add(basisZ);
            values.Add(origin);
            var ser = new JavaScriptSerializer();
            return ser.Serialize(values);
            #endregion
        }

        /// <summary>
        /// Returns null unless the JSON array has exactly four elements.
        /// </summary>
        public static Transform DeserializeTransform(string matDesc)
        {
            if (!string.IsNullOrEmpty(matDesc))
            {
                var ser = new JavaScriptSerializer();
                var values = ser.Deserialize<List<string>>(matDesc);
                if (values != null && values.Count == 4)
                {
                    var basisX = DeserializePoint(values[0]);
                    var basisY = DeserializePoint(values[1]);
                    var basisZ = DeserializePoint(values[2]);
                    var origin = DeserializePoint(values[3]);

                    // Starting from Transform.Identity and then replacing all four vectors means
                    // no identity value survives in the result.
                    Transform result = Transform.Identity;
                    result.BasisX = basisX;
                    result.BasisY = basisY;
                    result.BasisZ = basisZ;
                    result.Origin = origin;
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Only Max and Min are written, in that order; index 0 is read back as Max and index 1 as
        /// Min. Any other box property keeps its default after DeserializeBoundingBoxXYZ.
        /// </summary>
        public static string SerializeBoundingBoxXYZ(BoundingBoxXYZ boundingBox)
        {
            if (boundingBox == null)
                return string.Empty;

            var max = SerializePoint(boundingBox.Max);
            var min = SerializePoint(boundingBox.Min);

            var values = new List<string>(2);
            values.Add(max);
            values.Add(min);

            var ser = new JavaScriptSerializer();
            return ser.Serialize(values);
        }

        /// <summary>
        /// Returns null when the array does not have exactly two elements or when either corner
        /// fails to parse.
        /// </summary>
        public static BoundingBoxXYZ DeserializeBoundingBoxXYZ(string boxDesc)
        {
            if (!string.IsNullOrEmpty(boxDesc))
            {
                var ser = new JavaScriptSerializer();
                var values = ser.Deserialize<List<string>>(boxDesc);
                if (values != null && values.Count == 2)
                {
                    var max = DeserializePoint(values[0]);
                    if (max == null)
                        return null;
                    var min = DeserializePoint(values[1]);
                    if (min == null)
                        return null;
                    // The object initializer sets Max and Min on a default-constructed box.
                    return new BoundingBoxXYZ() { Max = max, Min = min };
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the exact runtime class name, so only Line, Arc, NurbSpline, HermiteSpline
        /// and Ellipse are encoded. Any other class name returns an empty string, which the list
        /// and loop serializers then skip. In every encoded curve the first element is this name,
        /// and DeserializeCurve uses it to choose the parser.
        /// </summary>
        public static string SerializeCurve(Curve curve)
        {
            if ((null == curve))
                return string.Empty;

            string name = curve.GetType().Name;

            if (name.CompareTo("Line") == 0 )//Line
            {
                Line line = curve as Line;
                // Layout is [name, start point, end point].
                var values = new List<string>();
                values.Add(name);
                values.Add(SerializePoint(line.GetEndPoint(0)));
                values.Add(SerializePoint(line.GetEndPoint(1)));

                var ser = new JavaScriptSerializer();
                return ser.Serialize(values);
            }
            else if (name.CompareTo("Arc") == 0)//Arc
            {
                Arc arc = curve as Arc;
                var values = new List<string>();
                values.Add(name);
                // The IsBound text at index 1 decides the layout. A bound arc stores its start,
                // its end and a point at the middle parameter, the three points Arc.Create needs
                // when reading it back. An unbound arc stores its center, normal and radius.
                values.Add(arc.IsBound.ToString());

                if (arc.IsBound)
                {
                    // Averaging the end parameters gives the middle by parameter: for ends 0 and π
                    // the point is evaluated at π/2. Passing false to Evaluate means this raw
                    // parameter is used rather than a 0-to-1 normalized one.
                    var midParams = (arc.GetEndParameter(0) + arc.GetEndParameter(1)) / 2;
                    var midPoint = arc.Evaluate(midParams, false);

                    values.Add(SerializePoint(arc.GetEndPoint(0)));
                    values.Add(SerializePoint(arc.GetEndPoint(1)));
                    values.Add(SerializePoint(midPoint));
                }
                else
                {
                    // Unbound layout is [name, "False", center, normal, radius], read back from
                    // indices 2, 3 and 4.
                    values.Add(SerializePoint(arc.Center));
                    values.Add(SerializePoint(arc.Normal));
                    values.Add(arc.Radius.ToString());
                }
                var ser = new JavaScriptSerializer();
                return ser.Serialize(values);
            }
            else if (name.CompareTo("NurbSpline") == 0)
            {
                var ser = new JavaScriptSerializer();
                var nurbCurve = curve as NurbSpline;

                // Layout is [name, control points, weights, knots, degree, isClosed, isRational].
                // DeserializeCurve reads these from indices 1 to 6.
                var controlPoints = nurbCurve.CtrlPoints;
                var weights = nurbCurve.Weights;
                var knots = nurbCurve.Knots;
                var degree = nurbCurve.Degree;
                var isClosed = nurbCurve.isClosed;
                var isRational = nurbCurve.isRational;
                var values = new List<string>();
                values.Add(name);
                values.Add(SerializePoints(controlPoints));

                // Weights and knots go into their own JSON arrays of strings, which are then
                // stored as single strings inside the outer array.
                var doubleWeightValues = new List<string>();
                foreach (var weight in weights)
                {
                    doubleWeightValues.Add(weight.ToString());
                }
                values.Add(ser.Serialize(doubleWeightValues));

                var doubleKnotValues = new List<string>();
                foreach (var knot in knots)
                {
                    doubleKnotValues.Add(knot.ToString());
                }
                values.Add(ser.Serialize(doubleKnotValues));

                values.Add(degree.ToString());
                values.Add(isClosed.ToString());
                values.Add(isRational.ToString());

                return ser.Serialize(values);
            }
            else if (name.CompareTo("HermiteSpline") == 0)
            {
                var ser = new JavaScriptSerializer();
                var hermiteCurve = curve as HermiteSpline;
                var values = new List<string>();
                // Layout is [name, control points, IsPeriodic]. Only the points and the periodic
                // flag are written, so those are all that HermiteSpline.Create receives when
                // reading back.
                var controlPoints = hermiteCurve.ControlPoints;
                var isPeriodic = hermiteCurve.IsPeriodic;
                values.Add(name);
                values.Add(SerializePoints(controlPoints));
                values.Add(isPeriodic.ToString());

                return ser.Serialize(values);
            }
            else if (name.CompareTo("Ellipse") == 0)
            {
                var ser = new JavaScriptSerializer();
                var ellipse = curve as Ellipse;
                var values = new List<string>();
                // Layout is [name, center, RadiusX, RadiusY, XDirection, YDirection, start
                // parameter, end parameter], read back from indices 1 to 7.
                var center = ellipse.Center;
                var radiusX = ellipse.RadiusX;
                var radiusY = ellipse.RadiusY;
                var xDir = ellipse.XDirection;
                var yDir = ellipse.YDirection;

                values.Add(name);
                values.Add(SerializePoint(center));
                values.Add(radiusX.ToString());
                values.Add(radiusY.ToString());
                values.Add(SerializePoint(xDir));
                values.Add(SerializePoint(yDir));
                values.Add(ellipse.GetEndParameter(0).ToString());
                values.Add(ellipse.GetEndParameter(1).ToString());
                return ser.Serialize(values);
            }
            else
            {
                // An unsupported curve type yields an empty string, not an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the type name at index 0 and rebuilds the curve with the matching Revit factory;
        /// an unknown name returns null. The Line and Arc branches have no try/catch, so a short
        /// array or a bad value there lets the exception propagate. The NurbSpline, HermiteSpline
        /// and Ellipse branches turn any exception into null.
        /// </summary>
        public static Curve DeserializeCurve(string curveDesc)
        {
            if (!string.IsNullOrEmpty(curveDesc))
            {
                var ser = new JavaScriptSerializer();
                var values = ser.Deserialize<List<string>>(curveDesc);
                if (values != null && values.Count > 0)
                {
                    string name = values[0];
                    if (name.CompareTo("Line") == 0)
                    {
                        // Indices 1 and 2 hold the start and end points written by SerializeCurve.
                        return Line.CreateBound(DeserializePoint(values[1]), DeserializePoint(values[2]));
                    }
                    else if (name.CompareTo("Arc") == 0)
                    {
                        Arc arc = null;
                        // Convert.ToBoolean accepts the "True" and "False" text produced by
                        // bool.ToString.
                        bool isBound = Convert.ToBoolean(values[1]);
                        if (isBound)
                        {
                            // The arguments are the start, the end, and then the point stored from
                            // the middle parameter.
                            arc = Arc.Create(DeserializePoint(values[2]), DeserializePoint(values[3]), DeserializePoint(values[4]));
                        }
                        else
                        {
                            // The stored normal (index 3) and center (index 2) are passed to
                            // CreatePlane in that order.
                            var plane = GLDRevitAPI.MultiVersionFunctions.CreatePlane(DeserializePoint(values[3]), DeserializePoint(values[2]));

                            // The stored radius is used, falling back to 0 when it does not parse.
                            // Parameters 0 to 2π give a full circle.
                            arc = Arc.Create(plane, GSerializer.DeserializDouble(values[4]), 0, 2 * Math.PI);
                        }
                        return arc;
                    }
                    else if (name.CompareTo("NurbSpline") == 0)
                    {
                        try
                        {
                            #region deserialize the values
                            // A weight or knot that fails to parse is dropped, which shortens its
                            // list. Any exception from the nested JSON, Boolean.Parse or
                            // NurbSpline.Create is caught below and returns null.
                            var controlPoints = DeserializePoints(values[1]);
                            var weightsVect = ser.Deserialize<List<string>>(values[2]);
                            IList<double> weights = new List<double>();
                            foreach (var weightText in weightsVect)
                            {
                                double weight = 0;
                                if (Double.TryParse(weightText, out weight))
                                    weights.Add(weight);
                            }
                            var knotsVect = ser.Deserialize<List<string>>(values[3]);
                            IList<double> knots = new List<double>();
                            foreach (var knotText in knotsVect)
                            {
                                double knot = 0;
                                if (Double.TryParse(knotText, out knot))
                                    knots.Add(knot);
                            }

                            // The degree falls back to 0 when its text does not parse.
                            int degree = 0;
                            Int32.TryParse(values[4], out degree);
                            bool isClosed = Boolean.Parse(values[5]);
                            bool isRational = Boolean.Parse(values[6]);
                            #endregion
                            return NurbSpline.Create(controlPoints, weights, knots, degree, isClosed, isRational);
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                    else if (name.CompareTo("HermiteSpline") == 0)
                    {
                        try
                        {
                            // Boolean.Parse throws on text other than True or False in any case,
                            // and the catch turns that into null.
                            var controlPoints = DeserializePoints(values[1]);
                            var isPeriodic = Boolean.Parse(values[2]);
                            return HermiteSpline.Create(controlPoints, isPeriodic);
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                    else if (name.CompareTo("Ellipse") == 0)
                    {
                        try
                        {
                            // Each number falls back to 0 when it fails to parse, and the value is
                            // still passed on to Ellipse.Create. Any exception raised there is
                            // caught below and becomes null.
                            XYZ center = DeserializePoint(values[1]);
                            double radiusX = 0;
                            Double.TryParse(values[2], out radiusX);
                            double radiusY = 0;
                            Double.TryParse(values[3], out radiusY);
                            XYZ xDir = DeserializePoint(values[4]);
                            XYZ yDir = DeserializePoint(values[5]);
                            double para1 = 0;
                            Double.TryParse(values[6], out para1);
                            double para2 = 0;
                            Double.TryParse(values[7], out para2);
                            Ellipse ellipse = Ellipse.Create(center, radiusX, radiusY,
                                xDir, yDir, para1, para2);
                            return ellipse;
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Encodes the curves in loop order. A null curve, or one that SerializeCurve cannot
        /// encode, is skipped, so the stored loop can hold fewer curves than the original. An empty
        /// loop gives an empty string.
        /// </summary>
        public static string SerializeCurveLoop(CurveLoop curveLoop)
        {
            if ((curveLoop == null) || (curveLoop.Count() == 0))
                return string.Empty;

            var curveDescs = new List<string>();
            // The enumerator yields the curves in their loop order, and that is the order the
            // descriptions are stored in.
            var iter = curveLoop.GetEnumerator();
            while (iter.MoveNext())
            {
                var curve = iter.Current;
                if (null != curve)
                {
                    var desc = SerializeCurve(curve);
                    if (!string.IsNullOrEmpty(desc))
                        curveDescs.Add(desc);
                }
            }
            var ser = new JavaScriptSerializer();
            return ser.Serialize(curveDescs);
        }

        /// <summary>
        /// Curves that come back null are dropped, and CurveLoop.Create receives the rest in their
        /// stored order.
        /// </summary>
        public static CurveLoop DeserializeCurveLoop(string curveLoopDesc)
        {
            if (string.IsNullOrEmpty(curveLoopDesc))
                return null;

            var ser = new JavaScriptSerializer();
            var curvesDesc = ser.Deserialize<List<string>>(curveLoopDesc);
            IList<Curve> curves = new List<Curve>();

            foreach (var curveDesc in curvesDesc)
            {
                var curve = DeserializeCurve(curveDesc);
                if (null != curve)
                {
                    curves.Add(curve);
                }
            }
            return CurveLoop.Create(curves);
        }

        /// <summary>
        /// Uses the same per-curve skipping as SerializeCurveLoop. A non-empty list made only of
        /// unsupported curves returns "[]", not an empty string.
        /// </summary>
        public static string SerializeCurveList(List<Curve> curves)
        {
            if (curves == null || curves.Count == 0)
                return string.Empty;

            var curvesDesc = new List<string>();
            foreach (var curve in curves)
            {
                var desc = SerializeCurve(curve);
                if (!string.IsNullOrEmpty(desc))
                    curvesDesc.Add(desc);
            }

            var ser = new JavaScriptSerializer();
            return ser.Serialize(curvesDesc);
        }

        /// <summary>
        /// Returns an empty list, not null, when every stored curve fails to rebuild; null comes
        /// from null or empty input.
        /// </summary>
        public static List<Curve> DeserializeCurveList(string curvesDesc)
        {
            if (string.IsNullOrEmpty(curvesDesc))
                return null;

            var ser = new JavaScriptSerializer();
            var curveDescs = ser.Deserialize<List<string>>(curvesDesc);
            var curves = new List<Curve>();

            foreach (var curveDesc in curveDescs)
            {
                var curve = DeserializeCurve(curveDesc);
                if (null != curve)
                {
                    curves.Add(curve);
                }
            }
            return curves;
        }


        /// <summary>
        /// Each element is a full SerializeCurveLoop string. Null or empty loops give empty
        /// descriptions and are skipped, so the stored loop count can be lower than the input's.
        /// </summary>
        public static string SerializeCurveLoopList(IList<CurveLoop> curveLoops)
        {
            if (curveLoops == null || curveLoops.Count == 0)
                return string.Empty;

            var curveLoopDescs = new List<string>();
            foreach (var loop in curveLoops)
            {
                var desc = SerializeCurveLoop(loop);
                if (!string.IsNullOrEmpty(desc))
                    curveLoopDescs.Add(desc);
            }

            var ser = new JavaScriptSerializer();
            return ser.Serialize(curveLoopDescs);
        }

        /// <summary>
        /// Loops that come back null are dropped, and the rest keep their stored order.
        /// </summary>
        public static IList<CurveLoop> DeserializeCurveLoopList(string curveLoopsDesc)
        {
            if (string.IsNullOrEmpty(curveLoopsDesc))
                return null;

            var ser = new JavaScriptSerializer();
            var curveLoopDescs = ser.Deserialize<List<string>>(curveLoopsDesc);
            IList<CurveLoop> loops = new List<CurveLoop>();

            foreach (var loopDesc in curveLoopDescs)
            {
                var loop = DeserializeCurveLoop(loopDesc);
                if (loop != null)
                {
                    loops.Add(loop);
                }
            }

            return loops;
        }
    }
}
