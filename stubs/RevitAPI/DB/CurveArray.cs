// Part of the stand-in for the host's API (Autodesk Revit): a list of curves.
namespace Autodesk.Revit.DB
{
    public class CurveArray : APIArray<Curve>
    {
    }
}
