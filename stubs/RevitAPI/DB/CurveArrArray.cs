// Part of the stand-in for the host's API (Autodesk Revit): a list of curve arrays.
namespace Autodesk.Revit.DB
{
    public class CurveArrArray : APIArray<CurveArray>
    {
    }
}
