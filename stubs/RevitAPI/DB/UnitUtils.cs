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

        public static double Convert(double value, ForgeTypeId currentUnit, ForgeTypeId desiredUnit)
        {
            return ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnit), desiredUnit);
        }

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * PerFoot(unitTypeId);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / PerFoot(unitTypeId);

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

        private static double PerFoot(ForgeTypeId unit)
        {
            if (unit == UnitTypeId.Feet) return 1.0;
            if (unit == UnitTypeId.Meters) return 0.3048;
            if (unit == UnitTypeId.Millimeters) return 304.8;
            throw new ArgumentException("Unsupported unit " + unit);
        }
    }
}
