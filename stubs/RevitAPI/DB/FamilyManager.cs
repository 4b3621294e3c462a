namespace Autodesk.Revit.DB
{
    public class FamilyManager
    {
    }
}
