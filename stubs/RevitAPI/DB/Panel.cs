namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
    }
}
