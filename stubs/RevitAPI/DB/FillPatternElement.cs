// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
        internal bool solidFill;

        public FillPattern GetFillPattern()
        {
            return new FillPattern(solidFill);
        }
    }
}
