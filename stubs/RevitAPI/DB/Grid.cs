namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
    }
}
