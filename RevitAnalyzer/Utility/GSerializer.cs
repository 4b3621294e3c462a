/*
 * Converts ints, doubles and strings to text and back. Parsing never throws: text that fails to
 * parse yields 0, and strings pass through unchanged.
 */
using System;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.Utility
{
    internal class GSerializer
    {
        public static string Serialize(int value)
        {
            return value.ToString();
        }

        public static string Serialize(double value)
        {
            return value.ToString();
        }

        public static string Serialize(string value)
        {
            return value;
        }

        /// <summary>
        /// TryParse sets result to 0 when it fails, so null or malformed input returns 0.0 and
        /// cannot be told apart from a stored zero.
        /// </summary>
        public static double DeserializDouble(string input)
        {
            double result = 0;
            Double.TryParse(input, out result);
            return result;
        }

        public static int DeserializeInt(string input)
        {
            int result = 0;
            Int32.TryParse(input, out result);
            return result;
        }
    }
}
