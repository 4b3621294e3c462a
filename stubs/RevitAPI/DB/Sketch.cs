namespace Autodesk.Revit.DB
{
    public class Sketch : Element
    {
    }
}
