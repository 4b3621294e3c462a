namespace Autodesk.Revit.DB
{
    public class ElementId
    {
    }
}
