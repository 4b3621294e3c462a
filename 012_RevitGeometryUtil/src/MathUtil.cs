/*
 * Static tolerance comparisons for doubles, a unit scale, and angle helpers for lines viewed in
 * the XY plane. IsAlmostEqual uses a relative tolerance. IsGreater, IsLess, IsAlmostZero and
 * CompareValue use the absolute Eps.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public class MathUtil
    {
        public const double Eps = 0.000001;

        public const double DoorElevEps = 0.001;

        /// <summary>
        /// Multiplies by LinearScale and divides by 1000, so 1 becomes 0.3048.
        /// </summary>
        public static double InchConvert2Meter(double argu)
        {
            return (double)(argu * LinearScale / 1000);
        }

        public static double Average(double d1, double d2)
        {
            return (d1 + d2) / 2;
        }

        /// <summary>
        /// Folds each line's XY slope angle into [0, π), with vertical lines set to π/2, and
        /// returns the second angle minus the first, which lies in (−π, π). Example: (0,0)-(1,1)
        /// gives π/4 and (0,0)-(−1,1) gives atan(−1)+π = 3π/4, so the result is π/2. A null line
        /// gives 0.
        /// </summary>
        public static double GetTwoLineAngle(Line oSrcLine, Line oDesLine)
        {
            if (oSrcLine == null || oDesLine == null)
                return 0.0f;

            XYZ endPoint1 = oSrcLine.GetEndPoint(0);
            XYZ endPoint2 = oSrcLine.GetEndPoint(1);

            XYZ endPoint3 = oDesLine.GetEndPoint(0);
            XYZ endPoint4 = oDesLine.GetEndPoint(1);

            double AngA = double.MinValue;
            double AngB = double.MinValue;

            // The vertical test uses the relative tolerance, so with large coordinates a small X
            // difference counts as vertical.
            if (IsAlmostEqual(endPoint1.X, endPoint2.X, Eps))
            {
                AngA = Math.PI * 0.5;
            }
            else
            {
                AngA = Math.Atan((endPoint2.Y - endPoint1.Y) / (endPoint2.X - endPoint1.X));
                if (AngA < 0)
                    AngA = AngA + Math.PI;
                if (AngA > Math.PI)
                    AngA = AngA - Math.PI;
                // An angle within 1e-5 of π points almost the same way as 0, so it is snapped to
                // 0.
                if (Math.Abs(AngA - Math.PI) < UpAndDownFaceCompare)
                    AngA = 0;
            }

            if (IsAlmostEqual(endPoint3.X, endPoint4.X, Eps))
            {
                AngB = Math.PI * 0.5;
            }
            else
            {
                AngB = Math.Atan((endPoint4.Y - endPoint3.Y) / (endPoint4.X - endPoint3.X));
                if (AngB < 0)
                    AngB = AngB + Math.PI;
                if (AngB > Math.PI)
                    AngB = AngB - Math.PI;
                if (Math.Abs(AngB - Math.PI) < UpAndDownFaceCompare)
                    AngB = 0;
            }

            return AngB - AngA;
        }

        /// <summary>
        /// Folds the angle into [0, π) as GetTwoLineAngle does, but does not snap values near π to
        /// 0. A null line gives 0.
        /// </summary>
        public static double GetLineRotationAngle(Line oLine)
        {
            if (oLine == null)
                return 0.0f;

            XYZ endPoint1 = oLine.GetEndPoint(0);
            XYZ endPoint2 = oLine.GetEndPoint(1);

            double res = double.MinValue;

            if (IsAlmostEqual(endPoint1.X, endPoint2.X, Eps))
            {
                res = Math.PI * 0.5;
            }
            else
            {
                res = Math.Atan((endPoint2.Y - endPoint1.Y) / (endPoint2.X - endPoint1.X));
                if (res < 0)
                    res = res + Math.PI;
                if (res > Math.PI)
                    res = res - Math.PI;
            }

            return res;
        }

        /// <summary>
        /// The tolerance scales with magnitude. For example, 1000 and 1000.001 differ by 0.001,
        /// which is under 2000.001 × 1e-6 ≈ 0.002, so they count as equal. Two tiny values are
        /// equal as soon as their absolute sum is below dEps.
        /// </summary>
        public static bool IsAlmostEqual(double d1, double d2, double dEps = Eps)
        {
            double fuzzy = Math.Abs(d1) + Math.Abs(d2);

            if (fuzzy < dEps)
                return true;

            return Math.Abs(d1 - d2) <= fuzzy * dEps;
        }

        public static bool IsAlmostZero(double dd)
        {
            return Math.Abs(dd) <= Eps;
        }

        public static bool IsGreater(double d1, double d2)
        {
            return (d1 - d2) > Eps;
        }

        public static bool IsGraterAndEqual(double d1, double d2)
        {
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

        /// <summary>
        /// Returns 0 when the values differ by less than Eps, otherwise −1 or 1 by the sign of a −
        /// b. Unlike IsAlmostEqual, the tolerance does not grow with magnitude.
        /// </summary>
        public static int CompareValue(double a, double b)
        {
            if (a < b)
            {
                if ((b - a) < Eps)
                    return 0;
                else
                    return -1;
            }
            else
            {
                if ((a - b) < Eps)
                    return 0;
                else
                    return 1;
            }
        }

        public static double GetLessPrecisionValue(double value)
        {
            return Math.Round(value, 3);
        }

        public static double GetPrecisionValue(double value)
        {
            return Math.Round(value, 8);
        }

        public const double AngleEps = 0.0017453292519943296;
        public const double PI = Math.PI;
        public const double TwoPI = 2 * Math.PI;
        public const double LinearScale = 304.8;
        public const double FinishFaceOffset = 3.221344090879265e-07;
        public const double UpAndDownFaceCompare = 0.00001;
    }
}
