namespace Autodesk.Revit.DB
{
    public class Category
    {
    }
}
