using System;

namespace RevitAnalyzer
{
    /// <summary>
    /// Constants shared by the converters.
    /// </summary>
    public static class GlobalDefine
    {
        /// <summary>
        /// Degrees to radians.
        /// </summary>
        public const double DEG2RAD = Math.PI / 180;
    }
}
