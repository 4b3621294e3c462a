namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray
    {
    }
}
