// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class FillPattern
    {
        internal FillPattern(bool isSolidFill)
        {
            IsSolidFill = isSolidFill;
        }

        public bool IsSolidFill { get; }
    }
}
