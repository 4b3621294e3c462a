namespace Autodesk.Revit.DB
{
    public class GenericForm : Element
    {
    }
}
