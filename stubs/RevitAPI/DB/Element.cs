namespace Autodesk.Revit.DB
{
    public class Element
    {
    }
}
