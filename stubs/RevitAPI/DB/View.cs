namespace Autodesk.Revit.DB
{
    public class View : Element
    {
    }
}
