// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class CurtainCell : APIObject
    {
        internal CurtainCell(CurveArrArray curveLoops)
        {
            CurveLoops = curveLoops;
        }

        public CurveArrArray CurveLoops { get; }
    }
}
