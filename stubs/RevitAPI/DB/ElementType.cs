namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
    }
}
