// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ElementIsCurveDrivenFilter : ElementQuickFilter
    {
        internal override bool Passes(Element element)
        {
            return element.Location is LocationCurve;
        }
    }
}
