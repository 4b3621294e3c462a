namespace Autodesk.Revit.DB
{
    public class GridType : ElementType
    {
    }
}
