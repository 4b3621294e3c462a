namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class ExtensibleStorageFilter : Autodesk.Revit.DB.ElementQuickFilter
    {
    }
}
