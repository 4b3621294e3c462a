namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
    }
}
