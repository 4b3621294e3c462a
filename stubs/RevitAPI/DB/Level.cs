namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
    }
}
