namespace Autodesk.Revit.DB
{
    public class GeomCombination : Element
    {
    }
}
