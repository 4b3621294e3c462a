namespace Autodesk.Revit.DB
{
    public class ImportInstance : Instance
    {
    }
}
