namespace Autodesk.Revit.DB
{
    public class ElementIsCurveDrivenFilter : ElementQuickFilter
    {
    }
}
