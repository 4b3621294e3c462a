namespace Autodesk.Revit.DB
{
    public class Mullion : FamilyInstance
    {
    }
}
