/*
 * Stores one element's saved projection fill override; the defaults mean no valid colour and
 * pattern id -1, which restores as no fill override.
 */
namespace ModelCheck
{
    public class CheckGraphic
    {
        public CheckGraphic()
        {
            ValidColor = false;
            Red = 0;
            Blue = 0;
            Green = 0;
            FillPatternId = -1;
        }
        public bool ValidColor { get; set; }

        public byte Red { get; set; }

        public byte Blue { get; set; }

        public byte Green { get; set; }

        public int FillPatternId { get; set; }
    }
}
