namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
    }
}
