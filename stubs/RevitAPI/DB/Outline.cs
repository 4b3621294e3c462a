namespace Autodesk.Revit.DB
{
    public class Outline
    {
    }
}
