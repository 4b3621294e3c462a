// Part of the stand-in for the host's API (Autodesk Revit): options of Solid.IntersectWithCurve.
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersectionOptions : APIObject
    {
        public SolidCurveIntersectionMode ResultType { get; set; } = SolidCurveIntersectionMode.CurveSegmentsInside;
    }
}
