namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
    }
}
