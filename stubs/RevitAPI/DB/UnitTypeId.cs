namespace Autodesk.Revit.DB
{
    public class UnitTypeId
    {
    }
}
