/*
 * Holds tolerances and unit constants, plus helpers for tolerant double comparison, foot-to-meter
 * conversion, rounding and the angle of a line in the XY plane. IsAlmostEqual is relative, scaled
 * by the size of its operands. IsAlmostZero, IsGreater, IsLess and CompareValue use the absolute
 * Eps instead. Both line-angle methods fold each direction into [0, π), so a line and its reverse
 * give the same angle.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public static class MathUtil
    {
        public const double Eps = 1e-6;
        public const double DoorElevEps = 0.001;
        /// <summary>
        /// π/1800 radians, a tenth of a degree.
        /// </summary>
        public const double AngleEps = 0.0017453292519943296;
        public const double PI = 3.141592653589793;
        public const double TwoPI = 6.283185307179586;
        /// <summary>
        /// Millimeters per foot.
        /// </summary>
        public const double LinearScale = 304.8;
        public const double FinishFaceOffset = 3.221344090879265e-07;
        public const double UpAndDownFaceCompare = 0.00001;

        public static double FeetConvert2Meter(double argu)
        {
            // Feet to millimeters, then to meters: 10 ft gives 3048 mm, then 3.048 m.
            return argu * MathUtil.LinearScale / 1000;
        }


        /// <param name="d1">first number</param>
        /// <param name="d2">second number</param>
        public static double Average(double d1, double d2)
        {
            return (d1 + d2) / 2;
        }

        /// <summary>
        /// angle from one line to another line.
        /// </summary>
        /// <param name="oSrcLine">first line</param>
        /// <param name="oDesLine">second line</param>
        public static double GetTwoLineAngle(Line oSrcLine, Line oDesLine)
        {
            // Returns the destination's XY angle minus the source's, each folded into [0, π) with
            // Z ignored, so the result lies in (−π, π); null for either line returns 0. A
            // horizontal source and a destination from (0,0) to (1,1) give π/4, and reversing the
            // destination gives the same.
            if (oSrcLine == null || oDesLine == null)
            {
                return 0.0;
            }

            XYZ oSrcStart = oSrcLine.GetEndPoint(0);
            XYZ oSrcEnd = oSrcLine.GetEndPoint(1);

            XYZ oDstStart = oDesLine.GetEndPoint(0);
            XYZ oDstEnd = oDesLine.GetEndPoint(1);

            double dSrcAngle = Double.MinValue;
            double dDstAngle = Double.MinValue;

            // Almost-equal X counts as vertical, which avoids dividing by zero. Because the test
            // is relative, X values of 1000 and 1000.0005 also count, since 0.0005 ≤ 2000.0005 ×
            // 1e-6.
            if (MathUtil.IsAlmostEqual(oSrcStart.X, oSrcEnd.X))
            {
                dSrcAngle = MathUtil.PI / 2;
            }
            else
            {
                // Atan returns values in (−π/2, π/2), and adding π to negatives maps them into [0,
                // π).
                dSrcAngle = Math.Atan((oSrcEnd.Y - oSrcStart.Y) / (oSrcEnd.X - oSrcStart.X));
                if (dSrcAngle < 0)
                {
                    dSrcAngle += MathUtil.PI;
                }
                if (dSrcAngle > MathUtil.PI)
                {
                    dSrcAngle -= MathUtil.PI;
                }

                // A slope such as −1e-7 gives an angle just below π after the shift; snapping it
                // to 0 makes near-horizontal lines read 0 whichever way they tilt.
                if (Math.Abs(dSrcAngle - MathUtil.PI) < MathUtil.UpAndDownFaceCompare)
                {
                    dSrcAngle = 0;
                }
            }

            if (MathUtil.IsAlmostEqual(oDstStart.X, oDstEnd.X))
            {
                dDstAngle = MathUtil.PI / 2;
            }
            else
            {
                dDstAngle = Math.Atan((oDstEnd.Y - oDstStart.Y) / (oDstEnd.X - oDstStart.X));
                if (dDstAngle < 0)
                {
                    dDstAngle += MathUtil.PI;
                }
                if (dDstAngle > MathUtil.PI)
                {
                    dDstAngle -= MathUtil.PI;
                }

                if (Math.Abs(dDstAngle - MathUtil.PI) < MathUtil.UpAndDownFaceCompare)
                {
                    dDstAngle = 0;
                }
            }

            return dDstAngle - dSrcAngle;
        }

        /// <summary>
        /// Get the rotation from one line to X axis
        /// </summary>
        public static double GetLineRotationAngle(Line oLine)
        {
            // Null returns 0. The folding matches GetTwoLineAngle but without the snap near π: a
            // line from (0,0) to (−1,1) has slope −1, Atan gives −π/4, and the result is 3π/4.
            if (oLine == null)
            {
                return 0.0;
            }

            XYZ start = oLine.GetEndPoint(0);
            XYZ end = oLine.GetEndPoint(1);

            double angle = Double.MinValue;

            if (MathUtil.IsAlmostEqual(start.X, end.X))
            {
                angle = MathUtil.PI / 2;
            }
            else
            {
                angle = Math.Atan((end.Y - start.Y) / (end.X - start.X));
                if (angle < 0)
                {
                    angle += MathUtil.PI;
                }
                if (angle > MathUtil.PI)
                {
                    angle -= MathUtil.PI;
                }
            }

            return angle;
        } 

        /// <summary>
        /// two double alomst equal?
        /// using the minimum precision, return ture if A and B are 
        /// almost equal and false otherwise
        /// </summary>
        /// <param name="d1">first number</param>
        /// <param name="d2">second number</param>
        /// <param name="dEps">precision</param>
        public static bool IsAlmostEqual(this double d1, double d2, double dEps = Eps)
        {
            // Magnitudes summing below dEps count as equal, e.g. 0 and 1e-7. Otherwise the allowed
            // gap is dEps times that sum: 1000 and 1000.001 differ by 0.001 ≤ 2000.001 × 1e-6 and
            // are equal, while 1 and 1.00001 (gap 1e-5 > 2.00001e-6) are not.
            double dTemp = Math.Abs(d1) + Math.Abs(d2);

	        if(dTemp < dEps)
            {
                return true;
            }

	        return Math.Abs(d1 - d2) <= dTemp*dEps;
        }

        /// <summary>
        /// is the double arguments alomst zero?
        /// return false if arguments doesn't equal zero,
        /// and true if alomst equal.
        /// </summary>
        public static bool IsAlmostZero(double dd)
        {
            return Math.Abs(dd) <= Eps;
        }

        /// <summary>
        /// is the first double argument greater than the second argument?
        /// </summary>
        public static bool IsGreater(double d1, double d2)
        {
            // Absolute margin: d1 must exceed d2 by more than Eps, so 1.0000005 is not greater
            // than 1.
            return (d1 - d2) > Eps;
        }

        public static bool IsGraterAndEqual(double d1, double d2)
        {
            // The greater test uses the absolute Eps but the equality test is relative, so for
            // large values a gap bigger than Eps can still pass through the equality branch.
            return IsGreater(d1, d2) || IsAlmostEqual(d1, d2, Eps);
        }

        public static bool IsLess(double d1, double d2)
        {
            return (d2 - d1) > Eps;
        }

        public static bool IsLessAndEqual(double d1, double d2)
        {
            return IsLess(d1, d2) || IsAlmostEqual(d1, d2, Eps);
        }

        public static int CompareValue(double a, double b)
        {
            // Returns −1, 0 or 1, with 0 whenever the values differ by strictly less than the
            // absolute Eps, e.g. 1 and 1.0000005.
            if (a < b)
            {
                if (b - a < Eps)
                    return 0;
                else
                    return -1;
            }
            else
            {
                if (a - b < Eps)
                    return 0;
                else
                    return 1;
            }
        }

        public static double GetLessPrecisionValue(double value)
        {
            // Math.Round without a mode rounds midpoints to even; this keeps 3 decimal places,
            // while GetPrecisionValue keeps 8.
            return Math.Round(value, 3);
        }

        public static double GetPrecisionValue(double value)
        {
            return Math.Round(value, 8);
        }
    }
}
