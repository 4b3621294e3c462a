namespace Autodesk.Revit.DB
{
    public class Document
    {
    }
}
