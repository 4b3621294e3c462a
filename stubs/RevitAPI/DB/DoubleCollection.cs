namespace Autodesk.Revit.DB
{
    public class DoubleCollection
    {
    }
}
