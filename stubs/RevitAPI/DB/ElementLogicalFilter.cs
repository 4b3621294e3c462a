namespace Autodesk.Revit.DB
{
    public class ElementLogicalFilter : ElementFilter
    {
    }
}
