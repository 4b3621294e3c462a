namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
    }
}
