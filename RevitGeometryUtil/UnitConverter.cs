/*
 * Converts numbers between the internal values used with the Revit API and a chosen
 * DisplayUnitType. Both public methods turn the enum into a table name with UnitName. They then
 * either apply a temperature formula or scale by the factor ImperialDutRatio gives for that name,
 * multiplying on the way out and dividing on the way in. The two methods undo each other for every
 * name, so a value sent out and back returns to itself apart from floating-point rounding. No
 * state is kept, so calls may come in any order.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    /// <summary>
    /// Converts between internal values and display units; a unit the ratio table does not list
    /// falls to a ratio of 1, so its values pass through unchanged instead of failing.
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>
        /// Reciprocal of MathUtil.LinearScale, fixed at compile time; because C# copies const
        /// values into every assembly that reads them, changing LinearScale needs those assemblies
        /// rebuilt before they see the new Minimum.
        /// </summary>
        public const double Minimum = 1 / MathUtil.LinearScale;

        /// <summary>
        /// Internal value to display unit: multiplies by the unit's ratio, with temperatures
        /// handled as offsets. Example: 1.0 with the default DUT_MILLIMETERS gives 304.8.
        /// </summary>
        public static double CovertFromAPI(double value, DisplayUnitType unit = DisplayUnitType.DUT_MILLIMETERS)
        {
            // Turns the enum into the spelling that the ratio table and the temperature cases
            // match, for example DUT_METERS to "Meters".
            string to = UnitName(unit);
            switch (to)
            {
                // Internal temperatures are treated as kelvin here: scale by the 1.8 ratio, then
                // shift the zero. Example: 300 gives 300 * 1.8 - 459.67 = 80.33.
                case "Fahrenheit":
                    return value * ImperialDutRatio(to) - 459.67;
                // Celsius and kelvin degrees are the same size, so only the zero moves and the
                // table ratio is not read: 300 gives 26.85.
                case "Celsius":
                    return value - 273.15;
                // Every other name is a plain scale; the compound assignment only changes the
                // local copy of value. Example: 2.0 with DUT_METERS gives 2.0 * 0.3048 = 0.6096,
                // and a name the table lacks gives 2.0 back.
                default:
                    return value *= ImperialDutRatio(to);
            }
        }


        /// <summary>
        /// Display unit back to internal value, undoing CovertFromAPI case by case: temperatures
        /// reverse the offset, and other units divide by the same ratio. Example: 304.8 with the
        /// default DUT_MILLIMETERS gives 1.0.
        /// </summary>
        public static double CovertToAPI(double value, DisplayUnitType unit = DisplayUnitType.DUT_MILLIMETERS)
        {
            string from = UnitName(unit);
            switch (from)
            {
                // Adds the offset back before dividing, the reverse order of CovertFromAPI: 80.33
                // gives (80.33 + 459.67) / 1.8 = 300.
                case "Fahrenheit":
                    return (value + 459.67) / ImperialDutRatio(from);
                // Adds back the same 273.15 shift, so 26.85 returns to 300.
                case "Celsius":
                    return value + 273.15;
                // Every ratio in the table, including the fallback of 1, is non-zero, so this
                // never divides by zero; 0.6096 with DUT_METERS gives 2.0.
                default:
                    return value /= ImperialDutRatio(from);
            }
        }

        /// <summary>
        /// The unit's name as the ratio table spells it: DUT_CUBIC_METERS gives "CubicMeters".
        /// </summary>
        static string UnitName(DisplayUnitType unit)
        {
            // Substring(4) drops the first four characters, the DUT_ prefix in the names converted
            // here. Each underscore-separated word then keeps its first character as is and has
            // the rest lowercased by the current culture's casing rules, and the words are joined
            // with no separator. Example: DUT_US_GALLONS_PER_MINUTE gives "UsGallonsPerMinute". A
            // name under four characters, or one with an empty word from doubled or trailing
            // underscores, makes Substring throw ArgumentOutOfRangeException.
            return string.Concat(unit.ToString().Substring(4).Split('_').Select(w => w.Substring(0, 1) + w.Substring(1).ToLower()));
        }

        /// <summary>
        /// Display units per internal unit for a name built by UnitName. The match is an exact,
        /// case-sensitive string comparison, so any name not spelled exactly as a case here takes
        /// the default ratio of 1, including one differing only in letter case. Every ratio is
        /// positive, which keeps the division in CovertToAPI defined and the sign of converted
        /// values unchanged.
        /// </summary>
        static double ImperialDutRatio(string dut)
        {
            switch (dut)
            {
                case "Acres":
                    return 2.29568411386593e-05;
                case "Amperes":
                    return 1.0000000000000;
                case "Atmospheres":
                    return 3.23793722675857e-05;
                case "Bars":
                    return 3.28083989501312e-05;
                case "BritishThermalUnits":
                    return 8.80550918411529e-05;
                case "BritishThermalUnitsPerHour":
                    return 0.316998330628151;
                case "BritishThermalUnitsPerSecond":
                    return 8.80550918411529e-05;
                case "Calories":
                    return 0.0221895098882201;
                case "CaloriesPerSecond":
                    return 0.0221895098882201;
                case "Candelas":
                    return 1.0000000000000;
                case "CandelasPerSquareMeter":
                    return 10.7639104167097;
                case "CandlePower":
                    return 1.0000000000000;
                case "Celsius":
                    return 1.0000000000000;
                // Length ratios fit the foot as the internal unit: Feet is 1, Inches 12,
                // Centimeters 30.48 and Millimeters 304.8.
                case "Centimeters":
                    return 30.480000000000000;
                case "CentimetersPerMinute":
                    return 1828.8000000000000;
                case "Centipoises":
                    return 3280.83989501312;
                // Volume ratios are the length ratio cubed: 30.48 cubed is 28316.846592 cubic
                // centimeters per cubic foot.
                case "CubicCentimeters":
                    return 28316.846592000000;
                case "CubicFeet":
                    return 1.0000000000000;
                case "CubicFeetPerKip":
                    return 14593.9029372064;
                case "CubicFeetPerMinute":
                    return 60.000000000000000;
                case "CubicInches":
                    return 1728.0000000000000;
                case "CubicMeters":
                    return 0.028316846592000000;
                case "CubicMetersPerHour":
                    return 101.94064773120000;
                case "CubicMetersPerKilonewton":
                    return 92.90304;
                case "CubicMetersPerSecond":
                    return 0.028316846592000000;
                case "CubicMillimeters":
                    return 28316846.592000000;
                case "CubicYards":
                    return 0.037037037037037;
                case "CyclesPerSecond":
                    return 1.0000000000000;
                case "Dekanewtons":
                    return 0.030480000000000000;
                case "DekanewtonsPerMeter":
                    return 0.1;
                case "DekanewtonsPerSquareMeter":
                    return 0.328083989501312;
                case "DekanewtonMeters":
                    return 0.009290304;
                case "DekanewtonMetersPerMeter":
                    return 0.030480000000000000;
                // 57.2957795130823 is 180 / pi, so angles are held in radians: pi / 2 gives 90
                // degrees.
                case "Degrees":
                    return 57.2957795130823;
                case "Feet":
                    return 1.0000000000000;
                case "Inches":
                    return 12.000000000000000;
                // DegreesMinutes shares the Degrees ratio, so the result is plain decimal degrees;
                // no split into minutes happens here.
                case "DegreesMinutes":
                    return 57.2957795130823;
                // Used as the scale factor inside the Fahrenheit branches, which add or remove the
                // 459.67 offset around it.
                case "Fahrenheit":
                    return 1.8000000000000000;
                // A ratio of 1 leaves the value in decimal feet; nothing in this class splits it
                // into feet and inches.
                case "FeetFractionalInches":
                    return 1.0000000000000;
                case "FeetOfWater":
                    return 0.00109764531546318;
                case "FeetOfWaterPer100FT":
                    return 0.109761336731934;
                case "FeetPerKip":
                    return 14593.9029372064;
                case "FeetPerMinute":
                    return 60.000000000000000;
                case "FeetPerSecond":
                    return 1.0000000000000;
                case "Fixed":
                    return 1.0000000000000;
                case "Footcandles":
                    return 1.0000000387136;
                case "Footlamberts":
                    return 3.1415927449471;
                case "FractionalInches":
                    return 12.000000000000000;
                case "UsGallons":
                    return 7.48051905367236;
                case "UsGallonsPerHour":
                    return 26929.8685932205;
                case "UsGallonsPerMinute":
                    return 448.831143220342;
                case "General":
                    return 1.0000000000000;
                case "Hectares":
                    return 9.290304e-06;
                case "Hertz":
                    return 1.0000000000000;
                case "Horsepower":
                    return 0.00012458502883053;
                case "InchesOfMercury":
                    return 0.000968831370233344;
                case "InchesOfWater":
                    return 0.0131845358262865;
                case "InchesOfWaterPer100FT":
                    return 1.31845358262865;
                case "InverseDegreesCelsius":
                    return 1.0000000000000;
                case "InverseDegreesFahrenheit":
                    return 0.555555555555556;
                case "InverseKilonewtons":
                    return 3280.83989501312;
                case "InverseKips":
                    return 14593.9029372064;
                case "Joules":
                    return 0.09290304;
                // Kelvin passes through at ratio 1, matching the kelvin basis the Fahrenheit and
                // Celsius branches assume.
                case "Kelvin":
                    return 1.0000000000000;
                case "Kiloamperes":
                    return 0.0010000000000000000;
                case "Kilocalories":
                    return 2.21895098882201e-05;
                case "KilocaloriesPerSecond":
                    return 2.21895098882201e-05;
                case "KilogramsForce":
                    return 0.0310810655372411;
                case "KilogramsForcePerMeter":
                    return 0.101971999794098;
                case "KilogramsForcePerSquareMeter":
                    return 0.334553805098747;
                case "KilogramsPerCubicMeter":
                    return 35.3146667214886;
                case "KilogramForceMeters":
                    return 0.00947350877575109;
                case "KilogramForceMetersPerMeter":
                    return 0.0310810655372411;
                case "Kilonewtons":
                    return 0.0003048;
                case "KilonewtonsPerCubicMeter":
                    return 0.0107639104167097;
                case "KilonewtonsPerMeter":
                    return 0.0010000000000000000;
                case "KilonewtonsPerSquareMeter":
                    return 0.00328083989501312;
                case "KilonewtonMeters":
                    return 9.290304e-05;
                case "KilonewtonMetersPerDegree":
                    return 9.290304e-05;
                case "KilonewtonMetersPerDegreePerMeter":
                    return 0.0003048;
                case "KilonewtonMetersPerMeter":
                    return 0.0003048;
                case "Kilopascals":
                    return 0.00328083989501312;
                case "Kilovolts":
                    return 9.290304e-05;
                case "KilovoltAmperes":
                    return 9.290304e-05;
                case "Kilowatts":
                    return 9.290304e-05;
                case "KilowattHours":
                    return 2.58064e-08;
                case "Kips":
                    return 6.85217658567918e-05;
                case "KipsPerCubicFoot":
                    return 6.85217658567918e-05;
                case "KipsPerCubicInch":
                    return 3.96537996856434e-08;
                case "KipsPerFoot":
                    return 6.85217658567918e-05;
                case "KipsPerInch":
                    return 5.71014715473265e-06;
                case "KipsPerSquareFoot":
                    return 6.85217658567918e-05;
                case "KipsPerSquareInch":
                    return 4.75845596227721e-07;
                case "KipFeet":
                    return 6.85217658567918e-05;
                case "KipFeetPerDegree":
                    return 2.08854342331501e-05;
                case "KipFeetPerDegreePerFoot":
                    return 2.08854342331501e-05;
                case "KipFeetPerFoot":
                    return 6.85217658567918e-05;
                // Liters are 1000 times the CubicMeters ratio: 28.316846592 per cubic foot.
                case "Liters":
                    return 28.316846592000000;
                case "LitersPerSecond":
                    return 28.316846592000000;
                case "Lumens":
                    return 1.0000000000000;
                case "Lux":
                    return 10.7639104167097;
                case "Meganewtons":
                    return 3.048e-07;
                case "MeganewtonMetersPerMeter":
                    return 3.048e-07;
                case "MeganewtonsPerSquareMeter":
                    return 3.28083989501312e-06;
                case "MeganewtonMeters":
                    return 9.290304e-08;
                case "MeganewtonsPerMeter":
                    return 0.0000010000000000000000;
                case "Megapascals":
                    return 3.28083989501312e-06;
                case "Meters":
                    return 0.3048;
                case "MetersCentimeters":
                    return 0.3048;
                case "MetersPerKilonewton":
                    return 1000.0000000000000;
                case "MetersPerSecond":
                    return 0.3048;
                case "Milliamperes":
                    return 1000.0000000000000;
                // Ratio for the default unit of both public methods: 1 internal unit gives 304.8.
                case "Millimeters":
                    return 304.8;
                case "MillimetersOfMercury":
                    return 0.0246083170946002;
                case "Millivolts":
                    return 92.90304;
                case "Newtons":
                    return 0.3048;
                case "NewtonsPerMeter":
                    return 1.0000000000000;
                case "NewtonsPerSquareMeter":
                    return 3.28083989501312;
                case "NewtonMeters":
                    return 0.09290304;
                case "NewtonMetersPerMeter":
                    return 0.3048;
                case "Pascals":
                    return 3.28083989501312;
                case "PascalsPerMeter":
                    return 10.7639104167097;
                case "PascalSeconds":
                    return 3.28083989501312;
                // Percentage multiplies by 100: an internal 0.25 shows as 25.
                case "Percentage":
                    return 100.00000000000000;
                case "PoundsForce":
                    return 0.0685217658567918;
                case "PoundsForcePerCubicFoot":
                    return 0.0685217658567918;
                case "PoundsForcePerFoot":
                    return 0.0685217658567918;
                case "PoundsForcePerSquareFoot":
                    return 0.0685217658567917;
                case "PoundsForcePerSquareInch":
                    return 0.000475845616460903;
                case "PoundsMassPerCubicFoot":
                    return 2.20462262184878;
                case "PoundsMassPerCubicInch":
                    return 0.00127582327653286;
                case "PoundsMassPerFootHour":
                    return 7936.64143865559;
                case "PoundsMassPerFootSecond":
                    return 2.20462262184878;
                case "PoundForceFeet":
                    return 0.0685217658567918;
                case "PoundForceFeetPerFoot":
                    return 0.0685217658567918;
                // Rankine has the same zero as kelvin, so the plain ratio path is enough: 300
                // gives 540.
                case "Rankine":
                    return 1.8000000000000000;
                case "SquareCentimeters":
                    return 929.0304;
                case "SquareFeet":
                    return 1.0000000000000;
                case "SquareFeetPerKip":
                    return 14593.9029372064;
                case "SquareInches":
                    return 144.00000000000000;
                // 0.3048 squared, so 10 internal area units give 0.9290304 square meters.
                case "SquareMeters":
                    return 0.09290304;
                case "SquareMetersPerKilonewton":
                    return 304.8;
                // 304.8 squared, matching the Millimeters ratio.
                case "SquareMillimeters":
                    return 92903.04;
                case "Therms":
                    return 8.80547457016663e-10;
                case "TonnesForce":
                    return 3.10810655372411e-05;
                case "TonnesForcePerMeter":
                    return 0.000101971999794098;
                case "TonnesForcePerSquareMeter":
                    return 0.000334553805098747;
                case "TonneForceMeters":
                    return 9.47350877575109e-06;
                case "TonneForceMetersPerMeter":
                    return 3.10810655372411e-05;
                case "Volts":
                    return 0.09290304;
                case "VoltAmperes":
                    return 0.09290304;
                case "Watts":
                    return 0.09290304;
                case "WattsPerSquareFoot":
                    return 0.09290304;
                case "WattsPerSquareMeter":
                    return 1.0000000000000;
                // Names without a case of their own, and ones whose spelling differs from
                // UnitName's output, return 1, so the conversion leaves the value as it is.
                default:
                    return 1.0000000000000;
            }
        }
    }
}
