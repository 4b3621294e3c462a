namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
    }
}
