namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
    }
}
