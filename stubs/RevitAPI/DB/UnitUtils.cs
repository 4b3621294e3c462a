// Part of the stand-in for the host's API (Autodesk Revit): unit conversion; the internal length unit is the foot.
using System;

namespace Autodesk.Revit.DB
{
    public static class UnitUtils
    {
        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit)
        {
            return ConvertFromInternalUnits(ConvertToInternalUnits(value, currentDisplayUnit), desiredDisplayUnit);
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => value * PerFoot(displayUnit);

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => value / PerFoot(displayUnit);

        /// <summary>How many of the unit make one foot.</summary>
        private static double PerFoot(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET: return 1.0;
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                default: throw new ArgumentException("Unsupported display unit " + unit);
            }
        }
    }
}
