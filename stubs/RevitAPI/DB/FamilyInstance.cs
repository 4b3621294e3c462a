namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
    }
}
