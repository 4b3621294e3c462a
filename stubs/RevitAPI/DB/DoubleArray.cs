// Part of the stand-in for the host's API (Autodesk Revit): a list of numbers, e.g. the knots of a spline.
namespace Autodesk.Revit.DB
{
    public class DoubleArray : APIArray<double>
    {
    }
}
