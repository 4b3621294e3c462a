namespace Autodesk.Revit.DB
{
    public class FamilyType
    {
    }
}
