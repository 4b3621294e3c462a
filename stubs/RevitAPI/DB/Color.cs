// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Color
    {
        public static Color InvalidColorValue => new Color();

        private readonly bool valid;

        internal Color()
        {
        }

        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
            valid = true;
        }

        /// <summary>
        /// Red, Green and Blue are read-only here; Revit's Color lets each be set.
        /// </summary>
        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public bool IsValid => valid;
    }
}
