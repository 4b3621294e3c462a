namespace Autodesk.Revit.DB
{
    public class EdgeArray
    {
    }
}
