namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray
    {
    }
}
