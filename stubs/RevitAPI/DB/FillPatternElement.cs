namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
    }
}
