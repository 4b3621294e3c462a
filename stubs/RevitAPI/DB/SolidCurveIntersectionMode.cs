// Part of the stand-in for the host's API (Autodesk Revit): which parts of a curve a solid-curve intersection returns.
namespace Autodesk.Revit.DB
{
    public enum SolidCurveIntersectionMode
    {
        CurveSegmentsInside
    }
}
